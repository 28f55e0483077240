/*
 * Checks pickups in ROOM_A1: walking right into a spellbook or rune raises a popup, the Popup tap
 * dismisses it, and the find is written into the slot's save. Some tests run Play.Start again in
 * the same folder, so the next session loads that save and the picked item must be gone.
 */
using Xunit;

public class PickupTests
{
	[Fact]
	public void ASpellbookPopsUpIsSavedAndIsGoneNextTime()
	{
		// SpeedUp 60 hurries the story text, so the full "A spellbook!" line is typed by the
		// second screen.
		Play play = Play.From(Play.Slot("ROOM_A1", "START_PICKUPS"), "hold right 20\nshow\ntap Popup\ntap SpeedUp 60\nshow");
		Assert.Contains("PopupText: You found the INFO | spellbook!", play.Screens[0]);
		// The trailing newline proves the info book line has no "(alpha 0)" suffix, unlike the
		// dark book in the next test.
		Assert.Contains("InfoBook: info book\n", play.Screens[0]);
		Assert.DoesNotContain("PopupText", play.Screens[1]);
		Assert.Contains("GoodTopText: A spellbook!", play.Screens[1]);
		Assert.Contains("Start_SpellsUnlocked\nINFO\nEnd_SpellsUnlocked", play.File("SaveFile0.txt"));

		// Reusing play.Folder starts a second session from the save just written.
		Play again = Play.Run(Play.Start + "show", play.Folder);
		Assert.DoesNotContain("INFO spellbook", again.Last);
		Assert.Contains("XRAY spellbook", again.Last);
	}

	[Fact]
	public void TheInfoBookIsDarkWithoutItsSpell()
	{
		Assert.Contains("InfoBook: info book (alpha 0)", Play.From(Play.Slot("ROOM_A1", "START_PICKUPS"), "show").Last);
	}

	[Fact]
	public void XRayShowsTheHiddenAreaAndEnteringUncoversIt()
	{
		// The first screen comes mid-walk near the hidden area, where the cover is half
		// transparent; forty more frames take the player in, and the cover is gone.
		Play play = Play.From(Play.Slot("ROOM_A1", "START_PICKUPS", "INFO"), "hold right 50\nshow\ntap Popup\nwait 5\nhold right 40\nshow");
		// Standing at the door with no walk, the cover has no alpha suffix.
		Assert.Contains("HiddenCover: a wall hides something\n", Play.From(Play.Slot("ROOM_A1", "START_PICKUPS", "INFO"), "show").Last);
		Assert.Contains("HiddenCover: a wall hides something (alpha 0.5)", play.Screens[0]);
		Assert.DoesNotContain("HiddenCover", play.Last);
	}

	[Fact]
	public void TheInfoBookPausesOpensItsChaptersAndCloses()
	{
		Play play = Play.From(Play.Slot("ROOM_A1", "START_PICKUPS", "INFO"),
			"tap InfoBook\nwait 90\nshow\ntap Chapter2\nwait 2\nshow\ntap CloseBook\nwait 90\nshow\nhold right 5");
		Assert.Contains("BookTitle: TABLE OF CONTENTS", play.Screens[0]);
		Assert.Contains("BookText: Chapter 1. Controls", play.Screens[0]);
		// The open book pauses play, so the pause button is hidden until the book closes.
		Assert.DoesNotContain("PauseButton", play.Screens[0]);
		Assert.Contains("BookText: Chapter 2. Enemies", play.Screens[1]);
		Assert.DoesNotContain("BookText", play.Screens[2]);
		Assert.Contains("PauseButton: II", play.Screens[2]);
		Assert.Contains("player (198.3,", play.Last);
	}

	[Fact]
	public void ARuneIsCollectedUnderItsParentsNameWithItsMilestoneText()
	{
		Play play = Play.From(Play.Slot("ROOM_A1", "START_RUNE"), "hold right 15\nshow\ntap Popup\ntap SpeedUp 100\nshow");
		Assert.Contains("PopupText: You found a rune!", play.Screens[0]);
		// The HUD prints the element's name and then its own text, hence "Runes: Runes:".
		Assert.Contains("Runes: Runes: 1 / 20", play.Last);
		Assert.Contains("GoodTopText: A rune!", play.Last);
		Assert.Contains("Start_RunesCollected\nRUNE_A1\nEnd_RunesCollected", play.File("SaveFile0.txt"));
		Assert.DoesNotContain("RuneSprite", Play.Run(Play.Start + "show", play.Folder).Last);
	}

	[Fact]
	public void TheTwentiethRuneUnlocksItsAchievementListedInTheMenu()
	{
		// Nineteen runes are already saved under other names, so this pickup is the twentieth; the
		// spells list is left empty.
		Play play = Play.From(Play.Slot("ROOM_A1", "START_RUNE", "", "R1 R2 R3 R4 R5 R6 R7 R8 R9 R10 R11 R12 R13 R14 R15 R16 R17 R18 R19"),
			"hold right 15\nshow\ntap Popup\nwait 10\ntap PauseButton\nwait 40\ntap Quit\nwait 120\ntap Achievements\nwait 60\nshow");
		Assert.Contains("PopupText: You found all twenty | runes!", play.Screens[0]);
		Assert.Contains("Achievement_AllRunes", play.File("SaveFile_Alpha.txt"));
		Assert.Contains("AchievementList: AllRunes", play.Last);
	}
}
