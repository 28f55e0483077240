/*
 * Checks room hazards by starting a slot at a chosen room and door with Play.From, driving the
 * player with a frame script, then reading either the printed screens or the SaveFile0.txt the
 * game writes. Positions, sprites and velocities come from the `show` screens, while deaths and
 * kill counts come from the save. Each test runs in its own process and folder, so nothing carries
 * over between tests.
 */
using Xunit;

public class HazardTests
{
	/// <summary>
	/// Play.From always seeds slot 1, whose file is SaveFile0.txt, so this reads back what the game
	/// saved for that slot.
	/// </summary>
	static string Save(Play play) { return play.File("SaveFile0.txt"); }

	[Fact]
	public void AGreenSlimeKnocksThePlayerBackWithoutADeath()
	{
		Play play = Play.From(Play.Slot("ROOM_A2", "START_SLIMES"), "hold right 90\nshow\nwait 200");
		// Right was held, yet the velocity points left (negative x); that is the knockback.
		Assert.Contains("velocity (-5.8, 0.0, 0.0)", play.Screens[0]);
		Assert.Contains("Deaths:0", Save(play));
	}

	[Fact]
	public void FallingSlimesSpidersAndSpikesKill()
	{
		// Play.Slot starts every run at 0 deaths, so Deaths:1 means exactly one death from the
		// hazard in that room.
		Assert.Contains("Deaths:1", Save(Play.From(Play.Slot("ROOM_A2", "START_FALLING"), "hold right 40\nwait 100")));
		Assert.Contains("Deaths:1", Save(Play.From(Play.Slot("ROOM_A3", "START_FALLING"), "hold right 60\nwait 120")));
		Assert.Contains("Deaths:1", Save(Play.From(Play.Slot("ROOM_A3", "START_SPIKES"), "hold right 60\nwait 20")));
		// The blue slime, dropped by the player walking under it, stops at the floor's marker (and splats there, as a falling blue slime does).
		Play blue = Play.From(Play.Slot("ROOM_A2", "START_FALLING"), Play.Repeat("hold right 10\n", 12) + "show\nwait 120\nshow");
		Assert.Contains("SlimeSprite: BlueSlime", blue.Screens[0]);
		Assert.DoesNotContain("BlueSlime", blue.Last);
		Assert.Contains("Deaths:0", Save(blue));
	}

	[Fact]
	public void FireballsKillSlimesAndJelliesOfTheirLevelAndCountThem()
	{
		// With WAND1, a single shot at the green slime raises both the green-enemy total and the
		// slime total from 0 to 1.
		string slimes = Save(Play.From(Play.Slot("ROOM_A2", "START_SLIMES", "WAND1"), "hold right 1\nhold x 1\nwait 90"));
		Assert.Contains("TotalGreenEnemiesKilled:1", slimes);
		Assert.Contains("TotalSlimesKilled:1", slimes);
		// WAND2 against the jellies, with two shots 60 frames apart, must bring the red-enemy and
		// jelly totals to 1.
		string jellies = Save(Play.From(Play.Slot("ROOM_A3", "START_JELLIES", "WAND2"), "hold right 1\nhold x 1\nwait 60\nhold x 1\nwait 60"));
		Assert.Contains("TotalRedEnemiesKilled:1", jellies);
		Assert.Contains("TotalJellysKilled:1", jellies);
		// Left alone for a minute, the caged jellies still bounce in their cages, in the room.
		Play caged = Play.From(Play.Slot("ROOM_A3", "START_JELLIES"), "wait 3600\nshow");
		Assert.Contains("JellySprite: GreenJelly", caged.Last);
		Assert.Contains("JellySprite: RedJelly", caged.Last);
		Assert.DoesNotContain("jelly:", caged.Output);
	}

	[Fact]
	public void ABarrierBreaksOnlyUnderAFireballOfItsLevel()
	{
		string shoot = "hold right 1\nhold x 1\nwait 60\nshow";
		// The same shot leaves the barrier standing with WAND1 and removes it with WAND2.
		Assert.Contains("Barrier: barrier", Play.From(Play.Slot("ROOM_A4", "START_BARRIER", "WAND1"), shoot).Last);
		Assert.DoesNotContain("Barrier: barrier", Play.From(Play.Slot("ROOM_A4", "START_BARRIER", "WAND2"), shoot).Last);
	}

	[Fact]
	public void WaterLetsOnlyASwimmerThroughItsBarrier()
	{
		string swim = "hold right 200\nshow";
		// Without WATER the player stops at x 494.1 and the gift beyond the water barrier is not
		// drawn, while adding WATER lets the same walk reach x 498 and the gift.
		Play sinker = Play.From(Play.Slot("ROOM_A4", "START_WATER", "JUMP1"), swim);
		Assert.Contains("player (494.1,", sinker.Last);
		Assert.DoesNotContain("WaterGift", sinker.Last);
		Play swimmer = Play.From(Play.Slot("ROOM_A4", "START_WATER", "JUMP1 WATER"), swim);
		Assert.Contains("player (498.", swimmer.Last);
		Assert.Contains("WaterGift: a gift for swimmers", swimmer.Last);
	}

	[Fact]
	public void AMovingPlatformCarriesThePlayer()
	{
		Play play = Play.From(Play.Slot("ROOM_A4", "START_PLATFORM"), "wait 120\nshow");
		// No input at all, so the platform's movement alone puts the player at this position after
		// 120 frames.
		Assert.Contains("player (499.5, -3.6, 0.0)", play.Last);
	}

	[Fact]
	public void ForcedShrinkKeepsThePlayerSmallUntilItsEnd()
	{
		// The first screen is taken inside the shrink area at half scale, and forty more frames to
		// the right restore scale 1.
		Play play = Play.From(Play.Slot("ROOM_A4", "START_SHRINK", "SHRINK"), "hold right 40\nhold down 5\nhold right 60\nshow\nhold right 40\nshow");
		Assert.Contains("player (508.0, -3.8, 0.0), scale (-0.5, 0.5, 0.5)", play.Screens[0]);
		Assert.Contains("scale (-1.0, 1.0, 1.0)", play.Last);
	}
}
