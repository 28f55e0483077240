// The start (example/): the splash scene, mainScene and GAME_DATA's prefabs, built in code as Unity would
// load them from the project's scenes and prefabs.
using System;
using System.IO;
using UnityEngine;

public static class Scenes
{
	// The interface camera looks at its own part of the world, away from the rooms and the menu.
	public const float InterfaceX = 1000.5f;

	/// <summary>
	/// The name "mainScene" registered here is the one the splash loads afterwards.
	/// </summary>
	public static void Register()
	{
		Host.RegisterLevel("splash", BuildSplash);
		Host.RegisterLevel("mainScene", BuildMainScene);
		Rooms.Register();
	}

	static void MainCamera(bool splash)
	{
		// The main camera stands at z -10. Only the splash camera gets the audio listener and GUI
		// layer.
		GameObject cam = Make.Obj("Main Camera", null, 0, 0, -10);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		if (splash)
		{
			cam.AddComponent<AudioListener>();
			cam.AddComponent<GUILayer>();
		}
	}

	static void BuildSplash()
	{
		MainCamera(true);

		// GAME_DATA holds the game data and the prefab links filled in below.
		GameObject data = Make.Obj("GAME_DATA", null, 0, 0);
		Game_Data gameData = data.AddComponent<Game_Data>();
		data.AddComponent<Kongregate>();
		data.AddComponent<GarbageCollection>();
		// Both objects are placeholders, switched off as soon as they are made.
		gameData.AdManager = Make.Inactive(Make.Obj("AdManager", data, 0, 0));
		gameData.googlePlay = Make.Inactive(Make.Obj("googlePlay", data, 0, 0));
		// The connection check asks this machine: nothing answers there (offline) unless CONNECTION_CHECK_URI
		// names a page here that does.
		gameData.connectionCheckUri = Environment.GetEnvironmentVariable("CONNECTION_CHECK_URI") ?? "http://127.0.0.1:9/";
		// Prefabs are built inside the scope Host.Assets() returns, which is disposed when Prefabs
		// returns or throws.
		using (Host.Assets()) Prefabs(gameData);

		// The splash shows a blank 256 by 128 logo and fades out before loading the main scene.
		SplashScreen splash = Make.Obj("Splash", null, 0, 0).AddComponent<SplashScreen>();
		splash.splashLogo = new Texture2D(256, 128);
		splash.levelToLoad = "mainScene";
		splash.splashType = SplashScreen.SplashType.FadeOutThenLoadNextLevel;
	}

	static void BuildMainScene()
	{
		MainCamera(false);
	}

