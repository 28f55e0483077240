/*
 * Checks story text at ROOM_A1's INTRO_DOOR: which triggers fire, how fast their text types, and
 * that each trigger is saved so it does not fire again in a later session.
 */
using Xunit;

public class StoryTests
{
	[Fact]
	public void StoryTextsQueueFreezeThePlayerAndAShockElectrocutes()
	{
		Play play = Play.From(Play.Slot("ROOM_A1", "INTRO_DOOR"), "hold right 60\nshow\ntap SpeedUp 200\nshow\ntap SpeedUp 200\nshow");
		// Only "Whe" is typed by this screen, and the player is held at x 196.1 while the text
		// runs.
		Assert.Contains("GoodTopText: Whe", play.Screens[0]);
		Assert.Contains("player (196.1,", play.Screens[0]);
		Assert.Contains("GoodTopText: That hurt.", play.Last);
		// The three triggers are saved in the order they fired.
		Assert.Contains("ROOM1_WELCOME\nROOM1_SHOCK\nROOM1_AFTERSHOCK", play.File("SaveFile0.txt"));
		// With WAND1 the shock, meant for a player without the first wand, gives way to the wand's text.
		Play wand = Play.From(Play.Slot("ROOM_A1", "INTRO_DOOR", "WAND1"), "hold right 60\ntap SpeedUp 200\nshow\ntap SpeedUp 200\nshow");
		Assert.Contains("GoodTopText: You have a wand.", wand.Screens[0]);
		Assert.Contains("Start_StoryTriggers\nROOM1_WELCOME\nROOM1_WAND\nEnd_StoryTriggers", wand.File("SaveFile0.txt"));
	}

	[Fact]
	public void SpeedingUpTypesTheTextFaster()
	{
		string slot = Play.Slot("ROOM_A1", "INTRO_DOOR", "WAND1");
		// Without SpeedUp only "Nice" is typed after 60 frames, while with SpeedUp 60 the whole
		// line is.
		Assert.Contains("GoodTopText: Nice\n", Play.From(slot, "hold left 1\nhold x 1\nwait 60\nshow").Last);
		Assert.Contains("GoodTopText: Nice shot.", Play.From(slot, "hold left 1\nhold x 1\ntap SpeedUp 60\nshow").Last);
	}

	[Fact]
	public void AFireballTriggerIgnoresThePlayerAndShowsItsTextOnce()
	{
		Play play = Play.From(Play.Slot("ROOM_A1", "INTRO_DOOR", "WAND1"), "wait 30\nshow\nhold left 1\nhold x 1\ntap SpeedUp 60");
		// Standing still for 30 frames fires no text.
		Assert.DoesNotContain("TopText", play.Screens[0]);
		Assert.Contains("Start_StoryTriggers\nROOM1_FIREBALL\nEnd_StoryTriggers", play.File("SaveFile0.txt"));
		// A new session in the same folder loads ROOM1_FIREBALL as already shown, so the same shot
		// brings no text.
		Assert.DoesNotContain("Nice", Play.Run(Play.Start + "hold left 1\nhold x 1\ntap SpeedUp 60", play.Folder).Last);
	}
}
