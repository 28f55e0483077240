/*
 * Challenge writes an alpha file with challenge mode unlocked into a fresh folder, starts there
 * with no slot, waits, taps Challenge on the menu and snapshots. The four bosses then follow in
 * the order plant, slime, spider, jelly, each entered by a challenge door.
 */
using Xunit;

public class ChallengeTests
{
	const string Unlocked = "ChallengeModeUnlocked:True\nStart_AchievementList\nEnd_AchievementList";

	static Play Challenge(string script)
	{
		string folder = Play.NewFolder();
		System.IO.File.WriteAllText(System.IO.Path.Combine(folder, "SaveFile_Alpha.txt"), Unlocked);
		return Play.Run("wait 480\ntap Challenge\nwait 60\nshow\n" + script, folder);
	}

	[Fact]
	public void TheFourBossesInARowKeepTheHeartsSaveNothingAndEndAtTheMenu()
	{
		// Between bosses: speed past the win, then tap the popup to go on to the next room.
		string next = "tap SpeedUp 300\nwait 30\ntap Popup\n";
		string plant = "hold left 20\nwait 80\n" + Play.PlantFight + next;
		string slime = "wait 30\nshow\n" + Play.Script("challenge_slime") + next;
		string spider = "show\n" + Play.Script("challenge_spider") + next;
		string jelly = "show\n" + Play.Script("challenge_jelly") + "wait 600";
		Play play = Challenge(plant + slime + spider + jelly);
		Assert.Contains("room ROOM_A14_PLANTBOSS, door ChallengeEntrance", play.Screens[0]);
		Assert.Contains("Time: Challenge Mode!", play.Screens[0]);
		// Hearts are full when the plant fight starts and again when the slime fight starts.
		Assert.Contains("PlayerHeart3: <3", play.Screens[0]);
		Assert.Contains("room ROOM_A23_SLIMEBOSSFIGHT, door ChallengeStart", play.Screens[1]);
		Assert.Contains("PlayerHeart3: <3", play.Screens[1]);
		Assert.Contains("room ROOM_A26_BOSSROOM_SPIDER, door ChallengeStart", play.Screens[2]);
		Assert.Contains("room ROOM_A35_JELLYBOSS, door ChallengeStart", play.Screens[3]);
		Assert.Contains("MainMenuTitle", play.Last);
		Assert.Contains("Achievement_ChallengeMode", play.File("SaveFile_Alpha.txt"));
		// Only the achievement is saved: the slot keeps its fresh state, starting room
		// ROOM_A1_INTRO with the plant boss alive.
		Assert.Contains("CurrentRoom:ROOM_A1_INTRO", play.File("SaveFile0.txt"));
		Assert.Contains("PlantBossDead:False", play.File("SaveFile0.txt"));
	}

	[Fact]
	public void DyingInChallengeModeReturnsToTheMenu()
	{
		// Two jumps, then a long wait; once the player dies the game ends on the main menu.
		Play play = Challenge("hold z 1\nwait 55\nhold z 1\nwait 500");
		Assert.Contains("MainMenuTitle", play.Last);
		Assert.Contains("Challenge: Challenge", play.Last);
	}
}
