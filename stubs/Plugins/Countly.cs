// Stand-in for the analytics service's plug-in (Countly): keeps the posted events in memory; nothing is sent.
using System.Collections.Generic;

public class CountlyEvent
{
	public string Key { get; set; }
	public int Count { get; set; }
}

public class Countly
{
	static readonly Countly instance = new Countly();

	public static Countly Instance { get { return instance; } }

	public readonly List<CountlyEvent> Events = new List<CountlyEvent>();

	public void PostEvent(CountlyEvent e) { Events.Add(e); }
}
