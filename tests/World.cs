using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world, fresh game singletons and its own data folder, then builds the game
/// with the example's builder, as the program does.
/// </summary>
public abstract class World : IDisposable
{
	protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected World()
	{
		Clear();
		Directory.CreateDirectory(Data);
	}

	void Clear()
	{
		EngineHost.Reset();
		foreach (FieldInfo f in typeof(GameData).Assembly.GetTypes().Select(t => t.GetField("SingleInstance")).Where(f => f != null))
			f.SetValue(null, Activator.CreateInstance(f.FieldType));
		TalkingDataGA.Sent.Clear();
		com.adjust.sdk.Adjust.Tracked.Clear();
		EngineHost.DataPath = Data;
	}

	/// <summary>Quits and starts the program again on the same data folder.</summary>
	protected void Restart()
	{
		Run("quit");
		Clear();
		Start();
	}

	/// <summary>Saves prefs as a previous run would have, before the game starts.</summary>
	protected void Save(Action<UserPref> change)
	{
		var pref = new UserPref();
		change(pref);
		IOManager.SingleInstance.SaveUserPref(pref);
	}

	/// <summary>Starts the game; with tutorialPlayed the Home screen stays.</summary>
	protected void Start(bool tutorialPlayed = true)
	{
		if (tutorialPlayed && !File.Exists(Path.Combine(Data, "UserPref.xml"))) Save(p => p.TutorialPlayed = true);
		GameBuilder.Start(Data);
	}

	protected static string Run(string line) { return Program.Run(line); }

	protected static UserPref Pref { get { return GameData.SingleInstance.CurrentUserPref; } }

	/// <summary>The prefs as saved on disk.</summary>
	protected UserPref Saved
	{
		get { return (UserPref)new XmlSerializer(typeof(UserPref)).Deserialize(new StringReader(File.ReadAllText(Path.Combine(Data, "UserPref.xml")))); }
	}

	protected static TDGAEvent[] Events(string name) { return TalkingDataGA.Sent.Where(e => e.Name == name).ToArray(); }

	protected static bool Logged(string text) { return EngineHost.Log.Any(l => l.Contains(text)); }

	public void Dispose()
	{
		EngineHost.Reset();
		Directory.Delete(Data, true);
	}
}
