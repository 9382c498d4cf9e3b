using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Starts the game as Unity would and reads typed commands, one a line, each followed by one frame:
/// `&lt;object&gt; &lt;method&gt; [argument]`, `click &lt;object&gt;`, `type &lt;input field&gt; &lt;text&gt;`, `wait &lt;seconds&gt;`, `key Escape`, `screen`, `quit`.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		GameBuilder.Start(args.Length > 0 ? args[0] : "save");
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string output = Run(line);
			if (output != null) Console.Write(output);
		}
		Application.Quit();
	}

	/// <summary>Runs one typed command and one frame; returns what `screen` prints, else null.</summary>
	public static string Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		string output = null;
		if (words.Length == 0) return null;
		if (words[0] == "quit") { Application.Quit(); return null; }
		if (words[0] == "screen") output = Screen();
		else if (words[0] == "wait" && words.Length > 1) EngineHost.Advance(float.Parse(words[1], CultureInfo.InvariantCulture));
		else if (words[0] == "key" && words.Length > 1) EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
		else if (words[0] == "type" && words.Length > 2) Find(words[1]).GetComponent<InputField>().text = words[2];
		else if (words.Length < 2) Debug.LogError("Unknown command: " + line);
		else
		{
			string name = words[0] == "click" ? line.Trim().Substring(6).Trim() : words[0];
			GameObject target = Find(name);
			if (target == null) Debug.LogError("No object " + name);
			else if (words[0] == "click") Click(target);
			else if (words.Length > 2) target.SendMessage(words[1], Parse(words[2]));
			else target.SendMessage(words[1]);
		}
		EngineHost.Step();
		return output;
	}

	/// <summary>An object by name, or by its path from its root; active objects first.</summary>
	public static GameObject Find(string nameOrPath)
	{
		return EngineHost.Objects.Where(g => g.name == nameOrPath || PathOf(g.transform) == nameOrPath)
			.OrderByDescending(g => g.activeInHierarchy).FirstOrDefault();
	}

	static void Click(GameObject target)
	{
		Button button = target.GetComponent<Button>();
		if (button == null || !target.activeInHierarchy || !button.interactable) Debug.LogWarning("Nothing to tap on " + target.name);
		else button.onClick.Invoke();
	}

	static object Parse(string text)
	{
		bool b;
		int i;
		float f;
		if (bool.TryParse(text, out b)) return b;
		if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
		if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		return text;
	}

	static string PathOf(Transform t) { return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name; }

	/// <summary>The scene name and the text of every active Text.</summary>
	public static string Screen()
	{
		var sb = new StringBuilder("Scene: " + SceneManager.GetActiveScene().name + "\n");
		foreach (GameObject go in EngineHost.Objects.Where(g => g.activeInHierarchy))
		{
			Text text = go.GetComponent<Text>();
			if (text != null && text.text.Length > 0) sb.Append(PathOf(go.transform) + ": " + text.text.TrimEnd('\n').Replace("\n", " | ") + "\n");
		}
		return sb.ToString();
	}
}
