// Stand-in for the Adjust attribution SDK: records tracked events in Adjust.Tracked and prints them.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
	public class AdjustEvent
	{
		public string eventToken;
		public Dictionary<string, string> callbackParameters = new Dictionary<string, string>();

		public AdjustEvent(string eventToken) { this.eventToken = eventToken; }

		public void addCallbackParameter(string key, string value) { callbackParameters[key] = value; }
	}

	public static class Adjust
	{
		public static List<AdjustEvent> Tracked = new List<AdjustEvent>();

		/// <summary>
		/// Only stores and logs the event, while the real Adjust SDK sends it to Adjust's servers.
		/// </summary>
		public static void trackEvent(AdjustEvent adjustEvent)
		{
			Tracked.Add(adjustEvent);
			var pairs = new List<string>();
			foreach (var kv in adjustEvent.callbackParameters) pairs.Add(kv.Key + "=" + kv.Value);
			Debug.Log("[Adjust] " + adjustEvent.eventToken + " " + string.Join(", ", pairs));
		}
	}
}
