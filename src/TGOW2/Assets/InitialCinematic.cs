/*
 * Plays the opening cutscene as a step machine driven by Update. Start takes control from the
 * player and shows the first text. The ghost then slams into the door and possesses the player,
 * and a second text follows. Each step waits on a condition polled every frame, and the else-if
 * chain allows at most one step per frame. EndCinematic hands control back, replaces the current
 * room with Room2 at Room2Door, and saves.
 */
using UnityEngine;

public class InitialCinematic : MonoBehaviour {

	private Game_Data gameData;
	public string Room2 = "ROOM_A1";
	public string Room2Door = "ROOM1_START";
	public Ghost ghost;
	public string firstText = "Intro_Start";
	public string secondText = "Intro_Possessed";
	public enum STEP { NONE, FIRST_TEXT, SLAM_DOOR, POSSESS, SECOND_TEXT, FINISHED };
	private STEP myStep = STEP.NONE;

	void Awake ()
	{
		gameData = GameObject.Find ("GAME_DATA").GetComponent<Game_Data>();
	}

	void Start ()
	{
		gameData.thePlayer.overrideMovement = true;
		gameData.thePlayer.overrideAnimations = true;
		gameData.FreezePlayer (true);
		gameData.stopCounting = true;
		// stopCounting and dontSave stay set for the whole cutscene; only EndCinematic clears
		// them.
		gameData.dontSave = true;
		gameData.textFactory.DisplayText (firstText);
		myStep = STEP.FIRST_TEXT;
	}

	void Update ()
	{
		if (myStep == STEP.FIRST_TEXT && !gameData.textFactory.IsPlaying ()) {
			ghost.SlamIntoDoor ();
			myStep = STEP.SLAM_DOOR;
		} else if (myStep == STEP.SLAM_DOOR && !ghost.moveToDoor && !ghost.moveToCenter) {
			ghost.PossessPlayer ();
			myStep = STEP.POSSESS;
		} else if (myStep == STEP.POSSESS && ghost.finishedPossesion && !gameData.thePlayer.playerSprite.IsAnimating ()) {
			gameData.textFactory.DisplayText (secondText);
			myStep = STEP.SECOND_TEXT;
		} else if (myStep == STEP.SECOND_TEXT && !gameData.textFactory.IsPlaying ()) {
			myStep = STEP.FINISHED;
			EndCinematic ();
		}
	}

	void EndCinematic ()
	{
		gameData.thePlayer.overrideAnimations = false;
		gameData.thePlayer.overrideMovement = false;
		gameData.stopCounting = false;
		gameData.thePlayer.playerSprite.PlayAnim ("Left_Idle");
		gameData.FreezePlayer (false);
		gameData.thePlayer.DestroyCurrentRoom ();
		gameData.textFactory.ClearText ();
		gameData.NewPlayer (Room2, Room2Door);
		// dontSave is cleared only after the new player and room are set up, right before the
		// explicit SaveData call.
		gameData.dontSave = false;
		gameData.SaveFile ().SaveData ();
	}
}
