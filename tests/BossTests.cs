/*
 * Starts a save slot at each boss room's entry with the given spells, drives the player by a
 * script of key holds, taps and waits, then checks the snapshot each show takes and the save files
 * in the run's folder. Fight adds a snapshot at the fight's end; Collect then dismisses the popup,
 * speeds up, waits and snapshots where the player ends. A win is checked three ways: the player
 * stands in the room's _FINISHED copy at door WON, the slot file marks the boss dead, and the
 * alpha file lists the boss's achievement.
 */
using Xunit;

// The four fights, each played from its room's door in to the win, as a player would.
public class BossTests
{
	const string Collect = "tap Popup\ntap SpeedUp 300\nwait 300\nshow";

	static string Alpha(Play play)
	{
		// If no alpha file was written, an empty string is checked in its place, so the
		// DoesNotContain checks still run.
		return System.IO.File.Exists(System.IO.Path.Combine(play.Folder, "SaveFile_Alpha.txt")) ? play.File("SaveFile_Alpha.txt") : "";
	}

	static Play Fight(string room, string door, string spells, string script)
	{
		return Play.From(Play.Slot(room, door, spells), script + "show\n" + Collect);
	}

	[Fact]
	public void ThePlantBossFallsToItsPlantsInOrderThenThreeHitsOnThePod()
	{
		// Screens[0] is the show before the fight: full hearts, the Brick closed behind the
		// player, and the pod's first heart.
		Play play = Fight("ROOM_A14_PLANTBOSS", "PLANT_ENTRY", "JUMP1 WAND1", Play.OverTheWall + "tap SpeedUp 100\nhold left 20\nshow\n" + Play.PlantFight);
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
		Play play = Fight("ROOM_A23_SLIMEBOSSFIGHT", "SLIME_ENTRY", "JUMP1 WAND4", Play.Script("slime"));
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
		Play play = Fight("ROOM_A26_BOSSROOM_SPIDER", "SPIDER_ENTRY", "JUMP1 WAND1", Play.Script("spider"));
		Assert.Contains("room ROOM_A26_BOSSROOM_SPIDER_FINISHED, door WON", play.Last);
		Assert.Contains("SpiderBossDead:True", play.File("SaveFile0.txt"));
		Assert.Contains("Achievement_SpiderBoss", play.File("SaveFile_Alpha.txt"));
	}

	[Fact]
	public void TheJellyBossesFallOneByOneWhileTheirShieldsAreDown()
	{
		Play play = Fight("ROOM_A35_JELLYBOSS", "JELLY_ENTRY", "JUMP1 WAND1", Play.Script("jelly"));
		Assert.Contains("RedBossHeart3: <3", play.Screens[0]);
		// Splitting on " shielded" yields one more part than there are matches, so this demands
		// exactly two shielded bosses at the start.
		Assert.Equal(2, play.Screens[0].Split(" shielded").Length - 1);
		Assert.Contains("room ROOM_A35_JELLYBOSS_FINISHED, door WON", play.Last);
		Assert.Contains("JellyBossDead:True", play.File("SaveFile0.txt"));
		Assert.Contains("Achievement_JellyBoss", play.File("SaveFile_Alpha.txt"));
	}

	// Each boss's attack costs the player hearts; the last one lost respawns him at the room's door, which
	// (a boss room's way in) takes him nowhere.
	[Fact]
	public void EachBossesAttackCostsHeartsAndTheLastRespawnsAtTheDoorItDoesNotOpen()
	{
		// After two hits PlayerHeart3 is gone. Once the last heart is lost, one death is saved and
		// the player is back at x 1391.8, still in the plant boss room at PLANT_ENTRY.
		Play plant = Play.From(Play.Slot("ROOM_A14_PLANTBOSS", "PLANT_ENTRY", "JUMP1"), Play.OverTheWall + "tap SpeedUp 100\nwait 200\nshow\nwait 600\nshow\nhold left 60\nshow");
		Assert.Contains("PlayerHeart2: <3", plant.Screens[0]);
		Assert.DoesNotContain("PlayerHeart3", plant.Screens[0]);
		Assert.Contains("player (1391.8,", plant.Screens[1]);
		Assert.DoesNotContain("PlayerHeart1", plant.Screens[1]);
		Assert.Contains("Deaths:1", plant.File("SaveFile0.txt"));
		Assert.Contains("room ROOM_A14_PLANTBOSS, door PLANT_ENTRY", plant.Last);

		Play slime = Play.From(Play.Slot("ROOM_A23_SLIMEBOSSFIGHT", "SLIME_ENTRY", "JUMP1 WAND4"), "hold right 48\nwait 62\nhold right 43\nhold x 1\nwait 27\ntap SpeedUp 60\nhold left 60\nwait 800");
		Assert.Contains("Deaths:1", slime.File("SaveFile0.txt"));
		Assert.Contains("room ROOM_A23_SLIMEBOSSFIGHT, door SLIME_ENTRY", slime.Last);

		// For the spider and the jellies only the hearts are checked: the spider leaves only
		// PlayerHeart1, and the jellies take at least PlayerHeart3.
		Play spider = Play.From(Play.Slot("ROOM_A26_BOSSROOM_SPIDER", "SPIDER_ENTRY", "JUMP1 WAND1"), "hold right 80\ntap SpeedUp 60\nwait 300\nshow");
		Assert.Contains("PlayerHeart1: <3", spider.Last);
		Assert.DoesNotContain("PlayerHeart2", spider.Last);

		Play jelly = Play.From(Play.Slot("ROOM_A35_JELLYBOSS", "JELLY_ENTRY", "JUMP1 WAND1"), "hold right 80\nwait 400\ntap SpeedUp 60\nwait 450\nshow");
		Assert.Contains("PlayerHeart1: <3", jelly.Last);
		Assert.DoesNotContain("PlayerHeart3", jelly.Last);
	}

	// The achievements' own rules: a slime that gets back into the boss heals it, and jelly bosses whose
	// hearts drift more than one apart: both fights are won, without the achievement.
	[Fact]
	public void AHealedSlimeBossAndJellyHeartsApartGiveNoAchievement()
	{
		Play slime = Fight("ROOM_A23_SLIMEBOSSFIGHT", "SLIME_ENTRY", "JUMP1 WAND4", Play.Script("slime_heal"));
		Assert.Contains("SlimeBossDead:True", slime.File("SaveFile0.txt"));
		Assert.DoesNotContain("Achievement_SlimeBoss", Alpha(slime));
		Play jelly = Fight("ROOM_A35_JELLYBOSS", "JELLY_ENTRY", "JUMP1 WAND1", Play.Script("jelly_apart"));
		Assert.Contains("JellyBossDead:True", jelly.File("SaveFile0.txt"));
		Assert.DoesNotContain("Achievement_JellyBoss", Alpha(jelly));
	}
}
