using UnityEngine;
  
public class SoundClick : MonoBehaviour {
    //Button Toggle
    public enum BOOLSTATE {
        TRUE,
        FALSE,
        NOTHING
    };
 
	//Button sprites
	public  GameObject tick, cross;
	
	//Internal variables
	private bool soundOn = true;	

	void Awake()
	{
	
	}
	
	void Start()
	{
		cross.SetActive (false);
		tick.SetActive (true);
		// Sound always starts on, matching the initial soundOn and the tick shown.
		Camera.main.gameObject.GetComponent<AudioSource>().volume = 1.0f;
	}
 
    //Toggles the sound and the tick/cross sprites.
    private void ButtonTouched(bool touched)
    {
        soundOn = !soundOn; //On touch up, switch state
        if (soundOn) {
            cross.SetActive(false);
            tick.SetActive(true);
        } else {
            cross.SetActive(true);
            tick.SetActive(false);
        }

        // Volume follows the tick's active state, which the branch above keeps equal to soundOn.
        if (tick.activeSelf) {
            Camera.main.gameObject.GetComponent<AudioSource>().volume = 1.0f;
        } else {
            Camera.main.gameObject.GetComponent<AudioSource>().volume = 0.0f;
        }
    }
 
    //On touch up, switch state
    void OnTouchUp()
    { 
        ButtonTouched(false);
    }
}
