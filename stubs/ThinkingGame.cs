// Stand-in for the ThinkingGame analytics SDK: records tracked events in TG.Tracked and prints them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ThinkingGame.TGAnalytics
{
	public class TGEvent
	{
		public string Name;
		public Dictionary<string, object> Properties;
	}

	public static class TG
	{
		public static List<TGEvent> Tracked = new List<TGEvent>();
		/// <summary>
		/// A fresh id each run, unlike the SDK.
		/// </summary>
		static readonly string deviceId = Guid.NewGuid().ToString("N");

		public static void track(string eventName, Dictionary<string, object> properties)
		{
			Tracked.Add(new TGEvent { Name = eventName, Properties = new Dictionary<string, object>(properties) });
			var pairs = new List<string>();
			foreach (var kv in properties) pairs.Add(kv.Key + "=" + kv.Value);
			Debug.Log("[ThinkingGame] " + eventName + " " + string.Join(", ", pairs));
		}

		public static string getDeviceID() { return deviceId; }
	}
}
