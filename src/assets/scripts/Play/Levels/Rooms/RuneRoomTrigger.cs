/*
 * Runs a one-shot rune room sequence for the player. On start it shows one rune child per rune
 * collected, and on entry it freezes the player and darkens the screen. It then lifts the particle
 * collection to a marker while pulling the player along, and sends the runes to the player with
 * staggered delays. Update moves through these stages using the boolean flags, waits for every
 * rune's idle particles to stop, shows text based on the collected count, then unfreezes the
 * player and disables the trigger. A timer started on entry forces the same exit if backupTimer is
 * passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuneRoomTrigger : MonoBehaviour {
	private Game_Data gameData;
	
	public GameObject movePos;
	public GameObject particleSystemCollection;
	public GameObject runecollection;
	
	private bool moveStuffUp = false;
	private bool moveRunesIn = false;
	private bool waitForRunes = false;
	private bool waitForText = false;
	
	private List<GameObject> activeRunes;
	
	public GameObject blackScreen;
	private bool makeScreenDark = false;
	
	public Pickup_Popup myPopup;
	
	/// <summary>
	/// Zero means not started, a positive value is seconds since entry, and -1 means finished, so
	/// Update does nothing.
	/// </summary>
	float timeTaken = 0.0f;	
	float backupTimer = 15.0f;

	void Awake () {
		gameData = GameObject.Find("GAME_DATA").GetComponent<Game_Data>();
	}

	// Use this for initialization
	void Start () {
		activeRunes = new List<GameObject>();
	
		// set runecollection active
		runecollection.SetActive(true);
		
		// place black screen at the current room's depth
		blackScreen.transform.position = new Vector3(blackScreen.transform.position.x, blackScreen.transform.position.y, gameData.thePlayer.currentRoom.gameObject.transform.position.z);
		
		// set black transparent
		blackScreen.renderer.sharedMaterial.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
		
		// first set all runes to disabled
		for(int i = 0; i < runecollection.transform.childCount; ++i) {
			runecollection.transform.GetChild(i).gameObject.SetActive(false);
		}
		
		// Indices are drawn below runesCollected.Count and duplicates are retried via --i. The end
		// result is always the first Count children enabled, with activeRunes in random order; for
		// example, 3 collected enables children 0, 1 and 2.
		for(int i = 0; i < gameData.SaveFile().runesCollected.Count; ++i) {
			int r = Random.Range(0, gameData.SaveFile().runesCollected.Count);
			
			if(!activeRunes.Contains(runecollection.transform.GetChild(r).gameObject)) {
				activeRunes.Add(runecollection.transform.GetChild(r).gameObject);
				runecollection.transform.GetChild(r).gameObject.SetActive(true);
			}
			else {
				--i;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(timeTaken == -1)
			return;
		
		// The clock only runs once OnTriggerEnter has pushed it above zero.
		if(timeTaken > 0)
			timeTaken += gameData.GetDelta();
		
		// Timeout exit: the same cleanup as the waitForText exit, preceded by PlayerDied_NoLoss.
		if(timeTaken > backupTimer) {
			
				gameData.thePlayer.PlayerDied_NoLoss();
			
				Destroy(blackScreen);
				gameData.FreezePlayer(false);
				Vector3 p = gameData.thePlayer.transform.position;
				p.z += 1.0f;
				gameData.thePlayer.transform.position = p;
				
				gameObject.collider.enabled = false;
				timeTaken = -1;			
			
			return;
		}
		
		if(makeScreenDark) {
			// Make screen dark
			Color c = blackScreen.renderer.sharedMaterial.color;
			// Alpha rises 100/255 per second, so the fade takes about 2.55 seconds; the step that
			// would reach 1 is not written back.
			c.a += ((100.0f / 255.0f) * gameData.GetDelta());
			if(c.a >= 1.0f)
				makeScreenDark = false;
			else
				blackScreen.renderer.sharedMaterial.color = c;
		}
		
		if(moveStuffUp) {
			// Move player
			if(gameData.thePlayer.transform.position != particleSystemCollection.transform.position) {
				gameData.thePlayer.gameObject.transform.position = 
					Vector3.MoveTowards(gameData.thePlayer.transform.position, particleSystemCollection.transform.position, 5.0f * gameData.GetDelta());
			}
			
			// move stuff up
			particleSystemCollection.transform.position = 
				Vector3.MoveTowards(particleSystemCollection.transform.position, movePos.transform.position, 1.0f * gameData.GetDelta());
			
			// Reaching the marker height hands over to the rune stage on the next branch check.
			if(particleSystemCollection.transform.position.y >= movePos.transform.position.y) {
				moveStuffUp = false;
				moveRunesIn = true;
			}
		}
		else if(moveRunesIn) {
			waitForRunes = true;
			moveRunesIn = false;
			
			List<float> delays = new List<float>();
			
			// Delays are split into thirds of whole 1/60 s steps. With 7 runes, 7/3 = 2, giving 2
			// delays in [0,1) s, 2 in [1,2) s, and the remaining 3 in [2,3) s.
			for(int i = 0; i < (activeRunes.Count / 3); ++i) {
				delays.Add((Random.Range(0, 60) / 60.0f));
			}
			
			for(int i = (activeRunes.Count / 3); i < ((activeRunes.Count / 3) * 2); ++i) {
				delays.Add((Random.Range(60, 120) / 60.0f));
			}
			
			for(int i = ((activeRunes.Count / 3) * 2); i < activeRunes.Count; ++i) {
				delays.Add((Random.Range(120, 180) / 60.0f));
			}
			
			// delay runes...
			foreach(GameObject rune in activeRunes) {
				// Each rune takes one delay without replacement, since the delay count equals the
				// rune count.
				int r = Random.Range(0, delays.Count);
				rune.GetComponent<RuneCollect>().MoveToPointAfterDelay(gameData.thePlayer.transform.position, delays[r]);
				delays.RemoveAt(r);
				
				rune.GetComponent<RuneCollect>().canBeDestroyed = true;
			}
		}
		
		if(waitForRunes) {
			
			// Removing from the list inside foreach breaks the enumerator, so each removal
			// restarts the scan.
			again:
			
			// for evey rune in list, check if stopped playing
			foreach(GameObject rune in activeRunes) {
				if(rune.GetComponent<RuneCollect>().particleIdle.isPlaying == false) {
					activeRunes.Remove(rune);
					particleSystemCollection.SetActive(false);
					goto again;
				}
			}
			
			if(activeRunes.Count <= 0) {
				// Below 20 runes only a hint is shown; otherwise the timeout is pushed far out so
				// it cannot cut off the popup and text.
				if(gameData.SaveFile().runesCollected.Count < 20)
					gameData.textFactory.DisplayText("RuneRoom_MoreRunes");
				else {
					// add a long time to the backup timeout
					backupTimer += 5000.0f;
					
					// check if the player has collected all of the runes before for some reason
					if(gameData.SaveFileAlpha().ChallengeModeUnlocked()) {
						gameData.CreatePopup("All Runes Found!\nChallenge Mode Unlocked..\nagain!");
						gameData.textFactory.DisplayText("RuneRoom_AllRunes_AlreadyDone");
						gameData.SaveFile().SetUnlockedChallengeMode();
					}
					else {
						gameData.CreatePopup("All Runes Found!\nChallenge Mode Unlocked!\nAccess it in the Main Menu!");
						gameData.textFactory.DisplayText("RuneRoom_AllRunes");
						gameData.SaveFileAlpha().UnlockChallengeMode();
					}
				}
				
				waitForRunes = false;
				waitForText = true;
			}
		}
		
		if(waitForText) {
			// Final exit once the text factory stops playing; setting timeTaken to -1 stops all
			// further updates.
			if(!gameData.textFactory.IsPlaying()) {
				Destroy(blackScreen);
				gameData.FreezePlayer(false);
				Vector3 p = gameData.thePlayer.transform.position;
				p.z += 1.0f;
				gameData.thePlayer.transform.position = p;
				
				gameObject.collider.enabled = false;
				waitForText = false;
				timeTaken = -1;
			}
		}
	}
	
	/// <summary>
	/// Only the Player tag starts the sequence. The trigger's own collider is disabled so it fires
	/// once, and timeTaken is made positive to start the backup clock.
	/// </summary>
	void OnTriggerEnter(Collider collider) {
		if(collider.gameObject.tag != "Player")
			return;
		
		makeScreenDark = true;
		
		foreach(GameObject rune in activeRunes) {
			rune.collider.enabled = true;
		}
		
		gameObject.collider.enabled = false;
		
		gameData.FreezePlayer(true);
		
		moveStuffUp = true;
		
		timeTaken += gameData.GetDelta();
	}
	
	void OnDrawGizmos() {
		Gizmos.DrawSphere(movePos.transform.position, 0.25f);
	}
}
