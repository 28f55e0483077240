/*
 * Checks rules behind the menus and play: how save files are read, how completion and time are
 * shown, spell shortcuts, story text wrapping, boss damage, and which kills are counted. Slots
 * writes any number of save files and stops at the slot list, so its last screen shows each slot's
 * summary line.
 */
using System.IO;
using System.Linq;
using Xunit;

// The rules the jobs rest on: save files, percentages, time, spells, story text, hearts and kill counts.
public class RuleTests
{
	static Play Slots(params string[] files)
	{
		string folder = Play.NewFolder();
		// files[i] becomes SaveFile{i}.txt, which the menu shows as Slot{i+1}.
		for (int i = 0; i < files.Length; i++) File.WriteAllText(Path.Combine(folder, "SaveFile" + i + ".txt"), files[i]);
		return Play.Run("wait 480\ntap Play\nwait 40\nshow", folder);
	}

	[Fact]
	public void SaveFilesSkipCommentsAndStopAtABadNumberOrANestedSection()
	{
		string slot = Play.Slot("ROOM_A2", "START_RED", "WAND1", "", 3, 3725);
		// Slot 1 gets a non-number for Deaths, slot 2 opens a runes section before the rooms
		// section ends, and slot 3 adds comment lines and a blank line.
		Play play = Slots(slot.Replace("Deaths:3", "Deaths:x"), slot.Replace("End_RoomsVisited", "Start_RunesCollected"),
			"// a comment\n\n" + slot.Replace("TimePlayed:3725", "TimePlayed:3725\n// another"));
		// Splitting on the message gives one more piece than there are matches, so exactly the
		// first two slots report an error.
		Assert.Equal(2, play.Output.Split("ERROR WITH SAVE FILE").Length - 1);
		// A bad number throws the whole slot away: it shows as new, and its file is rewritten with
		// zero time and no rooms.
		Assert.Contains("Slot1: Complete: 0% | Time: 00:00:00 | Deaths: 0", play.Last);
		// A nested section also errors, but the deaths and time read before it survive.
		Assert.Contains("Slot2: Complete: 1% | Time: 01:02:05 | Deaths: 3", play.Last);
		Assert.Contains("Slot3: Complete: 1% | Time: 01:02:05 | Deaths: 3", play.Last);
		Assert.Contains("TimePlayed:0\nStart_RoomsVisited\nEnd_RoomsVisited", play.File("SaveFile0.txt"));
	}

	[Fact]
	public void PercentageAddsRuneAndSpellBonusesAndStaysUnder100UntilFinished()
	{
		string runes = string.Join(" ", Enumerable.Range(1, 20).Select(i => "R" + i));
		string spells = "JUMP1 JUMP2 WAND1 WAND2 WAND3 WAND4 WATER INFO XRAY SHRINK DASH INVINCIBLE";
		string rooms = string.Join(" ", Enumerable.Range(1, 60).Select(i => "ROOM_A" + i));
		Play play = Slots(Play.Slot("ROOM_A2", "START_RED", "", runes),
			Play.Slot("ROOM_A2", "START_RED", spells, runes, 0, 100, "Plant Slime Spider Jelly", rooms),
			Play.Slot("ROOM_A2", "START_RED", spells, runes, 0, 50000, "Plant Slime Spider Jelly", rooms, true));
		// Twenty runes alone already give 25%; the full set without FinishedGame stops at 99%, and
		// only the finished slot shows 100%.
		Assert.Contains("Slot1: Complete: 25%", play.Last);
		Assert.Contains("Slot2: Complete: 99%", play.Last);
		Assert.Contains("Slot3: Complete: 100% | Time: 11:01:39", play.Last);
	}

	[Fact]
	public void AllGrantsEverySpellButInvincibleWhichSuperAllAddsToo()
	{
		string fall = "show\nhold right 60\nwait 120\nshow";
		Play all = Play.From(Play.Slot("ROOM_A3", "START_FALLING", "ALL"), fall);
		// The lit info book shows that ALL includes INFO, and only SUPER_ALL changes what the fall
		// leaves on screen.
		Assert.Contains("InfoBook: info book\n", all.Screens[0]);
		Assert.Contains("SpiderArt: spider", all.Last);
		Play super = Play.From(Play.Slot("ROOM_A3", "START_FALLING", "SUPER_ALL"), fall);
		Assert.DoesNotContain("SpiderArt: spider", super.Last);
	}

	[Fact]
	public void StoryTextWrapsAtTwentyFiveLetters()
	{
		Play play = Play.Run("wait 480\ntap Play\nwait 40\ntap Slot1\nwait 40\ntap Start\nwait 60\ntap SpeedUp 70\nshow");
		// The " | " in the screen marks where the text wraps onto a new line.
		Assert.Contains("BadBottomText: Nowhere you know, | little mage.", play.Last);
	}

	[Fact]
	public void BossLiquidTakesAHeartEveryTwoSecondsThenKills()
	{
		// The plants dead first, so that only the liquid takes hearts.
		Play play = Play.From(Play.Slot("ROOM_A14_PLANTBOSS", "PLANT_ENTRY", "JUMP1 WAND1"), Play.OverTheWall + "tap SpeedUp 100\nhold left 20\n" + Play.PlantsDead
			+ "hold right 75\nwait 125\nshow\nwait 125\nshow\nwait 125\nwait 400\nshow");
		// Screens are 125 frames apart: first two hearts remain, then the second is gone, and
		// after 525 more frames a death is recorded.
		Assert.Contains("PlayerHeart2: <3", play.Screens[0]);
		Assert.DoesNotContain("PlayerHeart3", play.Screens[0]);
		Assert.DoesNotContain("PlayerHeart2", play.Screens[1]);
		Assert.Contains("Deaths: Deaths: 1", play.Last);
		Assert.Contains("player (1391.8,", play.Last);
	}

	[Fact]
	public void ChallengeHealthCarriesIntoTheNextBoss()
	{
		string folder = Play.NewFolder();
		File.WriteAllText(Path.Combine(folder, "SaveFile_Alpha.txt"), "ChallengeModeUnlocked:True\nStart_AchievementList\nEnd_AchievementList");
		// From the main menu, Challenge goes straight into the plant fight; the alpha file must be
		// unlocked, since a locked menu has no Challenge button.
		Play play = Play.Run("wait 480\ntap Challenge\nwait 60\nhold left 20\nwait 80\n" + Play.PlantsDead
			+ "hold right 75\nwait 130\nhold left 80\n" + Play.PodShots + "tap SpeedUp 300\nwait 30\ntap Popup\nwait 30\nshow", folder);
		// After the plant fight, the slime boss room loads with the same two hearts the player had
		// left.
		Assert.Contains("room ROOM_A23_SLIMEBOSSFIGHT", play.Last);
		Assert.Contains("PlayerHeart2: <3", play.Last);
		Assert.DoesNotContain("PlayerHeart3", play.Last);
	}

	[Fact]
	public void KillsInABossRoomAreNotCounted()
	{
		// Six shots 40 frames apart in the jelly boss room remove the caged jelly, yet neither
		// count moves from 0.
		Play play = Play.From(Play.Slot("ROOM_A35_JELLYBOSS", "JELLY_ENTRY", "WAND1"), "hold right 1\n" + Play.Repeat("hold x 1\nwait 40\n", 6) + "show");
		Assert.DoesNotContain("CagedJelly", play.Last);
		Assert.Contains("TotalGreenEnemiesKilled:0", play.File("SaveFile0.txt"));
		Assert.Contains("TotalJellysKilled:0", play.File("SaveFile0.txt"));
	}
}
