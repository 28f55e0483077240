/*
 * Creates the menu from a prefab on Awake and shows its main screen. OpenMenu reactivates it,
 * hides the credits and moves the main camera onto it.
 */
using UnityEngine;

public class Game_Control : MonoBehaviour {

  public Menu theMenuPrefab;
  [HideInInspector]
  public Menu theMenu;

  // Use this for initialization
  void Awake()
  {
    theMenu = Instantiate(theMenuPrefab) as Menu;
  }

  void Start()
  {
    ChangeState(GAMESTATE.MENU_MAIN);
    theMenu.gameObject.SetActive(true);
  }

  public void ChangeState(GAMESTATE newState)
  {
    switch (newState)
    {
      case GAMESTATE.MENU_MAIN:

        if (theMenu.gameObject.activeSelf)
        {
          theMenu.Change(newState);
        }
        else
        {
          theMenu.gameObject.SetActive(true);
          theMenu.Show(newState);
        }

        break;
      default:
        break;
    }
  }
  
  // Update is called once per frame
  void Update()
  {
  }

  public void OpenMenu()
  {
    theMenu.gameObject.SetActive(true);
    theMenu.creditMenu.SetActive(false);
    
    // Places the camera one main-menu height below the main menu. The menu was activated just
    // above, so ChangeState takes the Change branch, not Show.
    Camera.main.transform.position = theMenu.mainMenu.transform.position - new Vector3(0, theMenu.mainMenu.transform.localScale.y, 0);
    Camera.main.orthographicSize = theMenu.CameraSize;
    ChangeState(GAMESTATE.MENU_MAIN);
    theMenu.UpdateData();
  }
}
