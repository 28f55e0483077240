/*
 * Keeps the on-screen pause button in place, shifting it down while an ad is visible, and forwards
 * key-press states to the on-screen control images. MovePauseDown records the shift, and an amount
 * of zero turns it off. Update rebuilds the button position every frame from a starting position
 * captured in OnEnable.
 */
using UnityEngine;

public class TheInterface : MonoBehaviour
{
    public GameObject pauseButton;
    /// <summary>
    /// Static, so a captured position is shared by all instances and kept across re-enabling; zero
    /// means not yet captured.
    /// </summary>
    private static Vector3 pauseStartingPos = Vector3.zero;
    public InterfaceText interfaceText;
    public GameObject speedUp;
    public InfoBook infoBook;
    private bool showAds = false;
    private float adAmount = 0.0f;
    private Game_Data gameData;

    public GameObject flash;
    public Interface_Controls leftArrow;
    public Interface_Controls rightArrow;
    public Interface_Controls jumpButton;
    public Interface_Controls shrinkButton;
    public Interface_Controls shootButton;

    public void HideFlash()
    {
        // Setting the shared material affects every renderer that uses it.
        flash.renderer.sharedMaterial.color = new Color(0, 0, 0, 0);
    }

    void Start()
    {
    }

    public void MovePauseDown(float moveAmount)
    {
        if (moveAmount == 0)
        {
            showAds = false;
        }
        else
        {
            showAds = true;
        }

        adAmount = moveAmount;
    }

    public void leftArrow_Key(bool touched)
    {
        leftArrow.DisplayKeyLight(touched);

	}

    public void rightArrow_Key(bool touched)
	{
        rightArrow.DisplayKeyLight(touched);

    }

    public void jumpButton_Key(bool touched)
	{
        jumpButton.DisplayKeyLight(touched);

    }

    public void shrinkButton_Key(bool touched)
    {
        shrinkButton.DisplayKeyLight(touched);

    }

    public void shootButton_Key(bool touched)
	{
        shootButton.DisplayKeyLight(touched);

    }

    void OnEnable()
    {
        if (pauseStartingPos == Vector3.zero)
        {
            pauseStartingPos = pauseButton.gameObject.transform.position;
        }
    }

   
    
    void Update()
    {
        Vector3 newPos = pauseStartingPos;

        if (showAds)
        {

            // The game data object is looked up lazily, only once a shift has been requested.
            if (gameData == null)
                gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();

            if (gameData.IsAdVisible())
            {
                newPos.y -= adAmount;

            }

        }

        pauseButton.gameObject.transform.position = newPos;

    }
}
