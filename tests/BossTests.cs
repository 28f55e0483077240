using Xunit;

// The four fights, each played from its room's door in to the win, as a player would.
public class BossTests
{
	const string Collect = "tap Popup\ntap SpeedUp 300\nwait 300\nshow";

	[Fact]
	public void ThePlantBossFallsToItsPlantsInOrderThenThreeHitsOnThePod()
	{
		Play play = Play.From(Play.Slot("ROOM_A14_PLANTBOSS", "PLANT_ENTRY", "JUMP1 WAND1"), "hold right 80\nshow\ntap SpeedUp 100\n"
			+ Play.PlantShot(13) + Play.PodShots + Play.PlantShot(27) + Play.PodShots + Play.PlantShot(45) + Play.PodShots + Collect);
		Assert.Contains("PlayerHeart3: <3", play.Screens[0]);
		Assert.Contains("Brick: closed", play.Screens[0]);
		Assert.Contains("GreenPoditeHeart1: <3", play.Screens[0]);
		Assert.Contains("room ROOM_A14_PLANTBOSS_FINISHED, door WON", play.Last);
		Assert.Contains("PlantBossDead:True", play.File("SaveFile0.txt"));
		Assert.Contains("Achievement_PlantBoss", play.File("SaveFile_Alpha.txt"));
	}

	[Fact]
	public void TheSlimeBossLosesAHeartPerTenSlimesAndExplodesUnderThePlayer()
	{
		Play play = Play.From(Play.Slot("ROOM_A23_SLIMEBOSSFIGHT", "SLIME_ENTRY", "JUMP1 WAND1"), "hold right 80\nwait 60\nhold right 1\n"
			+ Play.Repeat("hold x 1\nwait 300\n", 3) + "tap SpeedUp 60\nshow\nhold right 94\nwait 75\nhold z 1\nwait 150\nshow\n" + Collect);
		Assert.Contains("GoodTopText: No slimes left.", play.Screens[0]);
		// Exploded, its sprite is hidden: only the light is left.
		Assert.Contains("LightCircle: light", play.Screens[1]);
		Assert.DoesNotContain("slime boss", play.Screens[1]);
		Assert.Contains("room ROOM_A23_SLIMEBOSSFIGHT_FINISHED, door WON", play.Last);
		Assert.Contains("SlimeBossDead:True", play.File("SaveFile0.txt"));
		Assert.Contains("Achievement_SlimeBoss", play.File("SaveFile_Alpha.txt"));
	}

	[Fact]
	public void TheSpiderBossDiesWhenItsThreeWebsAreShotAway()
	{
		string burst = "hold x 1\nwait 30\nhold x 1\nwait 30\nhold x 1\n";
		Play play = Play.From(Play.Slot("ROOM_A26_BOSSROOM_SPIDER", "SPIDER_ENTRY", "JUMP1 WAND1"),
			"hold right 80\nwait 307\n" + burst + "wait 715\n" + burst + "wait 720\n" + burst + "wait 200\n" + Collect);
		Assert.Contains("room ROOM_A26_BOSSROOM_SPIDER_FINISHED, door WON", play.Last);
		Assert.Contains("SpiderBossDead:True", play.File("SaveFile0.txt"));
		Assert.Contains("Achievement_SpiderBoss", play.File("SaveFile_Alpha.txt"));
	}

	[Fact]
	public void TheJellyBossesFallOneByOneWhileTheirShieldsAreDown()
	{
		string red = "hold x 1\nwait 40\n", blue = "hold z 1\nwait 9\nhold x 1\nwait 125\n";
		string green = "hold z 1\nwait 22\nhold x 1\nwait 110\n", white = "hold z 1\nwait 41\nhold x 1\nwait 95\n";
		string all = red + blue + green + white;
		Play play = Play.From(Play.Slot("ROOM_A35_JELLYBOSS", "JELLY_ENTRY", "JUMP1 WAND1"), "hold right 80\nwait 500\nshow\nhold right 120\n"
			+ all + all + blue + green + white + blue + green + green + "wait 600\n" + Collect);
		Assert.Contains("RedBossHeart1: <3", play.Screens[0]);
		Assert.Equal(2, play.Screens[0].Split(" shielded").Length - 1);
		Assert.Contains("room ROOM_A35_JELLYBOSS_FINISHED, door WON", play.Last);
		Assert.Contains("JellyBossDead:True", play.File("SaveFile0.txt"));
		Assert.Contains("Achievement_JellyBoss", play.File("SaveFile_Alpha.txt"));
	}
}
