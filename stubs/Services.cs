// Stand-ins for the Kongregate and Countly services: they keep and print what the game gives them.
using System;
using System.Collections.Generic;

public class KongregateAPI
{
	public static KongregateAPI Instance;
	public bool IsSetUp;
	public static KongregateAPI Create() { Console.WriteLine("Kongregate: created"); return Instance = new KongregateAPI(); }
	public void Setup() { IsSetUp = true; Console.WriteLine("Kongregate: set up"); }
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
	public void PostEvent(CountlyEvent e) { Events.Add(e); Console.WriteLine("Countly: " + e.Key + " x" + e.Count); }
}
