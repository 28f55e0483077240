/*
 * Lets the player skip the opening cinematic by clicking this object's collider or, on iPhone, by
 * touching it. Both paths end in ButtonTouched, which restores control, replaces the current room
 * with the cinematic's second room and door, and turns saving back on.
 */
using UnityEngine;

public class SkipCinematic : MonoBehaviour {

	private Game_Data gameData;
	private bool touching;
	/// <summary>
	/// Holds each touch phase's result for one frame: NOTHING when no touch had that phase, FALSE
	/// when one did but missed this collider, and TRUE when one hit it. A TRUE is never downgraded.
	/// </summary>
	public enum BOOLSTATE { TRUE, FALSE, NOTHING };
	public InitialCinematic cinematic;
	
	void Awake ()
	{
		gameData = GameObject.Find ("GAME_DATA").GetComponent<Game_Data>();
	}
	
	/// <summary>
	/// The argument is not used, and every call performs the full skip. dontSave is cleared before
	/// SaveData because the slot's SaveData writes nothing while it is set.
	/// </summary>
	void ButtonTouched (bool touched)
	{
		gameData.DataRecord ("Cinematic_Skipped");
		gameData.thePlayer.overrideAnimations = false;
		gameData.thePlayer.overrideMovement = false;
		gameData.stopCounting = false;
		gameData.thePlayer.playerSprite.PlayAnim ("Left_Idle");
		gameData.FreezePlayer (false);
		gameData.thePlayer.DestroyCurrentRoom ();
		gameData.textFactory.ClearText ();
		gameData.NewPlayer (cinematic.Room2, cinematic.Room2Door);
		gameData.dontSave = false;
        gameData.SaveFile().SaveData();
	}
	
	/// <summary>
	/// Both the press and the release skip, so one click can call ButtonTouched twice.
	/// </summary>
	void OnMouseDown ()
	{
		ButtonTouched (true);
	}
	
	void OnMouseUp ()
	{
		ButtonTouched (false);
	}
	
	void Update()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			BOOLSTATE down = BOOLSTATE.NOTHING;
			BOOLSTATE hold = BOOLSTATE.NOTHING;
			BOOLSTATE up = BOOLSTATE.NOTHING;
			
			// A stationary touch resting on the button makes the whole frame do nothing.
			foreach (Touch TheTouch in Input.touches) {
				if (TheTouch.phase == TouchPhase.Stationary) {
					Ray ray = Camera.main.ScreenPointToRay (TheTouch.position);
					RaycastHit hit;
					
					if (Physics.Raycast (ray, out hit)) {
						if (hit.collider == gameObject.collider) {
							return;
						}
					}
				}
			}
			
			foreach (Touch TheTouch in Input.touches) { //scan for certain touch types
				if (TheTouch.phase == TouchPhase.Began) {
					if (down == BOOLSTATE.NOTHING) {
						down = BOOLSTATE.FALSE; //down func
					}
					Ray ray = Camera.main.ScreenPointToRay (TheTouch.position);
					RaycastHit hit;
					
					if (Physics.Raycast (ray, out hit)) {
						if (hit.collider == gameObject.collider) {
							down = BOOLSTATE.TRUE;
						}
					}
				} else if (TheTouch.phase == TouchPhase.Moved) {
					// Moved and ended touches are only considered while touching is set.
					if (touching) {
						if (hold == BOOLSTATE.NOTHING) {
							hold = BOOLSTATE.FALSE; //hold func
						}
						Ray ray = Camera.main.ScreenPointToRay (TheTouch.position);
						RaycastHit hit;
						
						if (Physics.Raycast (ray, out hit)) {
							if (hit.collider == gameObject.collider) {
								hold = BOOLSTATE.TRUE;
							}
						}
					}
				} else if (TheTouch.phase == TouchPhase.Ended) {
					if (touching) {
						if (up == BOOLSTATE.NOTHING) {
							up = BOOLSTATE.FALSE; //up func
						}
						Ray ray = Camera.main.ScreenPointToRay (TheTouch.position);
						RaycastHit hit;
						
						if (Physics.Raycast (ray, out hit)) {
							if (hit.collider == gameObject.collider) {
								up = BOOLSTATE.TRUE;
							}
						}
					}
				}
			}
			
			// A new touch on the button skips; otherwise a moved touch off the button or an ended
			// touch on it does.
			if (down == BOOLSTATE.TRUE) {
				ButtonTouched (true);
			} else if (hold == BOOLSTATE.FALSE || up == BOOLSTATE.TRUE) {
				ButtonTouched (false);
			}
		}
	}
}
