/*
 * Runs the game against a local connection-check page to see whether an ad strip shrinks the room
 * view, and also hosts in-process tests that build GameObjects directly and step the host frame by
 * frame. Play.From passes the page address through the CONNECTION_CHECK_URI variable. A room drawn
 * at height 1 uses the whole screen, while 0.958 leaves a strip.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	// A page on this machine that passes the game's connection check.
	static string ServePage(out HttpListener listener)
	{
		// Ports are tried upward from 38200: a port already taken makes Start throw, and the loop
		// moves on to the next.
		for (int port = 38200; ; port++)
		{
			listener = new HttpListener();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			try { listener.Start(); }
			catch (HttpListenerException) { continue; }
			// A local copy for the thread, since C# does not let a lambda capture an out
			// parameter.
			HttpListener server = listener;
			new Thread(() =>
			{
				// Every request gets the same one-line page; once the listener is stopped,
				// GetContext throws and the thread ends.
				while (server.IsListening)
				{
					try
					{
						HttpListenerContext context = server.GetContext();
						byte[] page = Encoding.ASCII.GetBytes("<html itemscope itemtype=\"http://schema.org/WebPage\"></html>");
						context.Response.OutputStream.Write(page, 0, page.Length);
						context.Response.Close();
					}
					catch (Exception) { return; }
				}
			}) { IsBackground = true }.Start();
			return "http://127.0.0.1:" + port + "/";
		}
	}

	[Fact]
	public void OfflineNoAdsShowAndRoomsKeepTheWholeScreen()
	{
		Assert.Contains("height 1\n", Play.From(Play.Slot("ROOM_A2", "START_SLIMES"), "show").Last);
		// A check that gets no answer (a page that never replies) holds up no frame while it waits.
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		try
		{
			Stopwatch clock = Stopwatch.StartNew();
			string page = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/";
			Assert.Contains("height 1\n", Play.From(Play.Slot("ROOM_A2", "START_SLIMES"), "wait 1200\nshow", null, page).Last);
			// Even with an unanswered check, the 1200-frame run must finish within a minute of
			// real time.
			Assert.True(clock.Elapsed < TimeSpan.FromSeconds(60));
		}
		finally { silent.Stop(); }
	}

	[Fact]
	public void ConnectedRoomsLeaveTheAdStripUnlessHideAdsIsSaved()
	{
		HttpListener listener;
		string page = ServePage(out listener);
		try
		{
			// With an answered check, an ordinary room leaves the strip, a boss room keeps the
			// full height, and a Hide-Ads line in the alpha file removes the strip.
			Assert.Contains("height 0.958", Play.From(Play.Slot("ROOM_A2", "START_SLIMES"), "show", null, page).Last);
			Assert.Contains("height 1\n", Play.From(Play.Slot("ROOM_A14_PLANTBOSS", "PLANT_ENTRY"), "show", null, page).Last);
			string paid = "ChallengeModeUnlocked:False\nStart_AchievementList\nEnd_AchievementList\nHide-Ads";
			Assert.Contains("height 1\n", Play.From(Play.Slot("ROOM_A2", "START_SLIMES"), "show", paid, page).Last);
		}
		finally { listener.Stop(); }
	}
}

// In this process, on the stand-in: the analytics and garbage collection parts, as GAME_DATA holds them, and a spinning slime.
public class InProcessTests
{
	[Fact]
	public void DataRecordPostsItsEventToTheAnalyticsService()
	{
		Game_Data gameData = new GameObject("GAME_DATA").AddComponent<Game_Data>();
		gameData.DataRecord("Pickup-INFO");
		// DataRecord on a GAME_DATA object should leave one event with this key in Countly's list,
		// counted once.
		CountlyEvent posted = Countly.Instance.Events.Find(e => e.Key == "Pickup-INFO");
		Assert.NotNull(posted);
		Assert.Equal(1, posted.Count);
	}

	[Fact]
	public void GarbageCollectionCollectsEveryFrameFreqFrames()
	{
		new GameObject("GAME_DATA").AddComponent<GarbageCollection>().frameFreq = 2;
		int before = GC.CollectionCount(2);
		for (int i = 0; i < 10; i++) Host.Frame();
		// Ten frames at a frequency of 2 must add at least four full (generation 2) collections.
		Assert.True(GC.CollectionCount(2) - before >= 4);
	}

	[Fact]
	public void ASpinningSlimeKeepsToItsDepth()
	{
		// GAME_DATA objects left by earlier tests in this process are destroyed, and one frame is
		// run before a disabled Game_Data is added.
		foreach (GameObject old in Host.SceneObjects) if (old.name == "GAME_DATA") UnityEngine.Object.Destroy(old);
		Host.Frame();
		new GameObject("GAME_DATA").AddComponent<Game_Data>().enabled = false;
		Slime_Patrol_Script slime = new GameObject("WhiteSlime").AddComponent<Slime_Patrol_Script>();
		slime.mySprite = new GameObject("SlimeSprite").AddComponent<PackedSprite>();
		slime.transform.position = new Vector3(0, 0, 2);
		slime.SetDirectionToSpin(new Vector3(3, 0, 2));
		slime.SetSpinning();
		for (int i = 0; i < 60; i++) Host.Frame();
		// The spin target shares z = 2, so after 60 frames the slime must have moved past x 1
		// while z stays exactly 2.
		Assert.Equal(2f, slime.transform.position.z);
		Assert.True(slime.transform.position.x > 1f);
	}
}
