// The start (example/): Unity's part, headless. Loads the splash, runs the frames at 1/60 s with a fixed
// random seed, reads input commands from a script, and prints the screen.
//   dotnet run --project example -- SCRIPT [SAVE_FOLDER]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// Commands come from the script file named first, or from standard input when no argument
		// is given.
		TextReader script = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		string save = Path.GetFullPath(args.Length > 1 ? args[1] : "save");
		Directory.CreateDirectory(save);
		Host.SaveFolder = save;
		Host.Seed = 1;
		Scenes.Register();
		Host.LoadFirstLevel();

		string line;
		while ((line = script.ReadLine()) != null)
		{
			// Everything from '#' to the end of the line is a comment. Runs of spaces count as one
			// separator, and a line that is blank after this is skipped.
			int hash = line.IndexOf('#');
			string[] words = (hash >= 0 ? line.Substring(0, hash) : line).Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0) Run(words);
		}
		Show();
		return 0;
	}

	/// <summary>
	/// A missing argument gives the fallback. An argument that is not a number makes int.Parse
	/// throw, which ends the run.
	/// </summary>
	static int Count(string[] words, int index, int fallback)
	{
		return words.Length > index ? int.Parse(words[index]) : fallback;
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Host.Frame();
	}

	static void Run(string[] words)
	{
		switch (words[0])
		{
			case "wait":
				Frames(Count(words, 1, 1));
				break;
			case "hold":
				// The key stays down for the given frames and is released afterwards, so a
				// following command starts with no key held.
				Host.SetKeys(new[] { words[1] });
				Frames(Count(words, 2, 1));
				Host.SetKeys(new string[0]);
				break;
			case "tap":
				Tap(words[1], Count(words, 2, 1));
				break;
			case "click":
				Vector3? point = ScreenPoint(words[1]);
				if (point == null) { Console.WriteLine("click: no " + words[1] + " on screen"); break; }
				Host.Click(point.Value);
				Frames(2);
				break;
			case "show":
				Show();
				break;
			case "sleep":
				System.Threading.Thread.Sleep(Count(words, 1, 1));
				break;
			default:
				Console.WriteLine("unknown command: " + string.Join(" ", words));
				break;
		}
	}

	/// <summary>
	/// One frame each for Began and Ended, and frames - 1 Stationary frames between them. "tap X 1"
	/// is therefore Began, then Ended, two frames in all. The touch list is emptied afterwards.
	/// </summary>
	static void Tap(string name, int frames)
	{
		Vector3? point = ScreenPoint(name);
		if (point == null) { Console.WriteLine("tap: no " + name + " on screen"); return; }
		Host.SetTouches(new[] { Host.MakeTouch(0, point.Value, TouchPhase.Began) });
		Host.Frame();
		Host.SetTouches(new[] { Host.MakeTouch(0, point.Value, TouchPhase.Stationary) });
		Frames(frames - 1);
		Host.SetTouches(new[] { Host.MakeTouch(0, point.Value, TouchPhase.Ended) });
		Host.Frame();
		Host.SetTouches(new Touch[0]);
	}

	static IEnumerable<Camera> Cameras()
	{
		GameObject data = GameObject.Find("GAME_DATA");
		Camera ui = data == null ? null : data.GetComponent<Game_Data>().InterfaceCamera;
		if (ui != null) yield return ui;
		if (Camera.main != null) yield return Camera.main;
	}

	/// <summary>
	/// Takes the camera as orthographic and unrotated. Example: orthographicSize 5 and aspect
	/// 1.3333 put the right edge 6.6665 from the camera's x, giving (6.6665 / 6.6665 + 1) / 2 = 1.
	/// </summary>
	static Vector2 Viewport(Camera cam, Vector3 world)
	{
		Vector3 p = world - cam.transform.position;
		return new Vector2((p.x / (cam.orthographicSize * cam.aspect) + 1f) / 2f, (p.y / cam.orthographicSize + 1f) / 2f);
	}

	static bool InView(Camera cam, GameObject go)
	{
		Vector2 v = Viewport(cam, go.transform.position);
		return v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1;
	}

	// The screen point of the named active object, through the first camera whose ray there hits it.
	static Vector3? ScreenPoint(string name)
	{
		foreach (GameObject go in Host.SceneObjects)
		{
			// "(Clone)" is stripped so instantiated copies match their source name. Objects
			// without a collider are skipped because the raycast below could never hit them.
			if (!go || !go.activeInHierarchy || go.name.Replace("(Clone)", "") != name || go.GetComponent<Collider>() == null) continue;
			foreach (Camera cam in Cameras())
			{
				Vector2 v = Viewport(cam, go.collider.bounds.center);
				float vx = v.x, vy = v.y;
				// Viewport coordinates are mapped through the camera's rect, so a camera drawing
				// only part of the screen gives pixels inside that part.
				Vector3 point = new Vector3((cam.rect.x + vx * cam.rect.width) * UnityEngine.Screen.width, (cam.rect.y + vy * cam.rect.height) * UnityEngine.Screen.height, 0);
				RaycastHit hit;
				// The ray must hit this very object, so one covered by another collider is not
				// clicked through. Cameras are tried in order: the interface camera first, then
				// the main one.
				if (vx >= 0 && vx <= 1 && vy >= 0 && vy <= 1 && Physics.Raycast(cam.ScreenPointToRay(point), out hit) && hit.collider.gameObject == go)
					return point;
			}
		}
		return null;
	}

	static void Show()
	{
		Console.WriteLine("== frame " + Time.frameCount + ", level " + Application.loadedLevelName + ", camera " + (Camera.main ? Camera.main.transform.position + ", volume " + Camera.main.GetComponent<AudioSource>().volume
			+ ", height " + Camera.main.rect.height.ToString("0.###") : "none"));
		GameObject data = GameObject.Find("GAME_DATA");
		Controls player = data == null ? null : data.GetComponent<Game_Data>().thePlayer;
		if (player)
		{
			Console.WriteLine("room " + player.currentRoom.name.Replace("(Clone)", "") + ", door " + player.currentDoor.name);
			PackedSprite.SpriteAnim anim = player.playerSprite.GetCurAnim();
			Console.WriteLine("player " + player.transform.position + ", scale " + player.transform.localScale + ", velocity " + player.rigidbody.velocity + ", animation " + (anim == null ? "none" : anim.name));
		}
		foreach (GameObject go in Host.SceneObjects)
		{
			TextMesh mesh = go ? go.GetComponent<TextMesh>() : null;
			PackedSprite sprite = go ? go.GetComponent<PackedSprite>() : null;
			// Only text a player could see is printed: active, not blank, its sprite not hidden,
			// and inside some camera's view.
			if (mesh == null || !go.activeInHierarchy || string.IsNullOrWhiteSpace(mesh.text) || (sprite != null && sprite.IsHidden()) || !Cameras().Any(c => InView(c, go))) continue;
			// Lines are trimmed and joined with " | ", with empty lines dropped, so each object
			// prints on one output line.
			string text = string.Join(" | ", mesh.text.Split('\n').Select(l => l.Trim()).Where(l => l != ""));
			Renderer art = go.GetComponent<Renderer>();
			if (art != null && art.sharedMaterial.color.a < 1f) text += " (alpha " + art.sharedMaterial.color.a.ToString("0.##") + ")";
			Console.WriteLine(go.name + ": " + text);
		}
	}
}
