// The start (example/): the title menu prefab, a screen per menu state side by side, with its buttons.
using UnityEngine;

public static class MenuScreens
{
	/// <summary>
	/// Shared by all the helpers below. Build assigns it first; each call to Build replaces it.
	/// </summary>
	static Menu menu;

	/// <summary>
	/// Screens are children of the menu, 20 apart on x from 0 to 120, scaled 13.33 by 10.
	/// </summary>
	static GameObject Screen(string name, float x, string title)
	{
		// The screen marks where the camera stands for it, at the camera's depth.
		GameObject screen = Make.Obj(name, menu.gameObject, x, 0, -10);
		screen.transform.localScale = new Vector3(13.33f, 10f, 1f);
		// Each title is a separate object 4 above the screen's centre, at z 0.
		Make.Label(Make.Obj(name + "Title", menu.gameObject, x, 4f), title);
		return screen;
	}

	/// <summary>
	/// Buttons are solid 3 by 0.8 boxes. saveSlot stays -1 for every button that is not a save
	/// slot.
	/// </summary>
	static Menu_Button Button(string name, string label, float x, float y, GAMESTATE state, int slot = -1)
	{
		Menu_Button button = Make.Add<Menu_Button>(name, menu.gameObject, x, y, 3f, 0.8f, false);
		Make.Label(button.gameObject, label);
		button.myMenu = menu;
		button.myState = state;
		button.saveSlot = slot;
		return button;
	}

	/// <summary>
	/// Erase buttons carry their role, one of QUESTION, YES or NO, instead of a target state.
	/// </summary>
	static EraseAllData Erase(string name, string label, float x, float y, EraseAllData.MENU_BUTTONTYPE type)
	{
		EraseAllData button = Make.Add<EraseAllData>(name, menu.gameObject, x, y, 3f, 0.8f, false);
		Make.Label(button.gameObject, label);
		button.myButton = type;
		button.myMenu = menu;
		return button;
	}

	public static Menu Build()
	{
		// The menu root has no parent and stands at the origin.
		menu = Make.Obj("Menu", null, 0, 0).AddComponent<Menu>();

		menu.mainMenu = Screen("MainMenu", 0, "The Young Mage");
		Button("Play", "Play", 0, 2f, GAMESTATE.MENU_PLAY);
		Button("Options", "Options", 0, 1f, GAMESTATE.OPTIONS);
		Button("Achievements", "Achievements", 0, 0f, GAMESTATE.ACHIEVEMENTS);
		Button("Credits", "Credits", 0, -1f, GAMESTATE.CREDITS);
		// The challenge button's object is kept on the menu.
		menu.challengeButton = Button("Challenge", "Challenge", 0, -2f, GAMESTATE.SCROLL_TO_CHALLENGE).gameObject;

		menu.playMenu = Screen("PlayMenu", 20, "Choose a game");
		menu.saveSlotTexts = new TextMesh[3];
		// Three slot buttons at y 2, 0.5 and -1, indexed 0 to 2. Their label starts empty and its
		// TextMesh is stored so the menu can fill in each slot's text.
		for (int i = 0; i < 3; i++)
			menu.saveSlotTexts[i] = Button("Slot" + (i + 1), "", 20, 2f - 1.5f * i, GAMESTATE.MENU_PLAY_CONFIRM, i).GetComponent<TextMesh>();
		Button("PlayBack", "Back", 20, -3.5f, GAMESTATE.MENU_MAIN);

		menu.playConfirmMenu = Screen("PlayConfirmMenu", 40, "Ready?");
		Button("Start", "Start", 40, 0f, GAMESTATE.SCROLL_TO_GAME);
		Button("ConfirmBack", "Back", 40, -2f, GAMESTATE.MENU_PLAY);

		menu.optionsMenu = Screen("OptionsMenu", 60, "Options");
		// The sound toggle's tick and cross are both texts on the same spot at x 61, right of the
		// "Sound" label at 58.
		SoundClick sound = Make.Add<SoundClick>("Sound", menu.gameObject, 60, 1f, 3f, 0.8f, false);
		Make.Label(Make.Obj("SoundLabel", menu.gameObject, 58, 1f), "Sound");
		sound.tick = Make.Text("SoundTick", sound.gameObject, 61, 1f, "tick").gameObject;
		sound.cross = Make.Text("SoundCross", sound.gameObject, 61, 1f, "cross").gameObject;
		// The erase question leads to the confirm screen at x 100, whose Yes and No buttons sit 2
		// either side of its centre.
		Erase("Erase", "Erase all data", 60, -0.5f, EraseAllData.MENU_BUTTONTYPE.QUESTION);
		Button("OptionsBack", "Back", 60, -3.5f, GAMESTATE.MENU_MAIN);

		menu.achievementMenu = Screen("AchievementMenu", 80, "Achievements");
		menu.achievementText = Make.Text("AchievementList", menu.gameObject, 80, 2f);
		Button("AchievementsBack", "Back", 80, -3.5f, GAMESTATE.MENU_MAIN);

		menu.eraseConfirmMenu = Screen("EraseConfirmMenu", 100, "Erase everything?");
		Erase("Yes", "Yes", 98, 0f, EraseAllData.MENU_BUTTONTYPE.YES);
		Erase("No", "No", 102, 0f, EraseAllData.MENU_BUTTONTYPE.NO);

		menu.creditMenu = Screen("CreditMenu", 120, "Credits");
		// The credits text is a child of its screen, so it takes the screen's z of -10.
		Make.Text("CreditsText", menu.creditMenu, 120, 1f, "Made by the young mage's friends");
		Button("CreditsBack", "Back", 120, -3.5f, GAMESTATE.MENU_MAIN);

		return menu;
	}
}
