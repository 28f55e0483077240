/*
 * Runs a persistent Unity controller that owns the player, the interface, the save files and the
 * pause and popup flow, and routes touches to colliders under the interface camera or the main
 * camera. LoadFirstScene creates the other managers on the first Update in "mainScene". StartGame,
 * StartChallengeMode and both respawn paths then funnel into NewPlayer, which rebuilds the player
 * and instantiates rooms from a name-keyed prefab cache. Each frame, Update keeps the screen
 * orientation matched, checks the network on a worker thread every ten seconds to enable ads,
 * fades the pause menu, shows deferred popups and adds to the save file's play time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Threading;
using UnityEngine;

public class Game_Data : MonoBehaviour 
{
	public string versionStr = "Version: 1.0";
	public GameObject AdManager;
	public GameObject googlePlay;
	public bool inChallengeMode;
	public Camera InterfaceCameraPrefab;
	[HideInInspector]
	public Camera InterfaceCamera;
	/// <summary>
	/// Written by the thread-pool work item queued in Update, and read on the main thread by
	/// GetShowAds and the ad setup block.
	/// </summary>
	private bool hasCurrentConnection;
	/// <summary>
	/// Stays true while a connection check is queued or running, so Update never queues a second
	/// check on top of it.
	/// </summary>
	private bool checkingConnection;
	private bool hasBeenSetup_Ads;
	private bool showAds = true;
	/// <summary>
	/// Starts far above the 10-second threshold, so the first Update that reaches the ad block runs
	/// a connection check at once.
	/// </summary>
	private float timeSinceLastAttempt = 10000;
	public Controls thePlayerPrefab;
	[HideInInspector]
	public Controls thePlayer;
	public TextFactory textFactoryPrefab;
	[HideInInspector]
	public TextFactory textFactory;
	public File_IO fileIOPrefab;
	[HideInInspector]
	public File_IO fileIO;
	public TheInterface theInterfacePrefab;
	[HideInInspector]
	public TheInterface theInterface;
	public SaveIO saveIOPrefab;
	[HideInInspector]
	public SaveIO saveIO;
	public PlayerDeath playerDeathPrefab;
	[HideInInspector]
	public PlayerDeath playerDeath;
	[HideInInspector]
	public bool stopCounting;
	private bool paused;
	private bool playerFrozen;
	public float gameSpeed = 1.0f;
	private int baseTextspeed = 1;
	public float textSpeed = 1.0f;
	[HideInInspector]
	public bool popupOnScreen;
	private bool showPauseMenu;
	private bool hidePauseMenu;
	public GameObject pauseMenuPrefab;
	[HideInInspector]
	public GameObject pauseMenu;
	public Game_Control gameControlPrefab;
	[HideInInspector]
	public Game_Control gameControl;
	[HideInInspector]
	public bool dontSave;
	[HideInInspector]
	public int usingSaveFile;
	public Pickup_Popup popupPrefab;
	[HideInInspector]
	public Pickup_Popup currentPopup;
	/// <summary>
	/// Caches room prefabs by resource name. NewPlayer and LoadARoom load a prefab from Resources
	/// only when its name is not yet a key.
	/// </summary>
	private Dictionary<string, Room_Info> myRoomCollection = new Dictionary<string, Room_Info>();
	public List<Room_Info> myRooms;
	/// <summary>
	/// Room number that LoadARoom loads next. It runs from 1 up to 42.
	/// </summary>
	private int loadingRoomNumber = 1;
	private bool finishedLoadingRooms;
	public int moveDir ;
	public bool DetectOutsideBounds = true;
	public bool shrunk;
	private float camera_Size;
	private bool PaidForAds;
	/// <summary>
	/// Static, so the welcome-back counter is shared by every instance. Awake seeds it and
	/// StartGame advances it.
	/// </summary>
	private static int rand = 0;
	/// <summary>
	/// Counts how far the achievement sequence in CheckDeveloperCode has progressed. It toggles ads
	/// when it reaches 10.
	/// </summary>
	private int devCode = 0;
	/// <summary>
	/// Maps each finger id to the collider it pressed and the camera whose ray hit it. Later phases
	/// of the same touch raycast through that camera.
	/// </summary>
	private Dictionary<int, KeyValuePair<Collider, Camera>> touchDic = new Dictionary<int, KeyValuePair<Collider, Camera>>();

	private string popupText = string.Empty;
	private string waitForText = string.Empty;
	public string achievementDevText = string.Empty;
	public string connectionCheckUri = "http://google.com";

	public void SetShowAds(bool setads)
	{
		// Hides any ad that is showing right away. Turning ads on only sets the flag, and ads
		// appear on the next NewPlayer call.
		if (setads == false)
			AdvertisementHandler.HideAds();

		showAds = setads;
	}
	
	public void ClosePurchase()
	{
		PaidForAds = true;
	}

	public bool GetShowAds() 
	{
		// Ads are reported off while no connection has been confirmed, or once ads are paid for,
		// whatever showAds holds.
		if (!hasCurrentConnection || (PaidForAds))
			return false;
			
		return showAds;
	}
	
	public bool HasPaidForAds()
	{
		return PaidForAds;
	}
	
	public bool IsAdVisible()
	{
		if (GetShowAds())
			return AdvertisementHandler.isAdVisible();
			
		return false;
	}


	public void ShrinkButton(bool touched)
	{
		// A release always clears shrunk first, so letting go un-shrinks even when the checks
		// below return early.
		if (!touched) shrunk = false;
		
		if (!CanMove())
			return;
	
		// challenge mode it doesn't care
	
		if (inChallengeMode)
			shrunk = touched;
		
		// Outside challenge mode, the current save file must contain the "Shrink" spell before the
		// press takes effect.
		if ((!SaveFile().HasSpell("Shrink")) || ((thePlayer.forcedEffect == ROOMEFFECT.SHRINK) && (!touched)))
			return;
	
		shrunk = touched;
	}
	
	public void MoveButton(bool touched, DIRECTION dir)
	{		
		if (!touched) 
		{
			moveDir = 0;
		}
		else 
		{
			// Any direction other than LEFT is treated as moving right (+1).
			if (dir == DIRECTION.LEFT) moveDir = -1;
			else moveDir = 1;
		}
		
		thePlayer.MoveButton(touched, dir);
	}
	
	/// <summary>
	/// Gives each finger its own press, drag and release events through SendMessage. Only a touch
	/// that began on a collider gets an entry in touchDic.
	/// </summary>
	void CheckTouch()
	{	
		foreach(Touch thisTouch in Input.touches)
		{
			// start the touch

			if (thisTouch.phase == TouchPhase.Began)
			{
				// A stale entry for a reused finger id is dropped, so Add below cannot throw on a
				// duplicate key.
				if (touchDic.ContainsKey(thisTouch.fingerId))
					touchDic.Remove(thisTouch.fingerId);
					
				// The interface camera is tried first, so on-screen buttons take priority over
				// world objects behind them.
				Ray ray = InterfaceCamera.ScreenPointToRay(thisTouch.position);
				RaycastHit hit;

				if (Physics.Raycast(ray, out hit)) 
				{
					// The ContainsValue check stops a second finger from claiming a collider that
					// another finger already holds.
					if (!touchDic.ContainsValue(new KeyValuePair<Collider, Camera>(hit.collider, InterfaceCamera)))
					{
						touchDic.Add(thisTouch.fingerId, new KeyValuePair<Collider, Camera>(hit.collider, InterfaceCamera));
							hit.collider.gameObject.SendMessage("OnTouchDown");
					}
				}
				else
				{
					ray = Camera.main.ScreenPointToRay(thisTouch.position);
					
					if (Physics.Raycast(ray, out hit)) 
					{
						if (!touchDic.ContainsValue(new KeyValuePair<Collider, Camera>(hit.collider, Camera.main)))
						{
							touchDic.Add(thisTouch.fingerId, new KeyValuePair<Collider, Camera>(hit.collider, Camera.main));
								hit.collider.gameObject.SendMessage("OnTouchDown");
						}
					}
				}
			}
			else if (thisTouch.phase == TouchPhase.Moved)
			{
				// Skips fingers that never hit anything, or whose collider has since been
				// destroyed.
				if (!touchDic.ContainsKey(thisTouch.fingerId) || touchDic[thisTouch.fingerId].Key == null)
					continue;
					
				Ray ray = touchDic[thisTouch.fingerId].Value.ScreenPointToRay(thisTouch.position);
				RaycastHit hit;
				
				if (Physics.Raycast(ray, out hit)) 
				{
					if (hit.collider != touchDic[thisTouch.fingerId].Key)
					{
						touchDic[thisTouch.fingerId].Key.gameObject.SendMessage("OnTouchMove_Out");

						// Sliding straight from one arrow to the other hands the touch to the new
						// arrow, so a player can switch direction without lifting. Any other
						// collider only gets OnTouchMove_Out, and ownership stays with the
						// original.
						if (((touchDic[thisTouch.fingerId].Key.gameObject.name == "LeftArrow")
							&& (hit.collider.gameObject.name == "RightArrow"))
							|| ((touchDic[thisTouch.fingerId].Key.gameObject.name == "RightArrow")
							&& (hit.collider.gameObject.name == "LeftArrow")))
						{
							touchDic.Remove(thisTouch.fingerId);

							touchDic.Add(thisTouch.fingerId,
								new KeyValuePair<Collider, Camera>(hit.collider, InterfaceCamera));

							touchDic[thisTouch.fingerId].Key.gameObject.SendMessage("OnTouchMove_In");			
						}
					}
					else 
					{
						touchDic[thisTouch.fingerId].Key.gameObject.SendMessage("OnTouchMove_In");
					}
				}
				else 
				{
					touchDic[thisTouch.fingerId].Key.gameObject.SendMessage("OnTouchMove_Out");
				}
			}
			else if (thisTouch.phase == TouchPhase.Ended)
			{
				// OnTouchUp fires only if the finger is released over the collider it pressed.
				// Releasing elsewhere just forgets the touch.
				if (touchDic.ContainsKey(thisTouch.fingerId))
				{
					if (touchDic[thisTouch.fingerId].Key == null)
					{
						touchDic.Remove(thisTouch.fingerId);
						continue;
					}

					Ray ray = touchDic[thisTouch.fingerId].Value.ScreenPointToRay(thisTouch.position);
					RaycastHit hit;
					
					if (Physics.Raycast(ray, out hit)) 
					{
						if (hit.collider == touchDic[thisTouch.fingerId].Key)
						{
							hit.collider.gameObject.SendMessage("OnTouchUp");
						}
					}
					
					touchDic.Remove(thisTouch.fingerId);
				}
			}
			else if (thisTouch.phase == TouchPhase.Canceled)
			{
				if (touchDic.ContainsKey(thisTouch.fingerId))
					touchDic.Remove(thisTouch.fingerId);
			}
		}	
	}
	
	public void SetResolution()
	{
		Screen.SetResolution(1024, 768, true);
	}
	
	void Awake()
	{
		// Keeps this object, and so every manager it references, alive across scene loads.
		DontDestroyOnLoad(gameObject);
		// Random.Range on ints excludes the upper bound, so the seed is 1, 2 or 3.
		rand = Random.Range(1, 4);
	}
	
	public int GetTotalRooms()
	{
		return 55; 
	}
	
	void Start () 
	{
		// Replaces any cache built before Start with an empty dictionary.
		myRoomCollection = new Dictionary<string, Room_Info>();
		myRoomCollection.Clear();
	}
	
	public void SplashScreenGone()
	{
		// Records the main camera's orthographic size once the splash screen is gone, so CloseGame
		// can restore it.
		camera_Size = Camera.main.orthographicSize;
	}
	
	public void StartChallengeMode()
	{
		gameControl.theMenu.gameObject.SetActive(false);
		theInterface.gameObject.SetActive(true);
		popupOnScreen = false;
		pauseMenu.SetActive(false);
		playerDeath.TurnOn();
		stopCounting = false;
		textFactory.TurnOn();
		inChallengeMode = true;
		NewPlayer("ROOM_A14_PLANTBOSS", "ChallengeEntrance");
		// The door that NewPlayer placed the player at must carry a ChallengeModeStart_Plant
		// component, or this line throws.
		thePlayer.currentDoor.GetComponent<ChallengeModeStart_Plant>().StartChallenge();
	}
	
	public SaveIO.SaveFileAlpha SaveFileAlpha()
	{
		return saveIO.saveFileAlpha;
	}
	
	public SaveIO.SaveFile SaveFile()
	{
		// Indexes the save list with the slot last chosen through SetSaveGame.
		return saveIO.mySaveFiles[usingSaveFile];
	}
	
	public SaveIO.SaveFile SaveFile(int forcedFile)
	{
		return saveIO.mySaveFiles[forcedFile];
	}
	
	public void SetSaveGame(int saveGame)
	{
		usingSaveFile = saveGame;
	}
	
	public int GetSaveFileNumber()
	{
		return usingSaveFile;
	}
	
	public bool PlayerIsDying()
	{
		return playerDeath.IsOn();
	}
	
	public void StartGame()
	{
		inChallengeMode = false;
		gameControl.theMenu.gameObject.SetActive(false);
		theInterface.gameObject.SetActive(true);
		theInterface.infoBook.CheckBook();
		popupOnScreen = false;
		pauseMenu.SetActive(false);
		playerDeath.TurnOn();
		saveIO.ResetDeathsThisSession();
		stopCounting = false;
		
		// Reads the room and door from the save before NewPlayer builds the player there.
		string oldRoom = SaveFile().currentRoom;
		string oldDoor = SaveFile().currentDoor;
		
		textFactory.TurnOn();
		NewPlayer(oldRoom, oldDoor);
		
		// Cycles through 1 to 4. For example, 3 becomes 4 and shows "WelcomeBack4", and 4 becomes
		// 5, wraps to 1 and shows "WelcomeBack1".
		rand++;
		if (rand == 5)
			rand = 1;
		
		if (SaveFile().currentRoom.Contains("Intro"))
			textFactory.DisplayText("WelcomeBack" + rand);
	}
	
	/// <summary>
	/// Polls once a second and then calls CreatePopup again. If another popup appeared in the
	/// meantime, that call queues a new wait.
	/// </summary>
	IEnumerator WaitForPopupToGo(string theText)
	{
		while(popupOnScreen)
			yield return new WaitForSeconds(1);
	
		CreatePopup(theText);
	}
	
	public void CreatePopup(string theText)
	{
		if (popupOnScreen)
		{
			StartCoroutine(WaitForPopupToGo(theText));
			return;
		}
	
		currentPopup = (Pickup_Popup)Instantiate(popupPrefab, popupPrefab.transform.position, popupPrefab.transform.rotation);
		currentPopup.Popup(theText);

		// With no player, the popup hangs under the menu. Otherwise it hangs under the current
		// room, which NewPlayer reparents across room changes.
		if (thePlayer == null)
			currentPopup.transform.parent = gameControl.theMenu.transform;
		else
			currentPopup.transform.parent = thePlayer.currentRoom.transform;

		currentPopup.transform.position = new Vector3 (theInterface.transform.position.x, theInterface.transform.position.y + 1.5f, -3);
		
		popupOnScreen = true;
		// A popup always pauses the game. The popup itself is expected to end that state.
		PauseGame(true);
	}
	
	/// <summary>
	/// Defers a popup until the text factory has finished playing waitText, and Update does the
	/// check. Only one pending pair is held, so a second call overwrites the first.
	/// </summary>
	public void CreatePopup(string theText, string waitText)
	{
		textFactory.DisplayText(waitText);
		popupText = theText;
		waitForText = waitText;
	}
	
	public void DataRecord(string name)
	{
		// Analytics events are skipped in the editor, and each call posts a single count under the
		// given key.
		if (Application.isEditor)
			return;

		var countlyEvent = new CountlyEvent();
		countlyEvent.Key = name;
		countlyEvent.Count = 1;
		
		Countly.Instance.PostEvent(countlyEvent);
	}
	
	public void OpenPauseMenu()
	{
		if (currentPopup != null)
		{
			Destroy(currentPopup.gameObject);
		}
		
		// Toggles the menu. When it is shown, it is closed. When it is hidden and not already
		// fading in, it is activated at alpha 0 so Update can fade it up.
		if (pauseMenu.activeSelf) 
		{
			ClosePauseMenu();
		}
		else if (!showPauseMenu)
		{	
			pauseMenu.SetActive(true);
			pauseMenu.renderer.sharedMaterial.color = new Color(1, 1, 1, 0);
			hidePauseMenu = false;
			showPauseMenu = true;
		}
	}
	
	public void ClosePauseMenu()
	{
		popupOnScreen = false;
		showPauseMenu = false;
		hidePauseMenu = true;
		// Deactivates the menu at once. The game stays paused until Update's hide branch has run
		// the shared material alpha down to 0.
		pauseMenu.SetActive(false);
	}
	
	public void Respawn_FromBossWin()
	{
		string room;
		string door;
		
		// An empty primary teleport room on the current door means the alternative room and door
		// are used instead.
		if (thePlayer.currentDoor.GetComponent<Room_To_Room>().TeleportLocation_Room == string.Empty)
		{
			// use the alternative version
			room = thePlayer.currentDoor.GetComponent<Room_To_Room>().TeleportLocationAlternative_Room;
			door = thePlayer.currentDoor.GetComponent<Room_To_Room>().TeleportLocationAlternative_Door;
		}
		else
		{
			// store the player position here
			room = thePlayer.currentDoor.GetComponent<Room_To_Room>().TeleportLocation_Room;
			door = thePlayer.currentDoor.GetComponent<Room_To_Room>().TeleportLocation_Door;
		}
		
		NewPlayer(room, door);
	}
	
	public void Respawn()
	{
		// Any popup on screen is dismissed as if its button were pressed before the death sequence
		// starts.
		if (popupOnScreen)
			currentPopup.ButtonTouched(true);
		
		PauseGame(true);
		playerDeath.TurnOn();
		playerDeath.Respawn(thePlayer.currentRoom, thePlayer.currentDoor);
	}
		
	/// <summary>
	/// Rebuilds the player from its prefab and drops it into a fresh copy of the named room at the
	/// named door. The old player and its room are destroyed first.
	/// </summary>
	public void NewPlayer(string theRoom, string theDoor)
	{		
		// Instantiated rooms carry a "(Clone)" suffix. Stripping it lets a room name taken from a
		// live object still match its Resources key.
		theRoom = theRoom.Replace("(Clone)", string.Empty);
		
		theInterface.HideFlash();
		NormalTextspeed();
	
		float dash = 0;

		if (thePlayer)
		{
			// The dash timer is carried over, so changing rooms or respawning does not reset a
			// dash cooldown.
			dash = thePlayer.dashTimer;
			
			if (currentPopup != null)
			{
				// Parks the popup on this persistent object before the room is destroyed, so it
				// survives. It is moved into the new room below.
				currentPopup.transform.parent = transform;
			}
		
			thePlayer.DestroyCurrentRoom();
			Destroy(thePlayer.gameObject);
		}
			
		thePlayer = Instantiate(thePlayerPrefab, thePlayerPrefab.transform.position, thePlayerPrefab.transform.rotation)
			as Controls;
		
		thePlayer.ActivatePlayer();
		
		if (!myRoomCollection.ContainsKey(theRoom))
		{
			// On first use, the room prefab is loaded from Resources and cached. An unknown name
			// gives a null from the as-cast, and GetComponent then throws.
			myRoomCollection.Add(theRoom, (Resources.Load(theRoom) as GameObject).GetComponent<Room_Info>());
		}
		
		thePlayer.SetNewRoom(Instantiate(myRoomCollection[theRoom]) as Room_Info, theDoor);
		
		thePlayer.dashTimer = dash;
		
		if (currentPopup != null)
		{
			currentPopup.transform.parent = thePlayer.currentRoom.transform;
		}
		
		if (GetShowAds())
		{
			// The intro room and the four boss rooms run without ads. Every other room shows ads
			// and reserves ad space in its layout.
			if ((theRoom.Equals("ROOM_A1_INTRO") || (theRoom.Equals("ROOM_A14_PLANTBOSS"))
				|| (theRoom.Equals("ROOM_A23_SLIMEBOSSFIGHT")) || (theRoom.Equals("ROOM_A26_BOSSROOM_SPIDER"))
				|| (theRoom.Equals("ROOM_A35_JELLYBOSS"))))
			{
				AdvertisementHandler.HideAds();
				thePlayer.currentRoom.SetupAdSpace(false, theInterface);
			}
			else
			{
				AdvertisementHandler.ShowAds();		
				thePlayer.currentRoom.SetupAdSpace(true, theInterface);
			}
		}
	}
	
	public float GetCoreDelta()
	{
		// Scaled by gameSpeed but ignores pause, so the pause menu fade and the connection timer
		// keep running while the game is paused.
		return Time.deltaTime * gameSpeed;
	}
	
	public void DoubleTextSpeed()
	{
		// Sets text speed to five times the base. With baseTextspeed 1, that gives 5.
		textSpeed = baseTextspeed * 5;
	}
	
	public void NormalTextspeed()
	{
		textSpeed = baseTextspeed;
	}
	
	public float GetTextSpeed()
	{
		return textSpeed;
	}

	public float GetDelta()
	{
		// Gameplay time stops completely while paused, because callers get 0.
		if (IsGamePaused())
			return 0;
			
		return Time.deltaTime * gameSpeed;
	}
	
	public void PauseGame(bool pause)
	{
		// pause animations too

		if (thePlayer != null)
		{
			if (pause)
				thePlayer.playerSprite.PauseAnim();
			else
				thePlayer.playerSprite.UnpauseAnim();
		}
	
		paused = pause;
	}
	
	public bool IsGamePaused()
	{
		return paused;
	}
	
	public bool CanMove()
	{
		if (playerFrozen)
			return false;
			
		if (paused)
			return false;
	
		return true;
	}
	
	public void FreezePlayer(bool freeze)
	{
		// Clears dropDown on both freeze and unfreeze. Unfreezing plays the walk animation only
		// while a move button is held.
		thePlayer.dropDown = false;
		
		if (freeze)
			thePlayer.playerSprite.PlayAnim("Left_Idle");
		else if (!freeze && moveDir != 0)
			thePlayer.playerSprite.PlayAnim("Left_Walk");
			
		playerFrozen = freeze;
	}
	
	public void FinishedGame()
	{
		AdvertisementHandler.HideAds();

		Camera.main.rect = new Rect(0, 0, 1, 1);

		if (currentPopup)
			Destroy(currentPopup.gameObject);
	
		popupOnScreen = false;
		// Marks the game as beaten and clears dontSave before writing, so this save is always
		// written to disk.
		SaveFile().BeatenGame();
		dontSave = false;
		SaveFile().SaveData();
		thePlayer.DestroyCurrentRoom();
		Destroy(thePlayer.gameObject);
		PauseGame(false);
		gameControl.OpenMenu();
		theInterface.gameObject.SetActive(false);
		textFactory.ClearText();
		textFactory.gameObject.SetActive(false);
		// Turning the text factory off and on again resets its component state after ClearText.
		textFactory.gameObject.SetActive(true);
	}
	
	public void CloseGame()
	{
		AdvertisementHandler.HideAds();
		
		Camera.main.rect = new Rect(0, 0, 1, 1);
		// Restores the full viewport, a 4:3 aspect and the camera size captured by
		// SplashScreenGone, undoing any ad-space changes.
		Camera.main.aspect = 1.3333f;
		Camera.main.orthographicSize = camera_Size;
	
		if (currentPopup)
			Destroy(currentPopup.gameObject);
	
		popupOnScreen = false;
		// Saves, then reloads from disk, so the in-memory save matches what was written before the
		// menu opens.
		SaveFile().SaveData();
		dontSave = false;
		showPauseMenu = false;
		hidePauseMenu = false;

		SaveFile().LoadSaveData();

		thePlayer.DestroyCurrentRoom();
		PauseGame(false);
		Destroy(thePlayer.gameObject);
		theInterface.gameObject.SetActive(false);
		ClosePauseMenu();
		gameControl.OpenMenu();
		textFactory.ClearText();
		textFactory.TurnOff();

	}
	
	/// <summary>
	/// Creates the managers in dependency order. The save data loads before the menu and interface
	/// that read it, and the death overlay and pause menu are placed 1 and 5 units in front of the
	/// interface on z.
	/// </summary>
	void LoadFirstScene()
	{
		googlePlay.SetActive(true);
		
		InterfaceCamera = Instantiate(InterfaceCameraPrefab) as Camera;
	
		fileIO = Instantiate(fileIOPrefab) as File_IO;
		saveIO = Instantiate(saveIOPrefab) as SaveIO;
		saveIO.LoadSaveData();
		
		if (gameControlPrefab != null)
		{
			gameControl = Instantiate(gameControlPrefab) as Game_Control;
		}
		
		if (theInterfacePrefab != null)
		{
			theInterface = Instantiate(theInterfacePrefab) as TheInterface;
			theInterface.gameObject.SetActive(false);
		
			playerDeath = Instantiate(playerDeathPrefab) as PlayerDeath;
			playerDeath.transform.position = new Vector3(theInterface.transform.position.x, theInterface.transform.position.y, theInterface.transform.position.z - 1);
			
			pauseMenu = Instantiate(pauseMenuPrefab) as GameObject;
			pauseMenu.transform.position = new Vector3(theInterface.transform.position.x, theInterface.transform.position.y, theInterface.transform.position.z - 5);
			pauseMenu.gameObject.SetActive(false);
		}
		
		if (textFactoryPrefab != null)
		{
			textFactory = Instantiate(textFactoryPrefab) as TextFactory;
			textFactory.LoadStoryData();
		}
	}
	
	/// <summary>
	/// Fills the room cache one room number per call, for numbers 1 to 42. Some numbers also load
	/// companion rooms: hidden rooms (6, 20, 27, 32), "-2" variants (8, 19, 22), a 13_5 room, and a
	/// finished version for each boss room (14, 23, 26, 35).
	/// </summary>
	void LoadARoom()
	{
		if (finishedLoadingRooms)
			return;
	
		int count = myRoomCollection.Count;
	
		if (loadingRoomNumber == 1)
		{
			if (!myRoomCollection.ContainsKey("ROOM_A1_INTRO"))
				myRoomCollection.Add("ROOM_A1_INTRO", (Resources.Load("ROOM_A1_INTRO") as GameObject).GetComponent<Room_Info>());
				
			if (!myRoomCollection.ContainsKey("ROOM_A1"))
				myRoomCollection.Add("ROOM_A1", (Resources.Load("ROOM_A1") as GameObject).GetComponent<Room_Info>());
		}
			
		else if ((loadingRoomNumber == 6) || (loadingRoomNumber == 20)
			|| (loadingRoomNumber == 27) || (loadingRoomNumber == 32))
		{
			// For example, number 6 caches ROOM_A6 and ROOM_A6_HIDDENROOM.
			if (!myRoomCollection.ContainsKey("ROOM_A" + loadingRoomNumber))
				myRoomCollection.Add("ROOM_A" + loadingRoomNumber, 
					(Resources.Load("ROOM_A" + loadingRoomNumber) as GameObject).GetComponent<Room_Info>());
	
			if (!myRoomCollection.ContainsKey("ROOM_A" + loadingRoomNumber + "_HIDDENROOM"))
				myRoomCollection.Add("ROOM_A" + loadingRoomNumber + "_HIDDENROOM", 
					(Resources.Load("ROOM_A" + loadingRoomNumber + "_HIDDENROOM") as GameObject).GetComponent<Room_Info>());
		}
			
		else if ((loadingRoomNumber == 8) || (loadingRoomNumber == 19) || (loadingRoomNumber == 22))
		{
			if (!myRoomCollection.ContainsKey("ROOM_A" + loadingRoomNumber))
				myRoomCollection.Add("ROOM_A" + loadingRoomNumber, 
					(Resources.Load("ROOM_A" + loadingRoomNumber) as GameObject).GetComponent<Room_Info>());
	
			if (!myRoomCollection.ContainsKey("ROOM_A" + loadingRoomNumber + "-2"))
				myRoomCollection.Add("ROOM_A" + loadingRoomNumber + "-2", 
					(Resources.Load("ROOM_A" + loadingRoomNumber + "-2") as GameObject).GetComponent<Room_Info>());
		}
		
		else if (loadingRoomNumber == 13)
		{
			if (!myRoomCollection.ContainsKey("ROOM_A13"))
				myRoomCollection.Add("ROOM_A13", (Resources.Load("ROOM_A13") as GameObject).GetComponent<Room_Info>());
	
			if (!myRoomCollection.ContainsKey("ROOM_A13_5"))
				myRoomCollection.Add("ROOM_A13_5", (Resources.Load("ROOM_A13_5") as GameObject).GetComponent<Room_Info>());
		}
		
		else if (loadingRoomNumber == 14)
		{
			if (!myRoomCollection.ContainsKey("ROOM_A14_PLANTBOSS"))
				myRoomCollection.Add("ROOM_A14_PLANTBOSS", (Resources.Load("ROOM_A14_PLANTBOSS") as GameObject).GetComponent<Room_Info>());
	
			if (!myRoomCollection.ContainsKey("ROOM_A14_PLANTBOSS_FINISHED"))
				myRoomCollection.Add("ROOM_A14_PLANTBOSS_FINISHED", (Resources.Load("ROOM_A14_PLANTBOSS_FINISHED") as GameObject).GetComponent<Room_Info>());

		}
		
		else if (loadingRoomNumber == 23)
		{
			if (!myRoomCollection.ContainsKey("ROOM_A23_SLIMEBOSSFIGHT"))
				myRoomCollection.Add("ROOM_A23_SLIMEBOSSFIGHT", (Resources.Load("ROOM_A23_SLIMEBOSSFIGHT") as GameObject).GetComponent<Room_Info>());
	
			if (!myRoomCollection.ContainsKey("ROOM_A23_SLIMEBOSSFIGHT_FINISHED"))
				myRoomCollection.Add("ROOM_A23_SLIMEBOSSFIGHT_FINISHED", (Resources.Load("ROOM_A23_SLIMEBOSSFIGHT_FINISHED") as GameObject).GetComponent<Room_Info>());

		}
		
		else if (loadingRoomNumber == 26)
		{
			if (!myRoomCollection.ContainsKey("ROOM_A26_BOSSROOM_SPIDER"))
				myRoomCollection.Add("ROOM_A26_BOSSROOM_SPIDER", (Resources.Load("ROOM_A26_BOSSROOM_SPIDER") as GameObject).GetComponent<Room_Info>());

			if (!myRoomCollection.ContainsKey("ROOM_A26_BOSSROOM_SPIDER_FINISHED"))
				myRoomCollection.Add("ROOM_A26_BOSSROOM_SPIDER_FINISHED", (Resources.Load("ROOM_A26_BOSSROOM_SPIDER_FINISHED") as GameObject).GetComponent<Room_Info>());

		}
		
		else if (loadingRoomNumber == 35)
		{
			if (!myRoomCollection.ContainsKey("ROOM_A35_JELLYBOSS"))
				myRoomCollection.Add("ROOM_A35_JELLYBOSS", (Resources.Load("ROOM_A35_JELLYBOSS") as GameObject).GetComponent<Room_Info>());

			if (!myRoomCollection.ContainsKey("ROOM_A35_JELLYBOSS_FINISHED"))
				myRoomCollection.Add("ROOM_A35_JELLYBOSS_FINISHED", (Resources.Load("ROOM_A35_JELLYBOSS_FINISHED") as GameObject).GetComponent<Room_Info>());

		}	
		
		else
		{
			if (!myRoomCollection.ContainsKey("ROOM_A" + loadingRoomNumber))
				myRoomCollection.Add("ROOM_A" + loadingRoomNumber, (Resources.Load("ROOM_A" + loadingRoomNumber) as GameObject).GetComponent<Room_Info>());
		}
		
		loadingRoomNumber++;
		
		// Loading stops after number 42 has been handled.
		if (loadingRoomNumber == 43)
			finishedLoadingRooms = true;
			
		// If this number added nothing because everything was already cached, the method recurses
		// straight to the next number, so each call tries to add at least one new room until it
		// finishes.
		if (count == myRoomCollection.Count)
			LoadARoom();
	}	
	
    /// <summary>
    /// Returns the first 80 characters of a response from an HTTP Web Request
    /// </summary>
    /// <param name="resource">The URL to return the response from.</param>
    /// <returns>Response from the HTTP Web Request, or an empty string on failure</returns>
    public string GetHtmlFromUri(string resource)
    {
        string html = string.Empty;
        HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
        try
        {
            using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
            {
                // Only status codes 200 through 298 count as success. Any exception, including a
                // failed request, returns an empty string.
                bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
				if (isSuccess)
                {
                    using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                    {
                        //We're only going to attempt to read the first 80 characters of the page.
                        //If for some random reason it's not in the first 80 characters, we won't be checking for it.
                       
						char[] cs = new char[80];
                       
						// Read may fill fewer than 80 characters. Unfilled slots stay '\0' and are
						// still appended, so a successful result is always 80 characters long.
						sr.Read(cs, 0, cs.Length);
                       
						foreach(char ch in cs)
                        {
                            html += ch;
                        }
                    }
                }
            }
        }
        catch
        {
            return string.Empty;
        }
        return html;
    }
	
	private bool HasConnection()
	{
		string result = GetHtmlFromUri(connectionCheckUri);
		
		if (result == string.Empty)
			return false;
	
		// A reply only counts as a connection when its first 80 characters contain this marker
		// text. A page that answers without it reads as offline.
		if (!result.Contains("schema.org/WebPage"))
			return false;
		
		return true;
	}
	
	private void SetupTheAds()
	{
		hasBeenSetup_Ads = true;
		
		AdManager.SetActive(true);
	}
	
	/// <summary>
	/// Advances the sequence only when the previous step was exactly the expected one. Any other
	/// value resets it to 0.
	/// </summary>
	private void AddToDevCodeIf(int needed)
	{
		if (devCode == needed)
			devCode++;
		else
			devCode = 0;
	}
		
	public void CheckDeveloperCode(AchID theID)
	{
		// Achievements must arrive in the order listed. FinishGame starts the sequence at 1, and
		// each following ID in turn moves it up by one. For example, FinishGame, NoDeaths, then
		// JellyBoss goes 1, 2, then 0.
		switch (theID)
		{
		case AchID.Achievement_FinishGame:
			devCode = 1;
			break;
		case AchID.Achievement_NoDeaths:
			AddToDevCodeIf(1);
			break;
		case AchID.Achievement_PlantBoss:
			AddToDevCodeIf(2);
			break;
		case AchID.Achievement_JellyBoss:
			AddToDevCodeIf(3);
			break;
		case AchID.Achievement_AllRunes:
			AddToDevCodeIf(4);
			break;
		case AchID.Achievement_TimedGame:
			AddToDevCodeIf(5);
			break;
		case AchID.Achievement_SlimeBoss:
			AddToDevCodeIf(6);
			break;
		case AchID.Achievement_SpiderBoss:
			AddToDevCodeIf(7);
			break;
		case AchID.Achievement_100Percent:
			AddToDevCodeIf(8);
			break;
		case AchID.Achievement_ChallengeMode:
			AddToDevCodeIf(9);
			break;
		
		}
		
		// After the tenth step in a row, ads are toggled and the paid flag is set to match. The
		// result is saved through the alpha save.
		if (devCode == 10)
		{
			SetShowAds(!showAds);
			
			if (showAds == false)
			{
				PaidForAds = true;
				achievementDevText = "Dev Code Accepted! Ads Turned Off!";
			}
						
			else
			{
				PaidForAds = false;
				achievementDevText = "Dev Code Accepted! Ads Turned On!";
			}
			
			SaveFileAlpha().SaveData();
		}
	}
	
	void Update()
	{
		// Keeps the screen orientation following the physical device between the two landscape
		// sides.
		if (Input.deviceOrientation == DeviceOrientation.LandscapeRight
			&& Screen.orientation != ScreenOrientation.LandscapeRight)
			Screen.orientation = ScreenOrientation.LandscapeRight;

		if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft
			&& Screen.orientation != ScreenOrientation.LandscapeLeft)
			Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		// Runs on every frame where gameControl is still null in mainScene. LoadFirstScene sets it
		// when gameControlPrefab is assigned, which stops repeat runs.
		if ((gameControl == null) && (Application.loadedLevelName == "mainScene"))
		{
			LoadFirstScene();

			Kongregate.Startup(gameObject.name);
		}
		
		CheckTouch();
		
		// AD SETUP ----------------------------------------------------
		
		if ((!hasCurrentConnection) || (!hasBeenSetup_Ads))
		{
			timeSinceLastAttempt += GetCoreDelta();
			
			if (timeSinceLastAttempt > 10)
			{
				timeSinceLastAttempt = 0;
			
				if (!hasCurrentConnection && !checkingConnection)
				{
					checkingConnection = true;
					// The check blocks on the network, so it runs on a thread-pool thread. Its
					// result is seen by a later Update, and ads are set up on the next 10-second
					// tick after a success.
					ThreadPool.QueueUserWorkItem(state => { hasCurrentConnection = HasConnection(); checkingConnection = false; });
				}
			
				if (hasCurrentConnection)
				{
					SetupTheAds();
				}
			}
		}
		
		// END AD SETUP -------------------------------------------------
		
		if ((waitForText != string.Empty) && (!textFactory.IsPlaying(waitForText)))
		{
			waitForText = string.Empty;
			CreatePopup(popupText);
			popupText = string.Empty;
		}
		
		if (showPauseMenu)
		{
			if (pauseMenu.renderer.sharedMaterial.color.a < 1)
			{
				Color menuColor = pauseMenu.renderer.sharedMaterial.color;
				// The expression reduces to GetCoreDelta, so a full fade takes about one second at
				// gameSpeed 1. Writing sharedMaterial changes the alpha for every renderer using
				// that material.
				menuColor.a += ((255 * GetCoreDelta()) / 255);
				pauseMenu.renderer.sharedMaterial.color = menuColor;
			}
			else
				showPauseMenu = false;
		}
		else if (hidePauseMenu)
		{
			if (pauseMenu.renderer.sharedMaterial.color.a > 0)
			{
				Color menuColor = pauseMenu.renderer.sharedMaterial.color;
				menuColor.a -= ((255 * GetCoreDelta()) / 255);
				pauseMenu.renderer.sharedMaterial.color = menuColor;
			}
			else
			{
				PauseGame(false);
				hidePauseMenu = false;
			}
		}
		
		if ((thePlayer != null) && (!stopCounting) && (!paused))
		{
			// Play time stops growing once it reaches 39699 seconds. The final frame can carry it
			// slightly past that.
			if (SaveFile().timePlayed < 39699)
				SaveFile().timePlayed += Time.deltaTime;
			
			if (saveIO)
			{
				theInterface.interfaceText.UpdateText();
			}
		}
	}
}
