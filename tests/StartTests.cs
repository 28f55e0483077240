/*
 * Starts new and continued games through the menu and checks the resulting room, door, HUD and
 * save file. NewGame waits 60 frames after Start rather than Play.Start's 40, and continued games
 * come from Play.From with a prepared slot.
 */
using Xunit;

public class StartTests
{
	const string NewGame = "wait 480\ntap Play\nwait 40\ntap Slot1\nwait 40\ntap Start\nwait 60\n";

	[Fact]
	public void NewGamePlaysTheIntroThenEndsInItsSecondRoom()
	{
		// Screens are taken at 0, 600 and 920 frames into the intro, and 2080 more frames then run
		// it to its end.
		Play play = Play.Run(NewGame + "show\nwait 600\nshow\nwait 320\nshow\nwait 2080");
		Assert.Contains("room ROOM_A1_INTRO, door ROOM1_START", play.Screens[0]);
		Assert.Contains("GoodTopText: Where am I?", play.Screens[1]);
		// The possession plays out before the second text freezes the player.
		Assert.Contains("animation Good_To_Evil", play.Screens[2]);
		Assert.Contains("room ROOM_A1, door INTRO_DOOR", play.Last);
		// A new game reaching its second room is already at 1%.
		Assert.Contains("Percent: Complete: 1%", play.Last);
		Assert.Contains("CurrentRoom:ROOM_A1\nCurrentDoor:INTRO_DOOR", play.File("SaveFile0.txt"));
		Assert.Contains("INTRO_POSSESSED", play.File("SaveFile0.txt"));
	}

	[Fact]
	public void SkipEndsTheIntroAtOnce()
	{
		Play play = Play.Run(NewGame + "click Skip\nwait 2");
		Assert.Contains("room ROOM_A1, door INTRO_DOOR", play.Last);
		Assert.Contains("CurrentRoom:ROOM_A1\nCurrentDoor:INTRO_DOOR", play.File("SaveFile0.txt"));
		// Skipping still saves the second room's door, but records no INTRO_POSSESSED story
		// trigger.
		Assert.DoesNotContain("INTRO_POSSESSED", play.File("SaveFile0.txt"));
	}

	[Fact]
	public void ContinueStartsAtTheSavedDoorWithItsProgressOnTheHud()
	{
		Play play = Play.From(Play.Slot("ROOM_A2", "START_SLIMES", "WAND1 JUMP1", "RUNE_A1", 3, 3725), "show");
		Assert.Contains("room ROOM_A2, door START_SLIMES", play.Last);
		Assert.Contains("Runes: Runes: 1 / 20", play.Last);
		// Two spells and one rune give 3%, and 3725 seconds show as 01:02:05.
		Assert.Contains("Spells: Spellbooks: 2 / 12", play.Last);
		Assert.Contains("Time: Time: 01:02:05", play.Last);
		Assert.Contains("Deaths: Deaths: 3", play.Last);
		Assert.Contains("Percent: Complete: 3%", play.Last);
	}

	[Fact]
	public void WalkingIntoADoorLoadsItsRoomAndSavesIt()
	{
		Play play = Play.From(Play.Slot("ROOM_A1", "DOOR_TO_A2"), "hold right 30\nshow");
		Assert.Contains("room ROOM_A2, door DOOR_TO_A1", play.Last);
		// The new room's camera sits at x 300.
		Assert.Contains("camera (300.0, 0.0, -10.0)", play.Last);
		Assert.Contains("CurrentRoom:ROOM_A2\nCurrentDoor:DOOR_TO_A1", play.File("SaveFile0.txt"));
		// Both rooms are listed in visit order after the move.
		Assert.Contains("Start_RoomsVisited\nROOM_A1\nROOM_A2\nEnd_RoomsVisited", play.File("SaveFile0.txt"));
		// In ROOM_A3 the way on to its door is open: the wall after the jellies is low enough to jump.
		Assert.Contains("player (396.3, -3.5", Play.From(Play.Slot("ROOM_A3", "START_FALLING", "JUMP1"), "hold left 10\nhold z 1\nhold left 40\nwait 90").Last);
	}

	[Fact]
	public void ABossRoomDoorLoadsTheBossRoom()
	{
		Play play = Play.From(Play.Slot("ROOM_A4", "DOOR_TO_PLANTBOSS"), "hold right 30\nshow");
		Assert.Contains("room ROOM_A14_PLANTBOSS, door PLANT_ENTRY", play.Last);
		Assert.Contains("CurrentRoom:ROOM_A14_PLANTBOSS\nCurrentDoor:PLANT_ENTRY", play.File("SaveFile0.txt"));
	}
}
