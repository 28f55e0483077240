/*
 * A title-screen menu that moves the main camera between screens, with ScreenFor mapping each menu
 * state to a screen object. Change sets a target that Update scrolls toward at scrollSpeed per
 * unit of core delta, while Show jumps there at once. The two scroll states instead aim one
 * main-menu height below the camera and start the game or challenge mode on arrival. UpdateData
 * runs on every OnEnable and refreshes the slot texts, the achievement list and the challenge
 * button.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

	private Game_Data gameData;

	//One screen per menu state
	public GameObject mainMenu, playMenu, playConfirmMenu, optionsMenu, achievementMenu, eraseConfirmMenu, creditMenu;
	public float CameraSize = 5f;
	public float scrollSpeed = 100f;

	public TextMesh[] saveSlotTexts;
	public TextMesh achievementText;
	public GameObject challengeButton;

	private GAMESTATE myState = GAMESTATE.MENU_MAIN;
	private Vector3 target;
	private bool moving;

	void Awake () {
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}

	void OnEnable () {
		UpdateData();
	}

	GameObject ScreenFor (GAMESTATE state) {
		switch (state) {
		case GAMESTATE.MENU_PLAY: return playMenu;
		case GAMESTATE.MENU_PLAY_CONFIRM: return playConfirmMenu;
		case GAMESTATE.OPTIONS: return optionsMenu;
		case GAMESTATE.ACHIEVEMENTS: return achievementMenu;
		case GAMESTATE.MENU_ERASE_CONFIRM: return eraseConfirmMenu;
		case GAMESTATE.CREDITS: return creditMenu;
		// Any state without a screen of its own, MENU_MAIN included, falls back to mainMenu.
		default: return mainMenu;
		}
	}

	Vector3 CameraAt (Vector3 screen) {
		return new Vector3(screen.x, screen.y, Camera.main.transform.position.z);
	}

	public void Change (GAMESTATE newState) {
		// The scroll distance is mainMenu's y scale, taken from wherever the camera is now.
		if (newState == GAMESTATE.SCROLL_TO_GAME || newState == GAMESTATE.SCROLL_TO_CHALLENGE) {
			//Scroll one screen down, into the game
			target = Camera.main.transform.position - new Vector3(0, mainMenu.transform.localScale.y, 0);
		} else {
			target = CameraAt(ScreenFor(newState).transform.position);
		}

		if (newState == GAMESTATE.CREDITS) {
			creditMenu.SetActive(true);
		}

		Camera.main.orthographicSize = CameraSize;
		myState = newState;
		moving = true;
	}

	public void Show (GAMESTATE newState) {
		myState = newState;
		moving = false;
		Camera.main.orthographicSize = CameraSize;
		Camera.main.transform.position = CameraAt(ScreenFor(newState).transform.position);
	}

	public bool IsMoving () {
		return moving;
	}

	public void UpdateData () {
		for (int i = 0; i < saveSlotTexts.Length; i++) {
			SaveIO.SaveFile file = gameData.SaveFile(i);

			// A slot whose current room is still ROOM_A1_INTRO shows New Game. Any other slot
			// shows percentage, time played and deaths on three lines.
			if (file.currentRoom == "ROOM_A1_INTRO") {
				saveSlotTexts[i].text = "New Game";
			} else {
				saveSlotTexts[i].text = "Complete: " + file.getPercentage() + "%\nTime: " + file.getTimePlayed_str() + "\nDeaths: " + file.getDeaths();
			}
		}

		achievementText.text = string.Empty;

		foreach (AchID theID in System.Enum.GetValues(typeof(AchID))) {
			if (gameData.SaveFileAlpha().HasAchievement(theID)) {
				// Achievements are listed in enum order with the Achievement_ prefix removed, so
				// an ID named Achievement_X is listed as X.
				achievementText.text += theID.ToString().Replace("Achievement_", string.Empty) + "\n";
			}
		}

		challengeButton.SetActive(gameData.SaveFileAlpha().ChallengeModeUnlocked());
	}

	void Update () {
		if (!moving) {
			return;
		}

		Camera.main.transform.position = Vector3.MoveTowards(Camera.main.transform.position, target, scrollSpeed * gameData.GetCoreDelta());

		// MoveTowards returns the target exactly once it is within one step, so this equality
		// reliably ends the scroll.
		if (Camera.main.transform.position == target) {
			moving = false;

			// Only the two scroll states act on arrival; any other state just stops moving.
			if (myState == GAMESTATE.SCROLL_TO_GAME) {
				gameData.StartGame();
			} else if (myState == GAMESTATE.SCROLL_TO_CHALLENGE) {
				gameData.StartChallengeMode();
			}
		}
	}
}
