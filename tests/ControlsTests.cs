/*
 * Checks keys and on-screen buttons at ROOM_A4's START_SHRINK spot, which is (503.5, -3.5) because
 * A4 sits at x 500, or after the plant boss's win. Each check reads the player's position, scale,
 * velocity and animation in a snapshot, and which buttons are lit.
 */
using Xunit;

public class ControlsTests
{
	[Fact]
	public void KeysWalkJumpFireShrinkAndPause()
	{
		Play play = Play.From(Play.Slot("ROOM_A4", "START_SHRINK", "WAND1 JUMP1 SHRINK"),
			"hold right 20\nshow\nhold z 1\nwait 10\nshow\nwait 60\nhold x 1\nwait 5\nshow\nhold down 10\nshow\nwait 30\nhold p 1\nwait 30\nshow");
		// Twenty frames held right move the player one unit, to 504.5; the x scale is -1 while
		// facing right.
		Assert.Contains("player (504.5, -3.6, 0.0), scale (-1.0, 1.0, 1.0)", play.Screens[0]);
		Assert.Contains("RightArrowLight: lit", play.Screens[0]);
		Assert.Contains("velocity (0.0, 8.2, 0.0), animation Left_Jump", play.Screens[1]);
		Assert.Contains("FireballSprite: fireball", play.Screens[2]);
		// Holding down with SHRINK halves the scale and keeps the facing's sign.
		Assert.Contains("scale (-0.5, 0.5, 0.5)", play.Screens[3]);
		Assert.Contains("ShrinkButtonLight: lit", play.Screens[3]);
		Assert.Contains("PauseTitle: Paused", play.Last);
	}

	[Fact]
	public void TheOnScreenControlsWalkJumpAndShootByTouch()
	{
		Play play = Play.From(Play.Slot("ROOM_A4", "START_SHRINK", "WAND1"),
			"tap LeftArrow 30\nshow\ntap JumpButton\nwait 5\nshow\nwait 60\ntap ShootButton\nwait 3\nshow");
		Assert.Contains("player (502.0, -3.5, 0.0)", play.Screens[0]);
		Assert.Contains("animation Left_Jump", play.Screens[1]);
		Assert.Contains("FireballSprite: fireball", play.Last);
	}

	[Fact]
	public void ADoubleTapDashesOnlyWithTheDashSpell()
	{
		string keys = "hold right 5\nwait 5\nhold right 30\nshow";
		// A tap then a hold: with DASH the player ends 1.4 further right, at 1499.2 against
		// 1497.8.
		Assert.Contains("player (1499.2,", Play.From(Play.Slot("ROOM_A14_PLANTBOSS_FINISHED", "WON", "DASH"), keys).Last);
		Assert.Contains("player (1497.8,", Play.From(Play.Slot("ROOM_A14_PLANTBOSS_FINISHED", "WON", ""), keys).Last);
	}

	[Fact]
	public void JumpHeightFollowsTheJumpSpells()
	{
		string jumps = "hold z 1\nwait 20\nshow\nwait 20\nhold z 1\nwait 3\nshow";
		// With no jump spell the player is at -3.0, 0.5 above the spot, after 20 frames. Three
		// frames into the second press, JUMP1 gives y 1.1 while rising at 2.6, and JUMP2 gives 1.6
		// while rising at 9.3.
		Assert.Contains("player (503.5, -3.0, 0.0)", Play.From(Play.Slot("ROOM_A4", "START_SHRINK", ""), jumps).Screens[0]);
		Assert.Contains("player (503.5, 1.1, 0.0), scale (1.0, 1.0, 1.0), velocity (0.0, 2.6, 0.0)", Play.From(Play.Slot("ROOM_A4", "START_SHRINK", "JUMP1"), jumps).Last);
		Assert.Contains("player (503.5, 1.6, 0.0), scale (1.0, 1.0, 1.0), velocity (0.0, 9.3, 0.0)", Play.From(Play.Slot("ROOM_A4", "START_SHRINK", "JUMP2"), jumps).Last);
	}

	[Fact]
	public void TheWandSetsTheFireballLevel()
	{
		string shoot = "hold right 1\nhold x 1\nwait 60";
		// Two shots right from START_PLANTS toward the level 2 red plant: WAND1 counts no red
		// kill, WAND2 counts one.
		Assert.Contains("TotalRedEnemiesKilled:0", Play.From(Play.Slot("ROOM_A2", "START_PLANTS", "WAND1"), shoot + "\nhold x 1\nwait 60").File("SaveFile0.txt"));
		Assert.Contains("TotalRedEnemiesKilled:1", Play.From(Play.Slot("ROOM_A2", "START_PLANTS", "WAND2"), shoot + "\nhold x 1\nwait 60").File("SaveFile0.txt"));
	}
}
