// Stand-in of the Flurry Analytics SDK, which no registry serves: it records and logs each event
// with its parameters and keeps a timed event open until it is ended. Nothing is sent anywhere.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlurryAnalytics
{
	static FlurryAnalytics instance;
	public readonly List<string> Events = new List<string>();
	public readonly HashSet<string> OpenTimedEvents = new HashSet<string>();

	public static FlurryAnalytics Instance()
	{
		return instance ?? (instance = new FlurryAnalytics());
	}

	public void LogEvent(string eventName) { LogEvent(eventName, null, false); }

	public void LogEvent(string eventName, Dictionary<string, string> parameters, bool timed)
	{
		if (timed)
			OpenTimedEvents.Add(eventName);
		Record((timed ? "timed " : "event ") + eventName, parameters);
	}

	public void LogTimedEvent(string eventName) { LogEvent(eventName, null, true); }

	public void LogTimedEvent(string eventName, Dictionary<string, string> parameters) { LogEvent(eventName, parameters, true); }

	public void EndTimedEvent(string eventName) { EndTimedEvent(eventName, null); }

	public void EndTimedEvent(string eventName, Dictionary<string, string> parameters)
	{
		Record((OpenTimedEvents.Remove(eventName) ? "end " : "end (not open) ") + eventName, parameters);
	}

	void Record(string entry, Dictionary<string, string> parameters)
	{
		if (parameters != null)
			entry += " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
		Events.Add(entry);
		Debug.Log("Flurry " + entry);
	}
}
