/*
 * On release, if the menu is not scrolling, selects its save slot when saveSlot is 0 or more, then
 * asks the menu to change to myState.
 */
using UnityEngine;

public class Menu_Button : MonoBehaviour {

	Game_Data gameData;

	public Menu myMenu;
	public GAMESTATE myState;
	public int saveSlot = -1;

	void Awake () {
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}

	void OnTouchUp () {
		if (myMenu.IsMoving()) {
			return;
		}

		if (saveSlot >= 0) {
			gameData.SetSaveGame(saveSlot);
		}

		myMenu.Change(myState);
	}
}
