// Stand-ins for the Kongregate and Countly services: they keep what the game gives them.
using System.Collections.Generic;

public class KongregateAPI
{
	public static KongregateAPI Instance;
	public bool IsSetUp;
	public static KongregateAPI Create() { return Instance = new KongregateAPI(); }
	public void Setup() { IsSetUp = true; }
}

public class CountlyEvent
{
	public string Key;
	public int Count;
}

public class Countly
{
	public static Countly Instance { get; } = new Countly();
	public readonly List<CountlyEvent> Events = new List<CountlyEvent>();
	public void PostEvent(CountlyEvent e) { Events.Add(e); }
}
