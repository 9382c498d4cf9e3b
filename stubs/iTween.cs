// Stand-in for the iTween tween plug-in: each tween is a component on its target, run over scaled frames (linear easing).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInSine, easeInOutCubic, easeInBack, easeOutBack, easeOutElastic }
	public enum LoopType { none, loop, pingPong }

	static readonly List<iTween> running = new List<iTween>();

	string method, tweenName;
	Hashtable args;
	float time, delay, elapsed;
	LoopType loopType;
	bool isLocal, begun, reverse;
	object from, to; // float or Color (value), Vector3 (move, scale), null (shake)
	Action<object> onStart, onUpdate, onComplete;

	// Keys match case-insensitively.
	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale"); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }
	/// <summary>
	/// This adds a tween that changes nothing, because Apply sets no rotation for "shake", whereas
	/// iTween turns the target back and forth.
	/// </summary>
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, "shake"); }

	public static void StopByName(GameObject target, string name)
	{
		foreach (var t in running.ToArray())
			if (t.gameObject == target && t.tweenName == name) Destroy(t);
	}

	static void Launch(GameObject target, Hashtable args, string method)
	{
		var t = target.AddComponent<iTween>();
		t.method = method;
		t.args = args;
		t.tweenName = args["name"] as string;
		t.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		t.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		t.loopType = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;
		t.isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
		// Callbacks must be Action<object> delegates, so a method name given as a string, which
		// iTween sends to the target as a message, becomes null here and is never called.
		t.onStart = args["onstart"] as Action<object>;
		t.onUpdate = args["onupdate"] as Action<object>;
		t.onComplete = args["oncomplete"] as Action<object>;
		running.Add(t);
	}

	void Update()
	{
		if (!begun)
		{
			delay -= Time.deltaTime;
			if (delay > 0) return;
			begun = true;
			Begin();
			if (onStart != null) onStart(Value(0));
			elapsed = -delay - Time.deltaTime; // keeps the time run past the delay
		}
		elapsed += Time.deltaTime;
		float p = Mathf.Clamp01(elapsed / time);
		object v = Apply(reverse ? 1 - p : p);
		if (p < 1) return;
		elapsed = 0;
		reverse = loopType == LoopType.pingPong && !reverse;
		if (loopType == LoopType.none) Destroy(this);
		if (onComplete != null) onComplete(v);
	}

	// Start values are taken when the delay has passed, as iTween does.
	void Begin()
	{
		if (method == "value")
		{
			from = Num(args["from"]);
			to = Num(args["to"]);
		}
		else if (method != "shake")
		{
			Vector3 v = method == "scale" ? transform.localScale : isLocal ? transform.localPosition : transform.position;
			from = v;
			if (args.ContainsKey("x")) v.x = Convert.ToSingle(args["x"]);
			if (args.ContainsKey("y")) v.y = Convert.ToSingle(args["y"]);
			if (args.ContainsKey("z")) v.z = Convert.ToSingle(args["z"]);
			to = v;
		}
	}

	static object Num(object o) { return o is Color ? o : Convert.ToSingle(o); }

	object Value(float k)
	{
		if (from is Color) return Color.Lerp((Color)from, (Color)to, k);
		if (from is Vector3) return Vector3.Lerp((Vector3)from, (Vector3)to, k);
		if (from is float) return Mathf.Lerp((float)from, (float)to, k);
		return null;
	}

	object Apply(float k)
	{
		object v = Value(k);
		if (method == "scale") transform.localScale = (Vector3)v;
		else if (method == "move" && isLocal) transform.localPosition = (Vector3)v;
		else if (method == "move") transform.position = (Vector3)v;
		if (onUpdate != null) onUpdate(v);
		return v;
	}

	void OnDestroy() { running.Remove(this); }
}
