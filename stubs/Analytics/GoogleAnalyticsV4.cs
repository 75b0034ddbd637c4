// Stand-in of the Google Analytics v4 Unity SDK, which no registry serves: the scene holds it on
// an object named GAv4; it records and logs each hit with its fields. Nothing is sent anywhere.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public readonly List<string> Hits = new List<string>();

	public void LogTiming(TimingHitBuilder builder) { Record("timing", builder); }

	public void LogEvent(EventHitBuilder builder) { Record("event", builder); }

	void Record(string hitType, HitBuilder builder)
	{
		string hit = hitType + " " + string.Join(", ", builder.fields.Select(f => f.Key + "=" + f.Value));
		Hits.Add(hit);
		Debug.Log("GA " + hit);
	}
}

public class HitBuilder
{
	internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
}

public class TimingHitBuilder : HitBuilder
{
	public TimingHitBuilder SetTimingCategory(string category) { fields["timingCategory"] = category; return this; }
	public TimingHitBuilder SetTimingInterval(long interval) { fields["timingInterval"] = interval.ToString(); return this; }
	public TimingHitBuilder SetCampaignSource(string source) { fields["campaignSource"] = source; return this; }
	public TimingHitBuilder SetCampaignMedium(string medium) { fields["campaignMedium"] = medium; return this; }
	public TimingHitBuilder SetCampaignContent(string content) { fields["campaignContent"] = content; return this; }
	public TimingHitBuilder SetCampaignName(string name) { fields["campaignName"] = name; return this; }
}

public class EventHitBuilder : HitBuilder
{
	public EventHitBuilder SetEventCategory(string category) { fields["eventCategory"] = category; return this; }
	public EventHitBuilder SetEventAction(string action) { fields["eventAction"] = action; return this; }
}
