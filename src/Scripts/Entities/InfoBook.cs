/*
 * Animates a small info book into a big book and back, and fills in its help text. OpenUp and
 * Close only set the starting state, and Update advances through the states. Opening moves the
 * book to centerPos, fades a flash in, swaps books and fills the text, then fades out and marks it
 * open. Closing reverses this, then moves back, unpauses and shows the pause button. busy stays
 * true during both sequences.
 */
using UnityEngine;

public class InfoBook : MonoBehaviour
{
	public bool open,busy;
	public bool bigBookOpen;

	public GameObject myBigBook;
	public GameObject centerPos;
	public GameObject theFlash;
	
	public TextMesh titleText,tableOfContents,infoText,closeText;
	public enum ActionType
	{
		None,
		MoveBookUp,
		FlashUp,
		FlashDown,
		CurrentlyOpen,
		FlashUp2,
		FlashDown2,
		MoveBookDown
	}
	private ActionType myAction;
	
	private Game_Data gameData;
	private Vector3 startingPos;
	
	
	private void Awake ()
	{
		gameData = GameObject.Find ("GAME_DATA").GetComponent<Game_Data> ();

	}
	
	/// <summary>
	/// Each enable resets both alphas and clears all text. It also records the current position as
	/// the spot MoveBookDown returns to.
	/// </summary>
	private void OnEnable(){
		// sharedMaterial changes the material itself, so every renderer using that material
		// changes too.
		theFlash.renderer.sharedMaterial.color = new Color(1,1,1,0);
		myBigBook.renderer.sharedMaterial.color = new Color(1,1,1,0);
		startingPos = gameObject.transform.position;
		titleText.text = string.Empty;
		tableOfContents.text = string.Empty;
		infoText.text= string.Empty;
		closeText.text = string.Empty;
		myBigBook.SetActive(false);
		CheckBook ();
	}
	
	public void CheckBook(){
		//turn on book
		
		if(!gameData.SaveFile().HasSpell("INFO") && !gameData.inChallengeMode){
			// Without the INFO spell and outside challenge mode the book stays fully transparent;
			// OpenUp checks the same condition.
			gameObject.renderer.sharedMaterial.color = new Color(1,1,1,0);
		} else {
			gameObject.renderer.sharedMaterial.color = new Color(1,1,1,1);
		}
	}
	
	public void OpenUp(){
		if (gameData.SaveFile().HasSpell ("INFO") || gameData.inChallengeMode) {
			myBigBook.SetActive(true);
			gameData.DataRecord("BigBook_Opened");
			myAction = ActionType.MoveBookUp;
			busy = true;
		}
	}
	
	public void Close(){
		//loop down
		myBigBook.SetActive(false);	
		open = false;
		busy = true;
		myAction = ActionType.FlashUp2;
	}
	
	public void SetText(int textID){
		//TABLE OF CONTENTS
		if (textID == 0) {
			infoText.text = "Chapter 1. Controls\n\nMovement is made by\ntapping the 'Arrow'\nrunes on the bottom\nleft.\nA jump can be made\nby tapping the 'Up'\nrune in the bottom\nright\nFurther spells will\nbe activated using\nthe other two buttons\nonce they are\nunlocked." ;
		} else if (textID == 1) {
			infoText.text = "Chapter 2. Enemies\n\nEnemies come in many\ncolors. You must get\nstronger if you expect\nto hurt them.\n\nGreen Enemies cannot\nhurt you but all other\nenemies are deadly.\n\nSome white enemies \nhave added effects\nsuch as\nindestructable bullets";
		} else if (textID == 2) {
			infoText.text = "Chapter 3. Upgrades\n\nFireballs can destroy\nenemies/barriers and\nare activated by the\n'Fire' Rune below.\n\nShrink can be used to\nget in small areas. It\nis activated by the\nsmaller 'Down' rune \nbelow.\n\nDash is activated by\ndouble tapping the\nmovement buttons.";
		} else if (textID == 3) {
			infoText.text = "Chapter 4. Runes\n\nThese strange objects\nhold great magical\npower. \n\n\nThere are 20 of them\nhidden in the dungeon.\n\n\nCollect these and\nsomething amazing\nmight happen!";
		}
		// ID 0 is the chapter shown on opening, so only other IDs count as a read. An ID above 3
		// leaves the text unchanged but is still recorded.
		if (textID != 0) {
			gameData.DataRecord("BigBook_Read");
		}
	}
	
