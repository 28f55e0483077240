// Stand-in for Unity's UnityEngine (Unity 4 API): time, input, screen, application, prefs, logging, resources.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; internal set; }
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	public static class Input
	{
		internal static HashSet<string> keys = new HashSet<string>();
		internal static HashSet<string> lastKeys = new HashSet<string>();

		public static bool GetKey(string name) { return keys.Contains(name); }
		public static bool GetKeyDown(string name) { return keys.Contains(name) && !lastKeys.Contains(name); }
		public static bool anyKey { get { return keys.Count > 0; } }
		public static Touch[] touches { get; internal set; } = new Touch[0];
		public static DeviceOrientation deviceOrientation { get; internal set; } = DeviceOrientation.Unknown;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

		/// <summary>
		/// Takes effect at once and ignores fullscreen, whereas Unity applies the change when the
		/// frame ends.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Headless PC"; } }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isEditor { get { return false; } }
		public static bool isWebPlayer { get { return false; } }
		public static string dataPath { get { return AppDomain.CurrentDomain.BaseDirectory; } }
		public static string persistentDataPath { get; internal set; } = ".";
		public static string loadedLevelName { get; internal set; } = string.Empty;
		public static int levelCount { get { return Engine.levels.Count; } }

		public static void LoadLevel(string name) { Engine.levelToLoad = name; }

		// Web player only: nothing here.
		public static void ExternalCall(string functionName, params object[] args) { }
		public static void ExternalEval(string script) { }
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory for the process, unlike Unity, which saves them to disk
		/// between runs.
		/// </summary>
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static string GetString(string key) { string v; return values.TryGetValue(key, out v) ? v : string.Empty; }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	public static class Debug
	{
		public static void LogWarning(object message) { Console.WriteLine(message); }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path) { Object o; return assets.TryGetValue(path, out o) ? o : null; }
	}
}
