/*
 * Drives the main menu from a fresh folder, optionally seeded with an alpha file, which holds
 * challenge unlocking and achievements, and with a save for slot 2. The 480-frame wait lets the
 * splash pass before any tap. The script then taps buttons by name, and the tests read the screens
 * and the files the game rewrites.
 */
using System.IO;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// An alpha file with challenge mode unlocked and one achievement, so erasing has something to
	/// reset.
	/// </summary>
	const string Unlocked = "ChallengeModeUnlocked:True\nStart_AchievementList\nAchievement_PlantBoss\nEnd_AchievementList";

	static Play Menu(string script, string alpha = null, string slot2 = null)
	{
		string folder = Play.NewFolder();
		// Slot files are numbered from zero, so SaveFile1.txt is the menu's Slot2.
		if (alpha != null) File.WriteAllText(Path.Combine(folder, "SaveFile_Alpha.txt"), alpha);
		if (slot2 != null) File.WriteAllText(Path.Combine(folder, "SaveFile1.txt"), slot2);
		return Play.Run("wait 480\n" + script, folder);
	}

	[Fact]
	public void StartShowsTheMainMenuWithoutChallengeWhileLocked()
	{
		Play play = Menu("show");
		Assert.Contains("level mainScene", play.Last);
		Assert.Contains("MainMenuTitle: The Young Mage", play.Last);
		Assert.Contains("Play: Play", play.Last);
		Assert.DoesNotContain("Challenge", play.Last);
	}

	[Fact]
	public void MenuScreensShowTheSlotsAchievementsCreditsAndChallenge()
	{
		// Five `show` commands give screens 0 to 4: main menu, slot list, achievements, credits,
		// and the main menu again.
		Play play = Menu("show\ntap Play\nwait 40\nshow\ntap PlayBack\nwait 40\ntap Achievements\nwait 60\nshow\n"
			+ "tap AchievementsBack\nwait 60\ntap Credits\nwait 80\nshow\ntap CreditsBack\nwait 80\nshow",
			Unlocked, Play.Slot("ROOM_A2", "START_RED", "WAND1", "RUNE_A1", 3, 3725));
		string[] screens = play.Screens;
		Assert.Contains("Challenge: Challenge", screens[0]);
		Assert.Contains("Slot1: New Game", screens[1]);
		// TimePlayed 3725 prints as 01:02:05 (3600 + 120 + 5 seconds); one spell and one rune give
		// 2%.
		Assert.Contains("Slot2: Complete: 2% | Time: 01:02:05 | Deaths: 3", screens[1]);
		Assert.Contains("AchievementList: PlantBoss", screens[2]);
		Assert.Contains("CreditMenuTitle: Credits", screens[3]);
		Assert.Contains("MainMenuTitle", screens[4]);
	}

	[Fact]
	public void SoundButtonSwapsTickAndCrossAndSetsTheVolume()
	{
		Play play = Menu("tap Options\nwait 60\ntap Sound\nwait 2\nshow\ntap Sound\nwait 2\nshow");
		// The first Sound tap mutes (volume 0, cross shown, tick hidden), and the second restores
		// volume 1 and the tick.
		Assert.Contains("volume 0", play.Screens[0]);
		Assert.Contains("SoundCross: cross", play.Screens[0]);
		Assert.DoesNotContain("SoundTick", play.Screens[0]);
		Assert.Contains("volume 1", play.Screens[1]);
		Assert.Contains("SoundTick: tick", play.Screens[1]);
	}

	[Fact]
	public void EraseYesMakesEverySlotNewAndResetsTheAlphaFile()
	{
		Play play = Menu("tap Options\nwait 60\ntap Erase\nwait 60\ntap Yes\nwait 80\nshow\ntap Play\nwait 40",
			Unlocked, Play.Slot("ROOM_A2", "START_RED", "WAND1", "RUNE_A1", 3, 3725));
		Assert.Contains("MainMenuTitle", play.Screens[0]);
		Assert.DoesNotContain("Challenge", play.Screens[0]);
		Assert.Contains("Slot2: New Game", play.Last);
		// Erasing rewrites the existing slot file as a new game in the intro room, and rewrites
		// the alpha file to exactly its locked, empty form.
		Assert.Contains("CurrentRoom:ROOM_A1_INTRO", play.File("SaveFile1.txt"));
		Assert.Equal("ChallengeModeUnlocked:False\nStart_AchievementList\nEnd_AchievementList", play.File("SaveFile_Alpha.txt"));
	}

	[Fact]
	public void EraseNoGoesBackToOptionsKeepingTheData()
	{
		Play play = Menu("tap Options\nwait 60\ntap Erase\nwait 60\ntap No\nwait 60",
			Unlocked, Play.Slot("ROOM_A2", "START_RED"));
		// No goes back to the options screen and leaves both files as they were.
		Assert.Contains("OptionsMenuTitle", play.Last);
		Assert.Contains("CurrentRoom:ROOM_A2", play.File("SaveFile1.txt"));
		Assert.Contains("Achievement_PlantBoss", play.File("SaveFile_Alpha.txt"));
	}
}
