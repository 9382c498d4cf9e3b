// Stand-in for the LeanTween tween plug-in: delayed calls and scale tweens advanced each frame by a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
	internal bool scales;
	internal GameObject target;
	internal Vector3 from, to;
	internal float time, passed;
	internal bool ignoreTimeScale, back;
	internal int legs = 1; // legs still to run; < 0 forever
	internal Action onComplete;

	public LTDescr setIgnoreTimeScale(bool ignore) { ignoreTimeScale = ignore; return this; }

	// loops there-and-backs; <= 0 forever.
	public LTDescr setLoopPingPong(int loops) { legs = loops <= 0 ? -1 : loops * 2; return this; }

	// False once the tween is over.
	internal bool Tick()
	{
		if (scales && target == null) return false;
		passed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float p = Mathf.Clamp01(passed / time);
		if (scales) target.transform.localScale = Vector3.Lerp(from, to, back ? 1 - p : p);
		if (p < 1) return true;
		if (legs < 0 || --legs > 0) { passed = 0; back = !back; return true; }
		if (onComplete != null) onComplete();
		return false;
	}
}

/// <summary>
/// Only delayed calls and linear scale tweens exist here, with no easing setter. The real LeanTween
/// offers many tween kinds and easing types.
/// </summary>
public static class LeanTween
{
	static Runner runner;

	public static LTDescr delayedCall(float delay, Action callback) { return Add(new LTDescr { time = delay, onComplete = callback }); }

	public static LTDescr scale(GameObject target, Vector3 to, float time)
	{
		return Add(new LTDescr { scales = true, target = target, from = target.transform.localScale, to = to, time = time });
	}

	static LTDescr Add(LTDescr tween)
	{
		if (runner == null)
		{
			var go = new GameObject("LeanTweenRunner");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<Runner>();
		}
		runner.tweens.Add(tween);
		return tween;
	}

	class Runner : MonoBehaviour
	{
		internal List<LTDescr> tweens = new List<LTDescr>();

		void Update()
		{
			foreach (var t in tweens.ToArray())
				if (!t.Tick()) tweens.Remove(t);
		}
	}
}
