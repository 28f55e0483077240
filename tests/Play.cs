// Test helper: runs the start (example/) on a script in its own process, with a fresh save folder.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

public class Play
{
	// Waits out the splash, then Play, the first slot and Start; the slot's save file decides the room.
	public const string Start = "wait 480\ntap Play\nwait 40\ntap Slot1\nwait 40\ntap Start\nwait 40\n";

	public static string Repeat(string commands, int times) { return string.Concat(Enumerable.Repeat(commands, times)); }

	// The plant boss's fight, from behind its wall: a jump shot left at a plant's height (after a wait that lets
	// the plants' shots go by), and shots right at the pod.
	public static string PlantShot(int wait, int frames) { return (wait > 0 ? "wait " + wait + "\n" : "") + "hold left 1\nhold z 1\nwait " + frames + "\nhold x 1\nwait 80\n"; }

	/// <summary>
	/// Four shots 30 frames apart, then a 100-frame wait.
	/// </summary>
	public static readonly string PodShots = "hold right 1\n" + Repeat("hold x 1\nwait 30\n", 3) + "hold x 1\nwait 100\n";

	// Up to the last plant's death, the pod left open; then the fight's last shots at the pod.
	public static readonly string PlantsDead = PlantShot(4, 12) + PodShots + PlantShot(0, 18) + PodShots + PlantShot(16, 24);

	public static readonly string PlantFight = PlantsDead + PodShots;

	// From the plant boss room's door over its wall, into the fight.
	public const string OverTheWall = "hold right 60\nhold z 1\nhold right 60\n";

	// A fight played against the fixed seed and kept as a script (tests/scripts/NAME.txt).
	public static string Script(string name) { return System.IO.File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "scripts", name + ".txt")); }

	public readonly string Output;
	public readonly string Folder;

	Play(string output, string folder) { Output = output; Folder = folder; }

	public static string NewFolder()
	{
		// Each run gets its own temporary folder, so save files never carry over between tests.
		return Directory.CreateTempSubdirectory("mage").FullName;
	}

	public static Play Run(string script, string folder = null, string connectionCheck = null)
	{
		folder = folder ?? NewFolder();
		string file = Path.Combine(folder, "script.txt");
		System.IO.File.WriteAllText(file, script);
		// The game runs in its own dotnet process on Example.dll, given the script path and the
		// save folder.
		ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
		start.ArgumentList.Add(file);
		start.ArgumentList.Add(folder);
		// The variable is set only when a check address is given.
		if (connectionCheck != null) start.Environment["CONNECTION_CHECK_URI"] = connectionCheck;
		using (Process process = Process.Start(start))
		{
			// Standard output is read to the end before WaitForExit, so a full pipe cannot stall
			// the game.
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return new Play(output, folder);
		}
	}

	// The screens printed by `show` and at the end, in order.
	public string[] Screens { get { return Output.Split("== frame").Skip(1).ToArray(); } }

	/// <summary>
	/// Throws if the run printed no screen.
	/// </summary>
	public string Last { get { return Screens.Last(); } }

	public string File(string name) { return System.IO.File.ReadAllText(Path.Combine(Folder, name)); }

	// A slot's save file as the game writes it.
	public static string Slot(string room, string door, string spells = "", string runes = "", int deaths = 0, int time = 100,
		string bosses = "", string rooms = "ROOM_A1", bool finished = false)
	{
		// Each space-separated item becomes its own line. An empty string adds none, leaving the
		// section's start and end markers adjacent.
		Func<string, string> list = items => string.Concat(items.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(i => "\n" + i));
		// This is a substring test: a boss counts as dead when its name appears anywhere in
		// bosses.
		Func<string, string> dead = boss => bosses.Contains(boss) ? "True" : "False";
		// Keys are written in the game's own order. The defaults are a time of 100 and the single
		// room ROOM_A1.
		return "FinishedGame:" + (finished ? "True" : "False") + "\nCurrentRoom:" + room + "\nCurrentDoor:" + door
			+ "\nPlantBossDead:" + dead("Plant") + "\nSlimeBossDead:" + dead("Slime") + "\nSpiderBossDead:" + dead("Spider")
			+ "\nJellyBossDead:" + dead("Jelly") + "\nDeaths:" + deaths + "\nTimePlayed:" + time
			+ "\nStart_RoomsVisited" + list(rooms) + "\nEnd_RoomsVisited\nStart_RunesCollected" + list(runes)
			+ "\nEnd_RunesCollected\nStart_SpellsUnlocked" + list(spells) + "\nEnd_SpellsUnlocked\nStart_StoryTriggers\nEnd_StoryTriggers"
			+ "\nEnemyBulletsDestroyed:0\nTotalPlantsKilled:0\nTotalGreenEnemiesKilled:0\nTotalRedEnemiesKilled:0"
			+ "\nTotalBlueEnemiesKilled:0\nTotalWhiteEnemiesKilled:0\nTotalSlimesKilled:0\nTotalJellysKilled:0"
			+ "\nUnlockedChallengeMode_ThisGame:False";
	}

	// Starts slot 1 from this save file, then runs the rest of the script.
	public static Play From(string save, string script, string alpha = null, string connectionCheck = null)
	{
		// Slot one's file is SaveFile0.txt.
		string folder = NewFolder();
		System.IO.File.WriteAllText(Path.Combine(folder, "SaveFile0.txt"), save);
		if (alpha != null) System.IO.File.WriteAllText(Path.Combine(folder, "SaveFile_Alpha.txt"), alpha);
		// A connection check is given two seconds of real time to be answered, as the splash gives it.
		return Run((connectionCheck != null ? "wait 1\nsleep 2000\n" : "") + Start + script, folder, connectionCheck);
	}
}
