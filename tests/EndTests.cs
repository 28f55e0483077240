/*
 * Plays the last rooms from save slots: the rune room, entered with a given list of runes, and
 * ROOM_A36, whose final trigger, hit by a fireball, plays the ending and then returns to the menu.
 * Checks the top text, the popup, the ending's stats and both save files.
 */
using System.Linq;
using Xunit;

public class EndTests
{
	const string TwentyRunes = "R1 R2 R3 R4 R5 R6 R7 R8 R9 R10 R11 R12 R13 R14 R15 R16 R17 R18 R19 R20";
	/// <summary>
	/// Walk in and wait, snapshot, dismiss the popup, speed up, snapshot again.
	/// </summary>
	const string RuneRoom = "hold right 100\nwait 400\nshow\ntap Popup\ntap SpeedUp 200\nwait 60\nshow";

	[Fact]
	public void TheRuneRoomAsksForMoreRunesUnderTwenty()
	{
		Play play = Play.From(Play.Slot("ROOM_A42", "RUNE_ENTRY", "", "R1 R2 R3"), RuneRoom + "\nwait 600");
		Assert.Contains("GoodTopText: The room is quiet.", play.Screens[1]);
		// Left alone after the text, the player stays where it left him: no backup respawn.
		Assert.Contains("player (4200.0, -3.5, 1.0)", play.Screens[1]);
		Assert.Contains("player (4200.0, -3.5, 1.0)", play.Last);
		// With fewer than twenty runes, no alpha file is written at all.
		Assert.False(System.IO.File.Exists(System.IO.Path.Combine(play.Folder, "SaveFile_Alpha.txt")));
	}

	[Fact]
	public void AllTwentyRunesUnlockChallengeMode()
	{
		Play play = Play.From(Play.Slot("ROOM_A42", "RUNE_ENTRY", "", TwentyRunes), RuneRoom);
		Assert.Contains("PopupText: All Runes Found! | Challenge | Mode Unlocked! | Access it in | the Main Menu!", play.Screens[0]);
		Assert.Contains("GoodTopText: The runes gather.", play.Last);
		Assert.StartsWith("ChallengeModeUnlocked:True", play.File("SaveFile_Alpha.txt"));
		Assert.Contains("UnlockedChallengeMode_ThisGame:True", play.File("SaveFile0.txt"));
	}

	const string Ending = "hold right 1\nhold x 1\nwait 60\ntap SpeedUp 200\nshow\ntap SpeedUp 200\ntap SpeedUp 200\ntap SpeedUp 200\ntap SpeedUp 200\nwait 400\nshow\ntap MenuButton\nwait 90";

	[Fact]
	public void AFireballOnTheFinalTriggerPlaysTheEndingAndTheMenuButtonFinishesTheGame()
	{
		// The slot's death count of 2 comes back as Deaths: 2, and the four boss names are what
		// the final trigger needs; without them, the last case's fireball does nothing.
		Play play = Play.From(Play.Slot("ROOM_A36", "FINAL_ENTRY", "WAND1", "", 2, 2000, "Plant Slime Spider Jelly"), Ending);
		Assert.Contains("GoodTopText: Here it ends.", play.Screens[0]);
		Assert.Contains("animation Stone", play.Screens[0]);
		Assert.Contains("TheEndText: The End", play.Screens[1]);
		Assert.Contains("animation Stone", play.Screens[1]);
		Assert.Contains("TimeText: Time: 00:33:22", play.Screens[1]);
		Assert.Contains("DeathsText: Deaths: 2", play.Screens[1]);
		Assert.Contains("PercentText: 51% Completed!", play.Screens[1]);
		Assert.Contains("MainMenuTitle", play.Last);
		Assert.Contains("FinishedGame:True", play.File("SaveFile0.txt"));
		// The exact file: with no runes challenge mode stays locked, and only the finish
		// achievement is listed.
		Assert.Equal("ChallengeModeUnlocked:False\nStart_AchievementList\nAchievement_FinishGame\nEnd_AchievementList", play.File("SaveFile_Alpha.txt"));
	}

	[Fact]
	public void AFlawlessQuickCompleteEndingEarnsEveryEndingAchievement()
	{
		string rooms = string.Join(" ", Enumerable.Range(1, 50).Select(i => "ROOM_A" + i));
		string spells = "JUMP1 JUMP2 WAND1 WAND2 WAND3 WAND4 WATER INFO XRAY SHRINK DASH INVINCIBLE";
		// Fifty rooms, every spell, all twenty runes and no deaths give 100%, and the achievements
		// are listed in this order.
		Play play = Play.From(Play.Slot("ROOM_A36", "FINAL_ENTRY", spells, TwentyRunes, 0, 600, "Plant Slime Spider Jelly", rooms), Ending);
		Assert.Contains("PercentText: 100% Completed!", play.Screens[1]);
		string alpha = play.File("SaveFile_Alpha.txt");
		Assert.Contains("Achievement_FinishGame\nAchievement_NoDeaths\nAchievement_TimedGame\nAchievement_100Percent", alpha);
	}

	[Fact]
	public void TheFinalTriggerWaitsForTheJellyBoss()
	{
		// With no bosses in the slot the fireball sets nothing off: there is no ending text and
		// the player stands idle.
		Play play = Play.From(Play.Slot("ROOM_A36", "FINAL_ENTRY", "WAND1"), "hold right 1\nhold x 1\nwait 120\nshow");
		Assert.DoesNotContain("Here it ends", play.Last);
		Assert.Contains("animation Left_Idle", play.Last);
	}
}
