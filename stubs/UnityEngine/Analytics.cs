// Stand-in for Unity Analytics' CustomEvent: events are kept (for the host and tests) and logged, never sent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok = 0 }

	public static class Analytics
	{
		/// <summary>Every custom event since the last reset: its name and a copy of its data.</summary>
		internal static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();

		static Analytics()
		{
			Engine.Reset += () => Events.Clear();
		}

		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			Dictionary<string, object> copy = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
			Events.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, copy));
			Debug.Log("Analytics event " + customEventName + " {" + string.Join(", ", copy.Select(p => p.Key + ": " + p.Value)) + "}");
			return AnalyticsResult.Ok;
		}
	}
}