	private void Update ()
	{
		if(myAction == ActionType.MoveBookUp){
			busy = true;
			// Moves 10 units per unit of core delta and lands exactly on centerPos, because
			// MoveTowards never overshoots.
			gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, centerPos.transform.position, 10 *  gameData.GetCoreDelta ());
			if(gameObject.transform.position == centerPos.transform.position){
				myAction = ActionType.FlashUp;
			}
		} else if(myAction == ActionType.FlashUp){
			// Alpha rises by 750/255, about 2.94, per unit of core delta, so fading from 0 to 1
			// takes about 0.34 of that time.
			theFlash.renderer.sharedMaterial.color = new Color(1,1,1,theFlash.renderer.sharedMaterial.color.a + (750*gameData.GetCoreDelta ())/255);
			if(theFlash.renderer.sharedMaterial.color.a >= 1){
				// The swap happens while the flash is fully opaque, which hides the change from
				// small book to big book.
				gameObject.renderer.sharedMaterial.color = new Color(1,1,1,0);
				myBigBook.renderer.sharedMaterial.color = new Color(1,1,1,1);
				myAction = ActionType.FlashDown;
				titleText.text = "TABLE OF CONTENTS";
				tableOfContents.text = "1. Controls\n\n\n2. Enemies\n\n\n3. Upgrades\n\n\n4. Runes";
				closeText.text = "[X]";
				SetText(0);
			}
		} else if(myAction == ActionType.FlashDown){
			theFlash.renderer.sharedMaterial.color = new Color(1,1,1,theFlash.renderer.sharedMaterial.color.a - (750*gameData.GetCoreDelta ())/255);
			
			if(theFlash.renderer.sharedMaterial.color.a <= 0){
				myAction = ActionType.CurrentlyOpen;
				open = true;
				busy = false;
			}
		} else if(myAction == ActionType.FlashUp2){
			theFlash.renderer.sharedMaterial.color = new Color(1,1,1,theFlash.renderer.sharedMaterial.color.a + (750*gameData.GetCoreDelta ())/255);
			if(theFlash.renderer.sharedMaterial.color.a >= 1){
				gameObject.renderer.sharedMaterial.color = new Color(1,1,1,1);
				myBigBook.renderer.sharedMaterial.color = new Color(1,1,1,0);
				myAction = ActionType.FlashDown2;
				titleText.text = string.Empty;
				tableOfContents.text = string.Empty;
				infoText.text = string.Empty;
				closeText.text = string.Empty;
			}
		} else if(myAction == ActionType.FlashDown2){
			theFlash.renderer.sharedMaterial.color = new Color(1,1,1,theFlash.renderer.sharedMaterial.color.a - (750*gameData.GetCoreDelta ())/255);
			if(theFlash.renderer.sharedMaterial.color.a <= 0){
				myAction = ActionType.MoveBookDown;
			}
		} else if(myAction == ActionType.MoveBookDown){
			gameObject.transform.position = Vector3.MoveTowards (gameObject.transform.position, startingPos, 10 *  gameData.GetCoreDelta ());
			if(gameObject.transform.position == startingPos){
				myAction = ActionType.None;
				open = false; 
				busy = false;
				// Unpausing and restoring the pause button wait until the book is back at its
				// starting position.
				gameData.PauseGame(false);
				gameData.theInterface.pauseButton.SetActive(true);
			}
		}
	}
}
