/*
 * Holds the game's persistent progress: three numbered save slots plus one shared file for
 * achievements, the challenge-mode unlock and an ad flag. Each slot and the shared file turn their
 * fields into newline-separated text made of key:value lines and Start_/End_ list blocks, and hand
 * it to the game data's file writer under a fixed file name. Loading reads that text back line by
 * line and then writes it again at once. Most changes to a slot, such as a new room, spell, rune,
 * kill or death, save right away. SaveIO.Awake must run before LoadSaveData, and LoadSaveData
 * before any other member of a slot, because loading is what builds the lists and finds the game
 * data object.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveIO : MonoBehaviour
{
	public List<SaveFile> mySaveFiles;
	public SaveFileAlpha saveFileAlpha;
	/// <summary>
	/// Session-only flag that is written to no file, so it is false after every Awake until
	/// SetHasDied is called.
	/// </summary>
	private bool hasDied;

	/// <summary>
	/// Builds three slots and numbers them, so their files are SaveFile0.txt, SaveFile1.txt and
	/// SaveFile2.txt; reading them is left to LoadSaveData.
	/// </summary>
	void Awake ()
	{
		saveFileAlpha = new SaveFileAlpha ();
		mySaveFiles = new List<SaveFile> ();
		mySaveFiles.Add (new SaveFile ());
		mySaveFiles.Add (new SaveFile ());
		mySaveFiles.Add (new SaveFile ());
		mySaveFiles [0].SetFileNameNumber (0);
		mySaveFiles [1].SetFileNameNumber (1);
		mySaveFiles [2].SetFileNameNumber (2);
	}

	/// <summary>
	/// Only clears the session flag; the death counts stored in the slots are not touched.
	/// </summary>
	public void ResetDeathsThisSession ()
	{
		hasDied = false;
	}

	public bool HasDied ()
	{
		return hasDied;
	}

	public void SetHasDied ()
	{
		hasDied = true;
	}

	/// <summary>
	/// Loads every slot and then the shared file; loading the shared file also decides whether ads
	/// are shown.
	/// </summary>
	public void LoadSaveData ()
	{
		mySaveFiles [0].LoadSaveData ();
		mySaveFiles [1].LoadSaveData ();
		mySaveFiles [2].LoadSaveData ();
		saveFileAlpha.LoadSaveData ();
	}

	void Update ()
	{
	}

	/// <summary>
	/// One save slot. It is a plain serializable class, not a component, so Unity never calls its
	/// Awake; LoadSaveData calls it directly.
	/// </summary>
	[System.Serializable]
	public class SaveFile
	{
		/// <summary>
		/// Found by name in Awake. SaveData does nothing while it is null, so nothing is written
		/// before the first load.
		/// </summary>
		private Game_Data gameData;
		public string FileName = "SaveFile";
		/// <summary>
		/// Defaults that stand until a load or NewGame changes them.
		/// </summary>
		public string currentRoom = "ROOM_A1_INTRO";
		public string currentDoor = "ROOM1_START";
		public bool plantBossDead, slimeBossDead, spiderBossDead, jellyBossDead;
		public int deaths;
		public float timePlayed;
		public List<string> roomsVisited;
		public List<string> runesCollected;
		public List<string> spellsUnlocked;
		public List<string> storyTriggers;
		/// <summary>
		/// Rooms that UpdateRoom never counts as visited, which keeps them out of the percentage.
		/// </summary>
		public List<string> dontAddTheseRooms;
		public int enemyBulletsDestroyed, greenEnemiesDestroyed, totalPlantsDestroyed;
		public int redEnemiesDestroyed, blueEnemiesDestroyed, whiteEnemiesDestroyed;
		public int totalSlimesDestroyed, totalJellysDestroyed;
		public bool unlockedChallengeMode;
		public bool gameFinished;

		/// <summary>
		/// Replaces all four progress lists with empty ones and rebuilds the exclusion list; scalar
		/// fields such as deaths or the boss flags keep their values.
		/// </summary>
		void Awake ()
		{
			roomsVisited = new List<string> ();
			runesCollected = new List<string> ();
			spellsUnlocked = new List<string> ();
			storyTriggers = new List<string> ();
			gameData = GameObject.Find ("GAME_DATA").GetComponent<Game_Data> ();
			dontAddTheseRooms = new List<string> ();
			dontAddTheseRooms.Add ("ROOM_A1_INTRO");
			dontAddTheseRooms.Add ("ROOM_A14_PLANTBOSS_FINISHED");
			dontAddTheseRooms.Add ("ROOM_A23_SLIMEBOSSFIGHT_FINISHED");
			dontAddTheseRooms.Add ("ROOM_A26_BOSSROOM_SPIDER_FINISHED");
			dontAddTheseRooms.Add ("ROOM_A35_JELLYBOSS_FINISHED");
		}

		/// <summary>
		/// Appends the number and extension to the current name, so it must be called only once per
		/// slot: a second call with 0 on SaveFile0.txt would give SaveFile0.txt0.txt.
		/// </summary>
		public void SetFileNameNumber (int number)
		{
			FileName = FileName + number.ToString () + ".txt";
		}

		public void LoadSaveData ()
		{
			// Empties the lists first, so a reload does not append to what was loaded before.
			Awake ();
			string theData = gameData.fileIO.GetData (FileName);
			bool loadingRooms = false;
			bool loadingRunes = false;
			bool loadingSpells = false;
			bool loadingStory = false;
			bool error = false;
			
			// Each line is tested against the known key prefixes in order. A line that matches
			// none goes into whichever list block is open, or is dropped if no block is open.
			string[] splitArray = theData.Split (new char[]{ '\n' });
			
			// Keys missing from the file leave their fields with the values they had before this
			// call.
			for (int i=0; i<splitArray.Length; i++) {
				if (splitArray [i].ToString ().StartsWith ("CurrentRoom:")) {
					currentRoom = splitArray [i].ToString ().Substring ("CurrentRoom:".Length);
				} else if (splitArray [i].ToString ().StartsWith ("CurrentDoor:")) {
					currentDoor = splitArray [i].ToString ().Substring ("CurrentDoor:".Length);
				} else if (splitArray [i].ToString ().StartsWith ("UnlockedChallengeMode_ThisGame:")) {
					// A flag is true only for the exact text True, as bool.ToString writes it; any
					// other value, including one with trailing characters, reads as false.
					unlockedChallengeMode = (splitArray [i].ToString ().Substring ("UnlockedChallengeMode_ThisGame:".Length) == "True");
				} else if (splitArray [i].ToString ().StartsWith ("PlantBossDead:")) {
					plantBossDead = (splitArray [i].ToString ().Substring ("PlantBossDead:".Length) == "True");
				} else if (splitArray [i].ToString ().StartsWith ("SlimeBossDead:")) {
					slimeBossDead = (splitArray [i].ToString ().Substring ("SlimeBossDead:".Length) == "True");
				} else if (splitArray [i].ToString ().StartsWith ("SpiderBossDead:")) {
					spiderBossDead = (splitArray [i].ToString ().Substring ("SpiderBossDead:".Length) == "True");
				} else if (splitArray [i].ToString ().StartsWith ("JellyBossDead:")) {
					jellyBossDead = (splitArray [i].ToString ().Substring ("JellyBossDead:".Length) == "True");
				} else if (splitArray [i].ToString ().StartsWith ("FinishedGame:")) {
					gameFinished = (splitArray [i].ToString ().Substring ("FinishedGame:".Length) == "True");
				} else if (splitArray [i].ToString ().StartsWith ("Deaths:")) {
					// A value that is not a whole number sets the error, which ends the scan after
					// this line; in that case TryParse leaves deaths at 0.
					if (!int.TryParse (splitArray [i].ToString ().Substring ("Deaths:".Length), out deaths)) {
						error = true;
					}
				} else if (splitArray [i].ToString ().StartsWith ("TimePlayed:")) {
					if (!float.TryParse (splitArray [i].ToString ().Substring ("TimePlayed:".Length), out timePlayed)) {
						error = true;
					}
				} else if (splitArray [i].ToString ().StartsWith ("Start_RoomsVisited")) {
					// Only one list block may be open at a time. A Start_ marker met inside
					// another block is treated as an unreadable file.
					if (!loadingRooms && !loadingRunes && !loadingSpells && !loadingStory) {
						loadingRooms = true;
					} else {
						error = true;
					}
				} else if (splitArray [i].ToString ().StartsWith ("End_RoomsVisited")) {
					// End markers only close their block and do not check that it was open.
					loadingRooms = false;
				} else if (splitArray [i].ToString ().StartsWith ("Start_RunesCollected")) {
					if (!loadingRooms && !loadingRunes && !loadingSpells && !loadingStory) {
						loadingRunes = true;
					} else {
						error = true;
					}
				} else if (splitArray [i].ToString ().StartsWith ("End_RunesCollected")) {
					loadingRunes = false;
				} else if (splitArray [i].ToString ().StartsWith ("Start_SpellsUnlocked")) {
					if (!loadingRooms && !loadingRunes && !loadingSpells && !loadingStory) {
						loadingSpells = true;
					} else {
						error = true;
					}
				} else if (splitArray [i].ToString ().StartsWith ("End_SpellsUnlocked")) {
					loadingSpells = false;
				} else if (splitArray [i].ToString ().StartsWith ("Start_StoryTriggers")) {
					if (!loadingRooms && !loadingRunes && !loadingSpells && !loadingStory) {
						loadingStory = true;
					} else {
						error = true;
					}
				} else if (splitArray [i].ToString ().StartsWith ("End_StoryTriggers")) {
					loadingStory = false;
				} else if (splitArray [i].ToString ().StartsWith ("EnemyBulletsDestroyed:")) {
					if (!int.TryParse (splitArray [i].ToString ().Substring ("EnemyBulletsDestroyed:".Length), out enemyBulletsDestroyed)) {
						error = true;
					}
				} else if (splitArray [i].ToString ().StartsWith ("TotalPlantsKilled:")) {
					if (!int.TryParse (splitArray [i].ToString ().Substring ("TotalPlantsKilled:".Length), out totalPlantsDestroyed)) {
						error = true;
					}
				} else if (splitArray [i].ToString ().StartsWith ("TotalGreenEnemiesKilled:")) {
					if (!int.TryParse (splitArray [i].ToString ().Substring ("TotalGreenEnemiesKilled:".Length), out greenEnemiesDestroyed)) {
						error = true;
					}
				} else if (splitArray [i].ToString ().StartsWith ("TotalRedEnemiesKilled:")) {
					if (!int.TryParse (splitArray [i].ToString ().Substring ("TotalRedEnemiesKilled:".Length), out redEnemiesDestroyed)) {
						error = true;
					}
				} else if (splitArray [i].ToString ().StartsWith ("TotalBlueEnemiesKilled:")) {
					if (!int.TryParse (splitArray [i].ToString ().Substring ("TotalBlueEnemiesKilled:".Length), out blueEnemiesDestroyed)) {
						error = true;
					}
				} else if (splitArray [i].ToString ().StartsWith ("TotalWhiteEnemiesKilled:")) {
					if (!int.TryParse (splitArray [i].ToString ().Substring ("TotalWhiteEnemiesKilled:".Length), out whiteEnemiesDestroyed)) {
						error = true;
					}
				} else if (splitArray [i].ToString ().StartsWith ("TotalSlimesKilled:")) {
					if (!int.TryParse (splitArray [i].ToString ().Substring ("TotalSlimesKilled:".Length), out totalSlimesDestroyed)) {
						error = true;
					}
				} else if (splitArray [i].ToString ().StartsWith ("TotalJellysKilled:")) {
					if (!int.TryParse (splitArray [i].ToString ().Substring ("TotalJellysKilled:".Length), out totalJellysDestroyed)) {
						error = true;
					}
				} else if (loadingRooms) {
					roomsVisited.Add (splitArray [i].ToString ());
				} else if (loadingRunes) {
					runesCollected.Add (splitArray [i].ToString ());
				} else if (loadingSpells) {
					spellsUnlocked.Add (splitArray [i].ToString ());
				} else if (loadingStory) {
					storyTriggers.Add (splitArray [i].ToString ());
				}
				
				// Leaving at the first error keeps the fields and entries read so far and skips
				// every later line.
				if (error) { //if the file is not readable for some reason
					break;
				}
			}
			// Writes the parsed state straight back, so the file takes the layout that SaveData
			// produces; after an error it holds only what was read before the break. SaveData's
			// own checks still apply, so nothing is written in challenge mode or while dontSave is
			// set.
			SaveData ();
			
			if (error) {
				print ("ERROR WITH SAVE FILE");
			}
		}

		public bool TimeIsUnderAchievementTime ()
		{
			// Play time is kept in seconds, so the limit is 1800.
			return (timePlayed < (30f * 60f)); //30 minutes
		}

		public void SetUnlockedChallengeMode ()
		{
			unlockedChallengeMode = true;
		}

		public bool HasUnlockedChallengeMode_ThisGame ()
		{
			return unlockedChallengeMode;
		}

		public int getDeaths ()
		{
			return deaths;
		}

		public string getTimePlayed_str ()
		{
			// Splits the seconds into hours, minutes and seconds, each truncated and padded to two
			// digits: 3725.4 gives 1, 2 and 5, shown as 01:02:05. SaveData caps the time at 39699,
			// which is 11:01:39.
			int hours = (int)(timePlayed / 60 / 60);
			int minutes = (int)((timePlayed - (hours * 60 * 60)) / 60);
			int seconds = (int)(timePlayed - (hours * 60 * 60) - (minutes * 60));
			string hours_str = hours.ToString ();
			if (hours < 10) {
				hours_str = "0" + hours_str;
			}
			string minutes_str = minutes.ToString ();
			if (minutes < 10) {
				minutes_str = "0" + minutes_str;
			}
			string seconds_str = seconds.ToString ();
			if (seconds < 10) {
				seconds_str = "0" + seconds_str;
			}
			return  hours_str + ":" + minutes_str + ":" + seconds_str;
		}

		public float getTimePlayed ()
		{
			return timePlayed;
		}

		/// <summary>
		/// Scores progress out of 100. It gives one point per five visited rooms (integer division,
		/// up to 50), one per rune plus 5 extra at exactly 20, one per spell with 12 counted as 15,
		/// and 10, 10, 10 and 20 for the four bosses. For example, 130 rooms, 20 runes, 12 spells
		/// and all bosses give 26 + 25 + 15 + 50 = 116, which is cut to 100 and then to 99 unless
		/// the game is finished.
		/// </summary>
		public int getPercentage ()
		{
			int theTotal = 0;
			int roomsAmount = (roomsVisited.Count / 5); //visit 250 rooms for 50%
			if (roomsAmount > 50) {
				theTotal += 50;
			} else {
				theTotal += roomsAmount;
			}
			
			int runes = runesCollected.Count;
			if (runes == 20) {
				runes += 5;
			}
			theTotal += runes;

			int spells = spellsUnlocked.Count;
			if (spells == 12) {
				spells = 15;
			}
			theTotal += spells;

			if (plantBossDead) {
				theTotal += 10;
			}
			if (slimeBossDead) {
				theTotal += 10;
			}
			if (spiderBossDead) {
				theTotal += 10;
			}
			if (jellyBossDead) {
				theTotal += 20;
			}

			// A slot with any visited room or story trigger shows at least 1 percent, so a started
			// game never reads 0.
			if (theTotal <= 1) {
				if (roomsVisited.Count > 0 || storyTriggers.Count > 0) { //if (theTotal <= 1 && there's stuff in the total)
					theTotal = 1; //make total = minimum 1 percent
				}
			}

			if (theTotal > 100) {
				theTotal = 100;
			}

			// A full 100 is kept only once the game is finished.
			if (theTotal == 100) {
				if (!gameFinished) {
					theTotal = 99;
				}
			}
			return theTotal;
		}

		/// <summary>
		/// Resets every progress field of this slot and saves at once, which overwrites the slot's
		/// file unless SaveData's checks stop it; the exclusion list and the file name are left as
		/// they are.
		/// </summary>
		public void NewGame ()
		{
			gameData.DataRecord ("NewGame");
			currentRoom = "ROOM_A1_INTRO";
			currentDoor = "ROOM1_START";
			plantBossDead = false;
			slimeBossDead = false;
			spiderBossDead = false;
			jellyBossDead = false;
			deaths = 0;
			timePlayed = 0f;
			roomsVisited.Clear ();
			runesCollected.Clear ();
			spellsUnlocked.Clear ();
			storyTriggers.Clear ();
			enemyBulletsDestroyed = 0;
			greenEnemiesDestroyed = 0;
			totalPlantsDestroyed = 0;
			redEnemiesDestroyed = 0;
			blueEnemiesDestroyed = 0;
			whiteEnemiesDestroyed = 0;
			totalSlimesDestroyed = 0;
			totalJellysDestroyed = 0;
			gameFinished = false;
			unlockedChallengeMode = false;
			SaveData ();
		}

		/// <summary>
		/// Names are normalised by removing the (Clone) suffix Unity adds to instantiated objects
		/// and by upper-casing, so ROOM_A2(Clone) and room_a2 become one entry. A room enters the
		/// visited list once and only if it is not excluded, but the current room and door are
		/// always updated and saved, so every room change is a save point.
		/// </summary>
		public void UpdateRoom (string roomName, string doorName)
		{
			roomName = roomName.Replace ("(Clone)", string.Empty).ToUpper ();
			doorName = doorName.Replace ("(Clone)", string.Empty).ToUpper ();
			if (!roomsVisited.Contains (roomName) && !dontAddTheseRooms.Contains (roomName)) {
				roomsVisited.Add (roomName);
			}
			currentRoom = roomName;
			currentDoor = doorName;
			SaveData ();
		}

		/// <summary>
		/// Saves only when the spell is new; a repeat does nothing.
		/// </summary>
		public void AddSpell (string spell)
		{
			spell = spell.Replace ("(Clone)", string.Empty).ToUpper ();
			if (!spellsUnlocked.Contains (spell)) {
				spellsUnlocked.Add (spell);
				SaveData ();
			}
		}

		/// <summary>
		/// Only a new rune triggers a message or a save. The branches are tried in order and only
		/// the first match runs, so at most one message appears per rune. The 20-rune message is
		/// checked first, then the lower tiers before the higher ones, so an unseen earlier tier is
		/// shown before a later one.
		/// </summary>
		public void AddRune (string rune)
		{
			rune = rune.Replace ("(Clone)", string.Empty).ToUpper ();
			if (!runesCollected.Contains (rune)) {
				runesCollected.Add (rune);
				if (runesCollected.Count >= 20 && !hasSeenStory ("RunestoneFound5")) {
					gameData.textFactory.DisplayText ("Achievement_AllRunes");
				} else if (runesCollected.Count >= 1 && !hasSeenStory ("RunestoneFound1")) {
					gameData.textFactory.DisplayText ("RunestoneFound1");
				} else if (runesCollected.Count >= 5 && !hasSeenStory ("RunestoneFound2")) {
					gameData.textFactory.DisplayText ("RunestoneFound2");
				} else if (runesCollected.Count >= 12 && !hasSeenStory ("RunestoneFound3")) {
					gameData.textFactory.DisplayText ("RunestoneFound3");
				} else if (runesCollected.Count >= 19 && !hasSeenStory ("RunestoneFound4")) {
					gameData.textFactory.DisplayText ("RunestoneFound4");
				}

				// The achievement is sent on every new rune from the twentieth on;
				// UnlockedAchievement skips an ID it already holds.
				if (runesCollected.Count >= 20) {
					gameData.SaveFileAlpha ().UnlockedAchievement (AchID.Achievement_AllRunes);
				}
				SaveData ();
			}
		}

		public bool HasRune (string rune)
		{
			rune = rune.Replace ("(Clone)", string.Empty).ToUpper ();
			return runesCollected.Contains (rune);
		}

		public void SetPlantBossDead ()
		{
			plantBossDead = true;
			SaveData ();
		}

		public void SetSpiderBossDead ()
		{
			spiderBossDead = true;
			SaveData ();
		}

		public void SetSlimeBossDead ()
		{
			slimeBossDead = true;
			SaveData ();
		}

		public void SetJellyBossDead ()
		{
			jellyBossDead = true;
			SaveData ();
		}

		/// <summary>
		/// An ALL entry grants every spell except INVINCIBLE, and SUPER_ALL grants everything.
		/// Otherwise the normalised name must be in the list, so Wand4 matches a stored WAND4.
		/// </summary>
		public bool HasSpell (string spell)
		{
			spell = spell.Replace ("(Clone)", string.Empty).ToUpper ();
			if (spellsUnlocked.Contains ("ALL") && spell != "INVINCIBLE") { //allows for all wands in debug, but will not spawn invincible unless you have the invincible spell in
				return true;
			}

			if (spellsUnlocked.Contains ("SUPER_ALL")) { //this allows for all spells and wands
				return true;
			}

			return spellsUnlocked.Contains (spell);
		}

		/// <summary>
		/// Checks the highest wand first, so a slot holding Wand1 and Wand3 reports 3, and ALL or
		/// SUPER_ALL reports 4.
		/// </summary>
		public int GetWandLevel ()
		{
			if (HasSpell ("Wand4")) {
				return 4;
			} else if (HasSpell ("Wand3")) {
				return 3;
			} else if (HasSpell ("Wand2")) {
				return 2;
			} else if (HasSpell ("Wand1")) {
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Uses the same highest-first order: 2 whenever Jump2 is held, whatever Jump1 is.
		/// </summary>
		public int GetJumpLevel ()
		{
			if (HasSpell ("Jump2")) {
				return 2;
			} else if (HasSpell ("Jump1")) {
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Kills in a boss room are ignored entirely: nothing is counted, shown or saved. Outside a
		/// boss room the count goes up by one, the first unseen message among the 10, 25 and 50
		/// tiers is shown (lower tier first), and the slot is saved.
		/// </summary>
		public void KilledPlant ()
		{
			if (gameData.thePlayer.currentRoom.IsBossRoom ()) {
				return;
			}
			totalPlantsDestroyed++;
			if (totalPlantsDestroyed >= 10 && !hasSeenStory ("TotalPlantsDead1")) {
				gameData.textFactory.DisplayText ("TotalPlantsDead1");
			} else if (totalPlantsDestroyed >= 25 && !hasSeenStory ("TotalPlantsDead2")) {
				gameData.textFactory.DisplayText ("TotalPlantsDead2");
			} else if (totalPlantsDestroyed >= 50 && !hasSeenStory ("TotalPlantsDead3")) {
				gameData.textFactory.DisplayText ("TotalPlantsDead3");
			}
			SaveData ();
		}

		/// <summary>
		/// Same pattern as KilledPlant, applied to slimes.
		/// </summary>
		public void KilledSlime ()
		{
			if (gameData.thePlayer.currentRoom.IsBossRoom ()) {
				return;
			}
			totalSlimesDestroyed++;
			if (totalSlimesDestroyed >= 10 && !hasSeenStory ("TotalSlimesDead1")) {
				gameData.textFactory.DisplayText ("TotalSlimesDead1");
			} else if (totalSlimesDestroyed >= 25 && !hasSeenStory ("TotalSlimesDead2")) {
				gameData.textFactory.DisplayText ("TotalSlimesDead2");
			} else if (totalSlimesDestroyed >= 50 && !hasSeenStory ("TotalSlimesDead3")) {
				gameData.textFactory.DisplayText ("TotalSlimesDead3");
			}
			SaveData ();
		}

		/// <summary>
		/// Same pattern as KilledPlant, applied to jellies.
		/// </summary>
		public void KilledJelly ()
		{
			if (gameData.thePlayer.currentRoom.IsBossRoom ()) {
				return;
			}
			totalJellysDestroyed++;
			if (totalJellysDestroyed >= 10 && !hasSeenStory ("TotalJellysDead1")) {
				gameData.textFactory.DisplayText ("TotalJellysDead1");
			} else if (totalJellysDestroyed >= 25 && !hasSeenStory ("TotalJellysDead2")) {
				gameData.textFactory.DisplayText ("TotalJellysDead2");
			} else if (totalJellysDestroyed >= 50 && !hasSeenStory ("TotalJellysDead3")) {
				gameData.textFactory.DisplayText ("TotalJellysDead3");
			}
			SaveData ();
		}

		/// <summary>
		/// Same pattern as KilledPlant, applied to green enemies.
		/// </summary>
		public void KilledGreenEnemy ()
		{
			if (gameData.thePlayer.currentRoom.IsBossRoom ()) {
				return;
			}
			greenEnemiesDestroyed++;
			if (greenEnemiesDestroyed >= 10 && !hasSeenStory ("TotalGreenEnemiesKilled1")) {
				gameData.textFactory.DisplayText ("TotalGreenEnemiesKilled1");
			} else if (greenEnemiesDestroyed >= 25 && !hasSeenStory ("TotalGreenEnemiesKilled2")) {
				gameData.textFactory.DisplayText ("TotalGreenEnemiesKilled2");
			} else if (greenEnemiesDestroyed >= 50 && !hasSeenStory ("TotalGreenEnemiesKilled3")) {
				gameData.textFactory.DisplayText ("TotalGreenEnemiesKilled3");
			}
			SaveData ();
		}

		/// <summary>
		/// Same pattern as KilledPlant, applied to red enemies.
		/// </summary>
		public void KilledRedEnemy ()
		{
			if (gameData.thePlayer.currentRoom.IsBossRoom ()) {
				return;
			}
			redEnemiesDestroyed++;
			if (redEnemiesDestroyed >= 10 && !hasSeenStory ("TotalRedEnemiesKilled1")) {
				gameData.textFactory.DisplayText ("TotalRedEnemiesKilled1");
			} else if (redEnemiesDestroyed >= 25 && !hasSeenStory ("TotalRedEnemiesKilled2")) {
				gameData.textFactory.DisplayText ("TotalRedEnemiesKilled2");
			} else if (redEnemiesDestroyed >= 50 && !hasSeenStory ("TotalRedEnemiesKilled3")) {
				gameData.textFactory.DisplayText ("TotalRedEnemiesKilled3");
			}
			SaveData ();
		}

		/// <summary>
		/// Deaths are counted in boss rooms too and are capped at 999. Any text already on screen
		/// is cleared before a milestone message, and as with the kill counters only the first
		/// unseen tier, from 1 upward, is shown.
		/// </summary>
		public void PlayerDied ()
		{
			deaths++;
			if (deaths > 999) {
				deaths = 999;
			}
			if (deaths >= 1 && !hasSeenStory ("PlayerDeaths1")) {
				gameData.textFactory.ClearText ();
				gameData.textFactory.DisplayText ("PlayerDeaths1");
			} else if (deaths >= 10 && !hasSeenStory ("PlayerDeaths2")) {
				gameData.textFactory.ClearText ();
				gameData.textFactory.DisplayText ("PlayerDeaths2");
			} else if (deaths >= 25 && !hasSeenStory ("PlayerDeaths3")) {
				gameData.textFactory.ClearText ();
				gameData.textFactory.DisplayText ("PlayerDeaths3");
			} else if (deaths >= 50 && !hasSeenStory ("PlayerDeaths4")) {
				gameData.textFactory.ClearText ();
				gameData.textFactory.DisplayText ("PlayerDeaths4");
			} else if (deaths >= 100 && !hasSeenStory ("PlayerDeaths5")) {
				gameData.textFactory.ClearText ();
				gameData.textFactory.DisplayText ("PlayerDeaths5");
			}
			SaveData ();
		}

		/// <summary>
		/// Same pattern as KilledPlant, applied to blue enemies.
		/// </summary>
		public void KilledBlueEnemy ()
		{
			if (gameData.thePlayer.currentRoom.IsBossRoom ()) {
				return;
			}
			blueEnemiesDestroyed++;
			if (blueEnemiesDestroyed >= 10 && !hasSeenStory ("TotalBlueEnemiesKilled1")) {
				gameData.textFactory.DisplayText ("TotalBlueEnemiesKilled1");
			} else if (blueEnemiesDestroyed >= 25 && !hasSeenStory ("TotalBlueEnemiesKilled2")) {
				gameData.textFactory.DisplayText ("TotalBlueEnemiesKilled2");
			} else if (blueEnemiesDestroyed >= 50 && !hasSeenStory ("TotalBlueEnemiesKilled3")) {
				gameData.textFactory.DisplayText ("TotalBlueEnemiesKilled3");
			}
			SaveData ();
		}

		/// <summary>
		/// Same pattern as KilledPlant, applied to white enemies.
		/// </summary>
		public void KilledWhiteEnemy ()
		{
			if (gameData.thePlayer.currentRoom.IsBossRoom ()) {
				return;
			}
			whiteEnemiesDestroyed++;
			if (whiteEnemiesDestroyed >= 10 && !hasSeenStory ("TotalWhiteEnemiesKilled1")) {
				gameData.textFactory.DisplayText ("TotalWhiteEnemiesKilled1");
			} else if (whiteEnemiesDestroyed >= 25 && !hasSeenStory ("TotalWhiteEnemiesKilled2")) {
				gameData.textFactory.DisplayText ("TotalWhiteEnemiesKilled2");
			} else if (whiteEnemiesDestroyed >= 50 && !hasSeenStory ("TotalWhiteEnemiesKilled3")) {
				gameData.textFactory.DisplayText ("TotalWhiteEnemiesKilled3");
			}
			SaveData ();
		}

		/// <summary>
		/// Follows the same boss-room rule as the kill counters, but its tiers are 1, 10 and 25.
		/// </summary>
		public void DestroyedEnemyBullet ()
		{
			if (gameData.thePlayer.currentRoom.IsBossRoom ()) {
				return;
			}
			enemyBulletsDestroyed++;
			if (enemyBulletsDestroyed >= 1 && !hasSeenStory ("EnemyBulletsDestroyed1")) {
				gameData.textFactory.DisplayText ("EnemyBulletsDestroyed1");
			} else if (enemyBulletsDestroyed >= 10 && !hasSeenStory ("EnemyBulletsDestroyed2")) {
				gameData.textFactory.DisplayText ("EnemyBulletsDestroyed2");
			} else if (enemyBulletsDestroyed >= 25 && !hasSeenStory ("EnemyBulletsDestroyed3")) {
				gameData.textFactory.DisplayText ("EnemyBulletsDestroyed3");
			}
			SaveData ();
		}

		/// <summary>
		/// Triggers are stored normalised and only once each; a repeat returns without saving.
		/// </summary>
		public void AddNewStoryTrigger (string storyTrig)
		{
			storyTrig = storyTrig.Replace ("(Clone)", string.Empty).ToUpper ();
			if (storyTriggers.Contains (storyTrig)) {
				return;
			}
			storyTriggers.Add (storyTrig);
			SaveData ();
		}

		/// <summary>
		/// Normalises the name the same way, so a caller can pass RunestoneFound1 and still match
		/// the stored RUNESTONEFOUND1.
		/// </summary>
		public bool hasSeenStory (string storyTrig)
		{
			storyTrig = storyTrig.Replace ("(Clone)", string.Empty).ToUpper ();
			foreach (string theTrig in storyTriggers) {
				if (theTrig == storyTrig) {
					return true;
				}
			}
			return false;
		}

		public void BeatenGame ()
		{
			gameFinished = true;
			SaveData ();
		}

		/// <summary>
		/// Nothing is written when the game data is missing, in challenge mode or while dontSave is
		/// set, so progress made in those states stays in memory only. The output uses the keys
		/// LoadSaveData looks for, and a list entry starting with one of those keys would be read
		/// back as that key.
		/// </summary>
		public void SaveData ()
		{
			if (gameData == null) {
				return;
			}
			
			if (gameData.inChallengeMode) {
				return;
			}

			if (gameData.dontSave) {
				return;
			}
			
			string theData = string.Empty;
			theData += "FinishedGame:" + gameFinished.ToString ();
			theData += "\nCurrentRoom:" + currentRoom;
			theData += "\nCurrentDoor:" + currentDoor;
			theData += "\nPlantBossDead:" + plantBossDead.ToString ();
			theData += "\nSlimeBossDead:" + slimeBossDead.ToString ();
			theData += "\nSpiderBossDead:" + spiderBossDead.ToString ();
			theData += "\nJellyBossDead:" + jellyBossDead.ToString ();
			theData += "\nDeaths:" + deaths.ToString ();
			// Time is capped at 39699 seconds and written as a whole number, so fractions of a
			// second are left out of the file but stay in memory until the next load.
			if (timePlayed > 39699f) {
				timePlayed = 39699f;
			}
			theData += "\nTimePlayed:" + ((int)timePlayed).ToString ();
			theData += "\nStart_RoomsVisited";
			foreach (string theRoom in roomsVisited) {
				theData += "\n" + theRoom;
			}
			theData += "\nEnd_RoomsVisited";
			
			theData += "\nStart_RunesCollected";
			foreach (string theRune in runesCollected) {
				theData += "\n" + theRune;
			}
			theData += "\nEnd_RunesCollected";
			
			theData += "\nStart_SpellsUnlocked";
			foreach (string theSpell in spellsUnlocked) {
				theData += "\n" + theSpell;
			}
			theData += "\nEnd_SpellsUnlocked";
			
			theData += "\nStart_StoryTriggers";
			foreach (string theStory in storyTriggers) {
				theData += "\n" + theStory;
			}
			theData += "\nEnd_StoryTriggers";
			
			theData += "\nEnemyBulletsDestroyed:" + enemyBulletsDestroyed;
			theData += "\nTotalPlantsKilled:" + totalPlantsDestroyed;
			theData += "\nTotalGreenEnemiesKilled:" + greenEnemiesDestroyed;
			theData += "\nTotalRedEnemiesKilled:" + redEnemiesDestroyed;
			theData += "\nTotalBlueEnemiesKilled:" + blueEnemiesDestroyed;
			theData += "\nTotalWhiteEnemiesKilled:" + whiteEnemiesDestroyed;
			theData += "\nTotalSlimesKilled:" + totalSlimesDestroyed;
			theData += "\nTotalJellysKilled:" + totalJellysDestroyed;
			theData += "\nUnlockedChallengeMode_ThisGame:" + unlockedChallengeMode;
			gameData.fileIO.SaveData (FileName, theData);
		}
	}

	/// <summary>
	/// Data shared by all slots in one file: the challenge-mode unlock, the achievement list and
	/// whether ads are hidden. As with SaveFile, its Awake runs only through LoadSaveData, which
	/// must come before SaveData or any use of the list.
	/// </summary>
	[System.Serializable]
	public class SaveFileAlpha
	{
		private Game_Data gameData;
		public string FileName = "SaveFile_Alpha.txt";
		private bool challengeModeUnlocked;
		public List<string> achievementList;

		void Awake ()
		{
			gameData = GameObject.Find ("GAME_DATA").GetComponent<Game_Data> ();
			achievementList = new List<string> ();
		}

		/// <summary>
		/// A line starting Hide-Ads turns ads off and closes the purchase offer; without such a
		/// line, ads are switched on. Lines between the achievement markers are stored exactly as
		/// read.
		/// </summary>
		public void LoadSaveData ()
		{
			Awake ();
			string theData = gameData.fileIO.GetData (FileName);
			bool error = false;
			bool loadingAchievementList = false;
			bool showAds = true;
			
			string[] splitArray = theData.Split (new char[]{ '\n' });
			
			for (int i = 0; i < splitArray.Length; i++) {
				if (splitArray [i].ToString ().StartsWith ("ChallengeModeUnlocked:")) {
					challengeModeUnlocked = (splitArray [i].ToString ().Substring ("ChallengeModeUnlocked:".Length) == "True");
				} else if (splitArray [i].ToString ().StartsWith ("Start_AchievementList")) {
					loadingAchievementList = true;
				} else if (splitArray [i].ToString ().StartsWith ("End_AchievementList")) {
					loadingAchievementList = false;
				} else if (splitArray [i].ToString ().StartsWith ("Hide-Ads")) {
					showAds = false;
				} else if (loadingAchievementList) {
					achievementList.Add (splitArray [i].ToString ());
				}
				
				if (error) { //if the file is not readable for some reason
					break;
				}
			}
			
			if (showAds) {
				gameData.SetShowAds (true);
			} else {
				gameData.SetShowAds (false);
				gameData.ClosePurchase ();
			}
			
			if (error) {
				print ("ERROR WITH SAVE FILE ALPHA");
			}
		}

		/// <summary>
		/// Clears the unlock and the achievements and then saves; the ad line is written again from
		/// HasPaidForAds, so a paid ad removal survives.
		/// </summary>
		public void NewAlphaGame ()
		{
			challengeModeUnlocked = false;
			achievementList.Clear ();
			SaveData ();
		}

		/// <summary>
		/// Stores the enum's name, so the file holds names such as Achievement_AllRunes; a
		/// duplicate is skipped and causes no save.
		/// </summary>
		public void UnlockedAchievement (AchID theID)
		{
			if (!achievementList.Contains (theID.ToString ())) {
				achievementList.Add (theID.ToString ());
				SaveData ();
			}
		}

		public bool ChallengeModeUnlocked ()
		{
			return challengeModeUnlocked;
		}

		/// <summary>
		/// Marks the current slot as well as the shared file, but only the shared file is saved
		/// here, so the slot's flag reaches disk with that slot's next save.
		/// </summary>
		public void UnlockChallengeMode ()
		{
			gameData.SaveFile ().SetUnlockedChallengeMode ();
			challengeModeUnlocked = true;
			SaveData ();
		}

		public bool HasAchievement (AchID theID)
		{
			return achievementList.Contains (theID.ToString ());
		}

		/// <summary>
		/// Unlike the slot's SaveData, this has no challenge-mode or dontSave check and writes
		/// every time it is called. The Hide-Ads line comes from HasPaidForAds, not from what was
		/// loaded.
		/// </summary>
		public void SaveData ()
		{
			string theData = string.Empty;
			theData += "ChallengeModeUnlocked:" + challengeModeUnlocked.ToString ();
			theData += "\nStart_AchievementList";
			foreach (string theAchievement in achievementList) {
				theData += "\n" + theAchievement;
			}
			theData += "\nEnd_AchievementList";
			
			if (gameData.HasPaidForAds ()) {
				theData += "\nHide-Ads";
			}
			gameData.fileIO.SaveData (FileName, theData);
		}
	}
}
