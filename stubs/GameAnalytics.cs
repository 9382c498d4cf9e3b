// Stand-in for the GameAnalytics SDK: records each event in GameAnalytics.Events and prints it.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAErrorSeverity { Undefined, Debug, Info, Warning, Error, Critical }

	public static class GameAnalytics
	{
		public static List<string> Events = new List<string>();

		/// <summary>
		/// This and the error events are only stored and logged, while the real SDK sends them to
		/// GameAnalytics.
		/// </summary>
		public static void Initialize() { Record("initialize"); }

		public static void NewErrorEvent(GAErrorSeverity severity, string message) { Record("error " + severity + ": " + message); }

		internal static void Record(string e)
		{
			Events.Add(e);
			Debug.Log("[GameAnalytics] " + e);
		}
	}
}

namespace GameAnalyticsSDK.Events
{
	public static class GA_Error
	{
		public static void NewEvent(GAErrorSeverity severity, string message, IDictionary<string, object> fields)
		{
			string text = "error " + severity + ": " + message;
			if (fields != null)
				foreach (var kv in fields) text += " " + kv.Key + "=" + kv.Value;
			GameAnalytics.Record(text);
		}
	}
}
