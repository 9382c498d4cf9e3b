// Stand-in for the Facebook SDK: login, Graph API and app invites answer at once from here; requests go to FB.Requests.
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result);

	public enum HttpMethod { GET, POST, DELETE }

	public interface ILoginResult { string Error { get; } bool Cancelled { get; } string RawResult { get; } }
	public interface IGraphResult { string RawResult { get; } }
	public interface IAppInviteResult { string RawResult { get; } }

	class FBResult : ILoginResult, IGraphResult, IAppInviteResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
	}

	public static class FB
	{
		public static List<string> Requests = new List<string>();
		// Set by a test; each applies to the next login only.
		public static string NextLoginError;
		public static bool NextLoginCancelled, NextLoginEmpty;
		public static Dictionary<string, string> GraphAnswers = new Dictionary<string, string> {
			{ "/me", "{\"name\":\"Player\",\"id\":\"100000000000001\"}" },
			{ "/me/friends", "{\"friends\":{\"data\":[]}}" } };

		/// <summary>
		/// Answers at once with no login screen, picking the result from the NextLogin fields and
		/// using a random access token. The real SDK shows Facebook's login and returns a real
		/// token.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			var granted = new List<string>(permissions);
			Record("login " + string.Join(",", granted));
			var r = new FBResult();
			if (NextLoginError != null) { r.Error = NextLoginError; r.RawResult = JsonMapper.ToJson(new Dictionary<string, string> { { "error", NextLoginError } }); }
			else if (NextLoginCancelled) { r.Cancelled = true; r.RawResult = "{\"cancelled\":true}"; }
			else if (NextLoginEmpty) r.RawResult = "";
			else r.RawResult = JsonMapper.ToJson(new Dictionary<string, object> { { "access_token", Guid.NewGuid().ToString("N") }, { "granted_permissions", granted } });
			NextLoginError = null;
			NextLoginCancelled = NextLoginEmpty = false;
			callback(r);
		}

		/// <summary>
		/// Answers from GraphAnswers, or with "{}" for any other query, without a network call. The
		/// real FB.API queries the Graph API.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			Record("api " + method + " " + query);
			string raw;
			callback(new FBResult { RawResult = GraphAnswers.TryGetValue(query, out raw) ? raw : "{}" });
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
			{
				Record("appinvite " + appLinkUrl + " " + previewImageUrl);
				callback(new FBResult { RawResult = "{\"didComplete\":true}" });
			}
		}

		static void Record(string request)
		{
			Requests.Add(request);
			Debug.Log("[Facebook] " + request);
		}
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		// Objects become Dictionary<string, object>, arrays List<object>, integers long.
		public static object Deserialize(string json) { return Plain(JsonMapper.ToObject(json)); }

		static object Plain(JsonData d)
		{
			if (d == null) return null;
			switch (d.GetJsonType())
			{
				case JsonType.Object:
					var o = new Dictionary<string, object>();
					foreach (string k in d.Keys) o[k] = Plain(d[k]);
					return o;
				case JsonType.Array:
					var l = new List<object>();
					for (int i = 0; i < d.Count; i++) l.Add(Plain(d[i]));
					return l;
				case JsonType.String: return (string)d;
				case JsonType.Int: return (long)(int)d;
				case JsonType.Long: return (long)d;
				case JsonType.Double: return (double)d;
				case JsonType.Boolean: return (bool)d;
				default: return null;
			}
		}
	}
}