	static void Prefabs(Game_Data gameData)
	{
		// The interface camera is built first because the text factory prefab needs it.
		Camera interfaceCamera = Make.Obj("InterfaceCamera", null, InterfaceX, 0, -10).AddComponent<Camera>();
		gameData.InterfaceCameraPrefab = interfaceCamera;

		gameData.fileIOPrefab = Make.Obj("File_IO", null, 0, 0).AddComponent<File_IO>();
		// The story is read from Story.txt beside the program. File.ReadAllText throws if the file
		// is missing, which stops the splash build.
		gameData.fileIOPrefab.storyFile = new TextAsset { text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Story.txt")) };
		gameData.saveIOPrefab = Make.Obj("SaveIO", null, 0, 0).AddComponent<SaveIO>();

		gameData.thePlayerPrefab = Player();
		gameData.theInterfacePrefab = Interface();
		gameData.textFactoryPrefab = TextFactoryPrefab(interfaceCamera);
		gameData.playerDeathPrefab = PlayerDeathPrefab();
		gameData.pauseMenuPrefab = PauseMenu();
		gameData.popupPrefab = Popup();

		// Game_Control is built last and holds the menu prefab.
		Game_Control control = Make.Obj("Game_Control", null, 0, 0).AddComponent<Game_Control>();
		control.theMenuPrefab = MenuScreens.Build();
		gameData.gameControlPrefab = control;
	}

	static Controls Player()
	{
		// The player is a dynamic body with gravity and a 0.8 by 0.9 solid box, on the player
		// layer.
		GameObject player = Make.Obj("Player", null, 0, 0);
		player.tag = "Player";
		player.layer = Make.PlayerLayer;
		Make.Body(player, false);
		Make.Box(player, 0.8f, 0.9f);
		Controls controls = player.AddComponent<Controls>();
		controls.playerSprite = Make.SpriteChild("PlayerSprite", player,
			("Left_Idle", 1f, true, ""), ("Left_Walk", 0.5f, true, ""), ("Left_Jump", 0.5f, false, ""),
			("Stone", 0.5f, false, ""), ("Good_To_Evil", 1f, false, ""));
		controls.ElectricBlast = Make.SpriteChild("ElectricBlast", player, ("Shock", 0.5f, false, ""));
		// The shock animation, the blast's only one, is marked to switch its object off when it
		// ends.
		controls.ElectricBlast.animations[0].deactivateAtEnd = true;
		controls.myHearts = Hearts(player, 0.8f);
		controls.spawnParticles = Make.Particles("SpawnParticles", player, 0.5f, false, true);

		// The fireball is its own root, not a child of the player: a 0.4 trigger box with a
		// kinematic body.
		GameObject fireball = Make.Obj("Fireball", null, 0, 0);
		fireball.tag = "Fireball";
		Make.Box(fireball, 0.4f, 0.4f, true);
		Make.Body(fireball, true);
		Fireball_Script script = fireball.AddComponent<Fireball_Script>();
		script.mySprite = Make.SpriteChild("FireballSprite", fireball,
			("Shoot_Level1", 0.3f, true, ""), ("Shoot_Level2", 0.3f, true, ""), ("Shoot_Level3", 0.3f, true, ""), ("Shoot_Level4", 0.3f, true, ""));
		Make.Label(script.mySprite.gameObject, "fireball");
		script.deathParticles = Make.Particles("FireballDeath", fireball, 0.3f, false, false);
		controls.Fireball_Prefab = fireball;
		return controls;
	}

	// Hearts show as a text each, so that the printed screen counts them.
	public static Life_Point_Collection Hearts(GameObject owner, float above, int count = 3)
	{
		Vector3 at = owner.transform.position;
		Life_Point_Collection hearts = Make.Obj("Hearts", owner, at.x, at.y + above, at.z).AddComponent<Life_Point_Collection>();
		hearts.hearts = new GameObject[count];
		for (int i = 0; i < count; i++)
			hearts.hearts[i] = Make.Text(owner.name + "Heart" + (i + 1), hearts.gameObject, at.x - 0.5f + 0.5f * i, at.y + above, "<3").gameObject;
		return hearts;
	}

	/// <summary>
	/// Controls are solid square boxes, 1.5 wide by default.
	/// </summary>
	static Interface_Controls Control(string name, GameObject parent, float x, float y, Interface_Controls.CONTROLTYPE type, float size = 1.5f)
	{
		Interface_Controls control = Make.Add<Interface_Controls>(name, parent, x, y, size, size, false);
		control.myControl = type;
		return control;
	}

	static Interface_Controls Key(string name, GameObject parent, float x, float y, Interface_Controls.CONTROLTYPE type)
	{
		Interface_Controls control = Control(name, parent, x, y, type);
		// Each key gets a switched-off "lit" text on its own position.
		control.keyLight = Make.Inactive(Make.Text(name + "Light", control.gameObject, x, y, "lit").gameObject);
		return control;
	}

	static TheInterface Interface()
	{
		float x = InterfaceX;
		// The interface root stands at z -1, and its controls take that depth.
		GameObject root = Make.Obj("Interface", null, x, 0, -1);
		TheInterface ui = root.AddComponent<TheInterface>();
		ui.pauseButton = Control("PauseButton", root, x + 6f, 4f, Interface_Controls.CONTROLTYPE.PAUSE, 1f).gameObject;
		Make.Label(ui.pauseButton, "II");
		ui.speedUp = Control("SpeedUp", root, x, 0.5f, Interface_Controls.CONTROLTYPE.SPEEDUP, 6f).gameObject;
		// The 6-wide speed-up area is pushed back to z 0, behind the smaller controls at -1.
		ui.speedUp.transform.position += new Vector3(0, 0, 1);
		ui.flash = Make.Obj("Flash", root, x, 0, -1);
		Make.Art(ui.flash, 0);

		InterfaceText hud = Make.Obj("InterfaceText", root, x, 0, -1).AddComponent<InterfaceText>();
		hud.percent = Make.Text("Percent", hud.gameObject, x - 6f, 4.5f);
		hud.runes = Make.Text("Runes", hud.gameObject, x - 6f, 4f);
		hud.time = Make.Text("Time", hud.gameObject, x - 6f, 3.5f);
		hud.spells = Make.Text("Spells", hud.gameObject, x - 6f, 3f);
		hud.deaths = Make.Text("Deaths", hud.gameObject, x - 6f, 2.5f);
		ui.interfaceText = hud;

		ui.leftArrow = Key("LeftArrow", root, x - 6f, -4f, Interface_Controls.CONTROLTYPE.LEFT);
		ui.rightArrow = Key("RightArrow", root, x - 4f, -4f, Interface_Controls.CONTROLTYPE.RIGHT);
		ui.shrinkButton = Key("ShrinkButton", root, x + 2f, -4f, Interface_Controls.CONTROLTYPE.SHRINK);
		ui.shootButton = Key("ShootButton", root, x + 4f, -4f, Interface_Controls.CONTROLTYPE.SHOOT);
		ui.jumpButton = Key("JumpButton", root, x + 6f, -4f, Interface_Controls.CONTROLTYPE.JUMP);

		InfoBook book = Control("InfoBook", root, x + 4f, 4f, Interface_Controls.CONTROLTYPE.BOOK, 1f).gameObject.AddComponent<InfoBook>();
		Make.Label(book.gameObject, "info book");
		Make.Art(book.gameObject);
		book.centerPos = Make.Obj("BookCenter", root, x, 0, -1);
		book.theFlash = Make.Obj("BookFlash", root, x, 0, -1);
		Make.Art(book.theFlash, 0);
		book.myBigBook = Make.Obj("BigBook", root, x, 0, -1);
		Make.Art(book.myBigBook, 0);
		// Four chapter controls numbered 0 to 3 at y 2 down to -1, each moved to z -2, in front of
		// the big book at -1.
		for (int i = 0; i < 4; i++)
		{
			Interface_Controls chapter = Control("Chapter" + (i + 1), book.myBigBook, x - 5f, 2f - i, Interface_Controls.CONTROLTYPE.CHAPTER, 0.8f);
			chapter.chapter = i;
			chapter.transform.position += new Vector3(0, 0, -1);
		}
		Control("CloseBook", book.myBigBook, x + 5f, 3.5f, Interface_Controls.CONTROLTYPE.CLOSEBOOK, 0.8f).transform.position += new Vector3(0, 0, -1);
		book.titleText = Make.Text("BookTitle", book.myBigBook, x - 3f, 3.5f);
		book.tableOfContents = Make.Text("BookContents", book.myBigBook, x - 5f, 2.5f);
		book.infoText = Make.Text("BookText", book.myBigBook, x, 2.5f);
		book.closeText = Make.Text("BookClose", book.myBigBook, x + 5f, 3.5f);
		ui.infoBook = book;
		return ui;
	}

	static TextFactory TextFactoryPrefab(Camera interfaceCamera)
	{
		float x = InterfaceX;
		// The text factory stands at z -2 on the interface x.
		TextFactory factory = Make.Obj("TextFactory", null, x, 0, -2).AddComponent<TextFactory>();
		factory.InterfaceCamera = interfaceCamera;
		factory.goodWizardFace = Face("Good", factory.gameObject, x - 3f);
		factory.badWizardFace = Face("Bad", factory.gameObject, x + 3f);
		factory.flashText = Make.Text("FlashText", factory.gameObject, x, -1f);
		return factory;
	}

	/// <summary>
	/// Each face holds a top and bottom picture and a top and bottom text place at y 2.5 and 1; the
	/// good face is 3 left of centre and the bad face 3 right.
	/// </summary>
	static TextFactory.ProfilePic Face(string who, GameObject parent, float x)
	{
		return new TextFactory.ProfilePic
		{
			topPic = Make.Obj(who + "TopPic", parent, x, 2.5f, -2),
			bottomPic = Make.Obj(who + "BottomPic", parent, x, 1f, -2),
			topTextPlacement = Make.Text(who + "TopText", parent, x, 2.5f),
			bottomTextPlacement = Make.Text(who + "BottomText", parent, x, 1f),
		};
	}

	static PlayerDeath PlayerDeathPrefab()
	{
		// The dying player stands at z -3, one unit in front of the black mesh at -2.
		PlayerDeath death = Make.Obj("PlayerDeath", null, InterfaceX, 0, -2).AddComponent<PlayerDeath>();
		death.blackMesh = Make.Obj("BlackMesh", death.gameObject, InterfaceX, 0, -2);
		Make.Art(death.blackMesh, 0);
		death.myPlayer = Make.Obj("DyingPlayer", death.gameObject, InterfaceX, 0, -3);
		death.explosionParticles = Make.Particles("DeathExplosion", death.gameObject, 1f, false, false);
		return death;
	}

	static GameObject PauseMenu()
	{
		// The pause menu stands at z -5 with an invisible backing; Resume and Quit sit 2 either
		// side of centre.
		GameObject menu = Make.Obj("PauseMenu", null, InterfaceX, 0, -5);
		Make.Art(menu, 0);
		Make.Label(Make.Obj("PauseTitle", menu, InterfaceX, 2f, -5), "Paused");
		Make.Label(Control("Resume", menu, InterfaceX - 2f, 0, Interface_Controls.CONTROLTYPE.RESUME).gameObject, "Resume");
		Make.Label(Control("Quit", menu, InterfaceX + 2f, 0, Interface_Controls.CONTROLTYPE.QUIT).gameObject, "Quit");
		return menu;
	}

	static Pickup_Popup Popup()
	{
		// The popup has no parent and stands at the origin, a solid 8 by 3 box with its text
		// child.
		Pickup_Popup popup = Make.Add<Pickup_Popup>("Popup", null, 0, 0, 8f, 3f, false);
		popup.myText = Make.Text("PopupText", popup.gameObject, 0, 0);
		return popup;
	}
}
