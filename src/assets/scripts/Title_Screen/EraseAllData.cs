/*
 * Handles the erase-data menu buttons; touches are ignored while the menu is moving. QUESTION
 * opens the confirmation screen and NO returns to options. YES resets all three save slots and the
 * alpha save, then changes the menu to OPTIONS and then MENU_MAIN and refreshes its data.
 */
using UnityEngine;

public class EraseAllData : MonoBehaviour {

	
	Game_Data gameData;
	
	// Use this for initialization
	void Awake () {
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	public enum BOOLSTATE
	{
	    TRUE,
		FALSE,
		NOTHING
	}
	
	public enum MENU_BUTTONTYPE
	{
		YES,
		QUESTION,
		NO
	}
	
	public MENU_BUTTONTYPE myButton;
	
	public Menu myMenu;
	
	void OnEnable () {
		
	}
	
	void ButtonTouched(bool touched){
		if(myMenu.IsMoving()){
			return;
		}
		
		if(myButton == MENU_BUTTONTYPE.QUESTION){
			//say are you sure?
			myMenu.Change(GAMESTATE.MENU_ERASE_CONFIRM);
		}else if(myButton == MENU_BUTTONTYPE.YES){
			
			gameData.SaveFile(0).NewGame();
			gameData.SaveFile(1).NewGame();
			gameData.SaveFile(2).NewGame();
			gameData.SaveFileAlpha().NewAlphaGame();
			
			myMenu.Change(GAMESTATE.OPTIONS);
			myMenu.Change(GAMESTATE.MENU_MAIN);
			myMenu.UpdateData();
			
		}else if(myButton == MENU_BUTTONTYPE.NO){
			myMenu.Change(GAMESTATE.OPTIONS);
			
		}
	}
	
	
	void OnTouchUp () {
		ButtonTouched(false);
	}
}
