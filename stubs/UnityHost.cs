// Stand-in for the Unity engine's runtime services (Time, Input, Application, Screen, Debug, PlayerPrefs,
// Resources, SceneManager) and EngineHost, the stand-in-only entry point through which a host program or a
// test runs frames, presses keys, registers prefabs and scene builders, and resets the world.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static float FixedStep = 1f / 30f;
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage Language = SystemLanguage.English;
		public static bool QuitRequested;
		public static List<string> Log = new List<string>();
		public static List<string> OpenedUrls = new List<string>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static string dataPath = "save";

		public static string DataPath
		{
			get { return dataPath; }
			set { dataPath = value; PlayerPrefs.store = null; }
		}

		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

		public static void PressKey(KeyCode key) { pressed.Add(key); }

		/// <summary>Runs frames at the fixed step: a pending scene load, then Start, Update, coroutines and Invoke timers.</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames && !QuitRequested; i++)
			{
				down = pressed;
				pressed = new HashSet<KeyCode>();
				Time.frameCount++;
				Time.unscaledDeltaTime = FixedStep;
				Time.deltaTime = FixedStep * Time.timeScale;
				Time.time += Time.deltaTime;
				Time.unscaledTime += FixedStep;
				Time.realtimeSinceStartup += FixedStep;
				SceneManager.Apply();
				Engine.Frame();
				down.Clear();
			}
		}

		/// <summary>Runs frames until the given seconds of unscaled time have passed.</summary>
		public static void Advance(float seconds) { Step((int)Math.Ceiling(seconds / FixedStep - 0.001f)); }

		/// <summary>A prefab asset: it and the children parented under it get no lifecycle calls until Instantiate copies them.</summary>
		public static GameObject NewPrefab(string path)
		{
			var go = new GameObject(Path.GetFileName(path)) { isAsset = true };
			prefabs[path] = go;
			return go;
		}

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>Every object in the world (prefab assets left out).</summary>
		public static IEnumerable<GameObject> Objects { get { return Engine.objects.Where(g => g.IsLive).ToList(); } }

		/// <summary>Calls OnApplicationPause or OnApplicationQuit on every running script, as the device does.</summary>
		public static void SendApplicationEvent(string message, params object[] args)
		{
			foreach (MonoBehaviour b in Engine.Running()) Engine.Call(b, message, args);
		}

		/// <summary>An empty world: every object destroyed, prefabs, scenes, time, input, log and device cleared.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Engine.objects.ToArray()) if (!go.destroyed) go.DestroyNow();
			Engine.objects.Clear();
			prefabs.Clear();
			scenes.Clear();
			pressed.Clear();
			down.Clear();
			Log.Clear();
			OpenedUrls.Clear();
			QuitRequested = false;
			Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Language = SystemLanguage.English;
			SetScreen(1080, 1920);
			Time.Reset();
			SceneManager.Reset();
			PlayerPrefs.store = null;
			AndroidDevice.Reset();
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			timeScale = 1f;
			time = deltaTime = unscaledDeltaTime = unscaledTime = realtimeSinceStartup = 0f;
			frameCount = 0;
		}
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return EngineHost.down.Contains(key); }
	}

	public static class Screen
	{
		/// <summary>
		/// These are plain writable fields here, whereas in Unity Screen.width and Screen.height
		/// are read-only properties set by the device; EngineHost.SetScreen is how a host changes
		/// them.
		/// </summary>
		public static int width = 1080;
		public static int height = 1920;
	}

	public static class Application
	{
		public static NetworkReachability internetReachability { get { return EngineHost.Reachability; } }
		public static SystemLanguage systemLanguage { get { return EngineHost.Language; } }
		public static string persistentDataPath { get { return EngineHost.DataPath; } }

		public static void OpenURL(string url)
		{
			EngineHost.OpenedUrls.Add(url);
			Debug.Log("OpenURL " + url);
		}

		public static void Quit()
		{
			if (EngineHost.QuitRequested) return;
			EngineHost.SendApplicationEvent("OnApplicationQuit");
			EngineHost.QuitRequested = true;
			Debug.Log("Application.Quit");
		}
	}

	public static class Debug
	{
		static void Write(string line)
		{
			EngineHost.Log.Add(line);
			Console.WriteLine(line);
		}

		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }
		public static void LogException(Exception exception) { Write("Exception: " + exception.GetType().Name + ": " + exception.Message); }
	}

	/// <summary>Kept in playerprefs.json under Application.persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, JsonElement> store;

		static Dictionary<string, JsonElement> Store
		{
			get
			{
				if (store == null)
				{
					string file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
					store = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) : new Dictionary<string, JsonElement>();
				}
				return store;
			}
		}

		/// <summary>
		/// Every Set rewrites the whole file right away, whereas Unity keeps changes in memory
		/// until PlayerPrefs.Save is called or the application quits.
		/// </summary>
		static void Set(string key, object value)
		{
			Store[key] = JsonSerializer.SerializeToElement(value);
			Save();
		}

		static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(Path.Combine(Application.persistentDataPath, "playerprefs.json"), JsonSerializer.Serialize(Store));
		}

		public static bool HasKey(string key) { return Store.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Store.Remove(key)) Save(); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Store.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return Store.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Store.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
	}

	public static class Resources
	{
		/// <summary>A prefab the host registered, else a text asset from the build's Resources/ folder (no extension in the path).</summary>
		public static Object Load(string path)
		{
			if (EngineHost.prefabs.TryGetValue(path, out GameObject prefab)) return prefab;
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			// Any matching file comes back as a TextAsset holding its raw text, whatever its
			// extension, whereas Unity returns the type the file was imported as, such as a
			// texture for an image.
			return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		static string active = string.Empty;
		static string pending;

		public static Scene GetActiveScene() { return new Scene { name = active }; }

		/// <summary>Applied at the start of the next frame, as in Unity.</summary>
		public static void LoadScene(string sceneName) { pending = sceneName; }

		internal static void Apply()
		{
			if (pending == null) return;
			string name = pending;
			pending = null;
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.IsLive && go.transform.parent == null && !go.persistent) Object.Destroy(go);
			active = name;
			Debug.Log("Scene loaded: " + name);
			// A name with no registered builder still destroys the old scene's objects and becomes
			// the active name, whereas Unity logs an error and loads nothing for a scene that is
			// not in the build.
			if (EngineHost.scenes.TryGetValue(name, out Action builder)) builder();
		}

		internal static void Reset() { active = string.Empty; pending = null; }
	}
}
