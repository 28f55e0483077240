using System.Linq;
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

	// Jump shots at the heights of the plant boss's plants and the jelly bosses, and a shot along the ground.
	static string Shots(string order)
	{
		return string.Concat(order.Select(shot => shot == 'R' ? "hold x 1\nwait 40\n"
			: "hold z 1\nwait " + (shot == 'B' ? "9\nhold x 1\nwait 125\n" : shot == 'G' ? "22\nhold x 1\nwait 110\n" : "41\nhold x 1\nwait 95\n")));
	}

	[Fact]
	public void TheFourBossesInARowKeepTheHeartsSaveNothingAndEndAtTheMenu()
	{
		string next = "tap SpeedUp 300\nwait 30\ntap Popup\n";
		string plant = "wait 100\n" + Play.PlantShot(13) + Play.PodShots + Play.PlantShot(27) + Play.PodShots + Play.PlantShot(45) + Play.PodShots + next;
		string slime = "wait 30\nshow\nhold right 1\n" + Play.Repeat("hold x 1\nwait 300\n", 3) + "hold right 110\nwait 129\nhold z 1\nwait 150\n" + next;
		string burst = "hold x 1\nwait 30\nhold x 1\nwait 30\nhold x 1\n";
		string spider = "show\nhold right 1\nwait 377\n" + burst + "wait 1020\n" + burst + "wait 1040\n" + burst + "wait 200\n" + next;
		string jelly = "show\nwait 500\nhold right 100\n" + Shots("RBGWRBGWRBGWBGWBBBB") + "wait 600";
		Play play = Challenge(plant + slime + spider + jelly);
		Assert.Contains("room ROOM_A14_PLANTBOSS, door ChallengeEntrance", play.Screens[0]);
		Assert.Contains("Time: Challenge Mode!", play.Screens[0]);
		Assert.Contains("PlayerHeart3: <3", play.Screens[0]);
		Assert.Contains("room ROOM_A23_SLIMEBOSSFIGHT, door ChallengeStart", play.Screens[1]);
		Assert.Contains("PlayerHeart3: <3", play.Screens[1]);
		Assert.Contains("room ROOM_A26_BOSSROOM_SPIDER, door ChallengeStart", play.Screens[2]);
		Assert.Contains("room ROOM_A35_JELLYBOSS, door ChallengeStart", play.Screens[3]);
		Assert.Contains("MainMenuTitle", play.Last);
		Assert.Contains("Achievement_ChallengeMode", play.File("SaveFile_Alpha.txt"));
		Assert.Contains("CurrentRoom:ROOM_A1_INTRO", play.File("SaveFile0.txt"));
		Assert.Contains("PlantBossDead:False", play.File("SaveFile0.txt"));
	}

	[Fact]
	public void DyingInChallengeModeReturnsToTheMenu()
	{
		Play play = Challenge("hold z 1\nwait 55\nhold z 1\nwait 500");
		Assert.Contains("MainMenuTitle", play.Last);
		Assert.Contains("Challenge: Challenge", play.Last);
	}
}
