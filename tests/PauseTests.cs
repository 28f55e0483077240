/*
 * Pauses with the p key, resumes, then pauses through the on-screen button and quits to the main
 * menu. It checks that the slot's room and door are saved, and that the play time has grown from
 * Play.Slot's 100 to 102.
 */
using Xunit;

public class PauseTests
{
	[Fact]
	public void PauseOpensThePauseMenuResumeClosesItAndQuitSavesForTheMenu()
	{
		Play play = Play.From(Play.Slot("ROOM_A2", "START_SLIMES"),
			"hold p 1\nwait 30\nshow\ntap Resume\nwait 120\nhold right 5\nshow\ntap PauseButton\nwait 30\ntap Quit\nwait 30\nshow");
		Assert.Contains("PauseTitle: Paused", play.Screens[0]);
		Assert.DoesNotContain("Paused", play.Screens[1]);
		Assert.Contains("player (289.2,", play.Screens[1]);
		Assert.Contains("MainMenuTitle", play.Last);
		Assert.Contains("CurrentRoom:ROOM_A2\nCurrentDoor:START_SLIMES", play.File("SaveFile0.txt"));
		Assert.Contains("TimePlayed:102", play.File("SaveFile0.txt"));
	}
}
