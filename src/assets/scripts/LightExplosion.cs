using UnityEngine;
using System.Collections.Generic;

//An explosion of light! My end-challenge creation, looks pretty good if you ask me.
public class LightExplosion : MonoBehaviour {

	private Game_Data gameData;
	public List<GameObject> lightList; //Giant circles go boom!

	public bool exploding = false; //While true, circles go boom!
	private bool respawnPlayer = false; //Once done with circles, where should we go?
	public float speed = 1f; 
	public float maxSize = 50f;
	private string difRoom = string.Empty; //Where should we go to
	private string difDoor = string.Empty; //What door should we come out of from the other room?
	private int health = 3; //Our health, if in challenge mode
	
	// Use this for initialization
	void Awake () {
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}
	
	//Set details for the next room to come the hell out of
	public void NextLocation(string theRoom, string theDoor){
		difRoom = theRoom;
		difDoor = theDoor;
		health = gameData.thePlayer.myHearts.GetHealth();
	}
	
	/// <summary>
	/// "Menu" acts as a marker: it closes the game instead of teleporting.
	/// </summary>
	public void GoToMenu(){
		difRoom = "Menu";
	}
	
	// Update is called once per frame
	void Update () {
		//Go boom!
		if(exploding){ 
			//Freeze the player in place while the explosion plays
			if(gameData.thePlayer.frozenPos == Vector3.zero){
				respawnPlayer = false;
				gameData.thePlayer.FreezePosition();
				gameData.FreezePlayer(true);
			}
			//Done growing, time to move the player on
			if(respawnPlayer){
				//Wait until text is done playing (not displaying)
				if(gameData.textFactory.IsPlaying()){return;}
				//Clear errything
				gameData.dontSave = false;
				gameData.popupOnScreen = false;
				gameData.PauseGame(false);
				gameData.FreezePlayer(false);
				gameData.thePlayer.UnFreezePosition();
				//Teleportation time if we need to go somewhere specific
				if(difRoom != string.Empty){
					if(difRoom == "Menu"){
						gameData.CloseGame();
						return;
					}
				
					// Challenge mode is set before NewPlayer, so the new player is built already
					// in challenge mode.
					gameData.inChallengeMode = true;
					gameData.NewPlayer(difRoom,difDoor);
					//Make sure the challenge mode knows about it :)
					//Technically, should use a boolean, but i keep forgetting, it's so close to the end!
					//Actually, didn't know that at the end, heh
					if(gameData.thePlayer.currentDoor.GetComponent("ChallengeModeStart_Slime") != null){
						gameData.thePlayer.currentDoor.GetComponent<ChallengeModeStart_Slime>().StartChallenge();
					}
					else if(gameData.thePlayer.currentDoor.GetComponent("ChallengeModeStart_Spider") != null){
						gameData.thePlayer.currentDoor.GetComponent<ChallengeModeStart_Spider>().StartChallenge();
					}
					else if(gameData.thePlayer.currentDoor.GetComponent("ChallengeModeStart_Jelly") != null){
						gameData.thePlayer.currentDoor.GetComponent<ChallengeModeStart_Jelly>().StartChallenge();
					}
					gameData.thePlayer.SetChallengeHealth(health);
				}
				//Just means destroy the Boss, jellyboss does things other ways.
				else{
					gameData.Respawn_FromBossWin();
				}
				return;
			}
			//Keep growing
			foreach(GameObject circle in lightList){
				// Grows using GetCoreDelta. When any circle reaches maxSize, the next frame moves
				// the player on. With speed 1 and maxSize 50, that is about 50 s from zero scale.
				circle.transform.localScale += new Vector3(speed*gameData.GetCoreDelta(), speed*gameData.GetCoreDelta(), 0);
				if(circle.transform.localScale.x >= maxSize){
					respawnPlayer = true;
				}	
			}
		}
	}
}
