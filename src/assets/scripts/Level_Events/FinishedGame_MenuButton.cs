/*
 * Forwards a touch release to the final room trigger to start its closing fade. It then
 * deactivates the button so it fires only once.
 */
using UnityEngine;

public class FinishedGame_MenuButton : MonoBehaviour {
  public FinalRoomTrigger finalRoom;

  public enum BOOLSTATE
  {
    TRUE = 0,
    FALSE,
    NOTHING
  }

	// Use this for initialization
  void Awake()
  {
  }

  private void ButtonTouched(bool touched)
  {
    if (touched == false)
    {
      finalRoom.MenuButtonClicked();
      gameObject.SetActive(false);
    }
  }

  private void OnTouchUp()
  {
    ButtonTouched(false);
  }
}
