/*
 * Checks both ways back to a door: a killing touch counts a death, and leaving the room's bounds
 * does not.
 */
using Xunit;

public class DeathTests
{
	[Fact]
	public void ADeadlyTouchAddsADeathAndRespawnsAtTheDoor()
	{
		Play play = Play.From(Play.Slot("ROOM_A2", "START_RED"), "hold right 60\nwait 400\nshow");
		Assert.Contains("room ROOM_A2, door START_RED", play.Last);
		// START_RED is at 298.5 (room x 300, spot at x - 1.5), so the player is back at the spot
		// he came in by.
		Assert.Contains("player (298.5,", play.Last);
		Assert.Contains("Deaths: Deaths: 1", play.Last);
		Assert.Contains("GoodTopText: Ouch", play.Last);
		Assert.Contains("Deaths:1", play.File("SaveFile0.txt"));
	}

	[Fact]
	public void LeavingTheRoomsBoundsRespawnsWithoutADeath()
	{
		Play play = Play.From(Play.Slot("ROOM_A1", "DOOR_TO_A2", "JUMP1 JUMP2"), "hold right 30\nwait 10\nhold z 1\nwait 55\nhold z 1\nwait 500\nshow");
		Assert.Contains("room ROOM_A2, door DOOR_TO_A1", play.Last);
		Assert.Contains("player (279.8,", play.Last);
		Assert.Contains("Deaths: Deaths: 0", play.Last);
		Assert.Contains("GoodTopText: Somet", play.Last);
	}
}
