// Stand-in for Unity's value types and small engine classes (Vector3, Color, Mathf, Random, assets, audio,
// legacy Animation, yield instructions, WWW.EscapeURL): no rendering and no sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return a + (b - a) * t;
		}

		public override string ToString() { return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")"; }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color white { get { return new Color(1, 1, 1, 1); } }

		public static Color Lerp(Color x, Color y, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}

		public override string ToString() { return "RGBA(" + r.ToString("F3") + ", " + g.ToString("F3") + ", " + b.ToString("F3") + ", " + a.ToString("F3") + ")"; }
	}

	public static class Mathf
	{
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Clamp01(float value) { return Math.Max(0f, Math.Min(1f, value)); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed) { rng = new System.Random(seed); }

		/// <summary>The upper bound is excluded; when max is not above min, min is returned.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		/// <summary>Both bounds are included, in either order.</summary>
		public static float Range(float min, float max) { return min + (max - min) * (float)(rng.Next(0, 1000001) / 1000000.0); }
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class TextAsset : Object
	{
		public string text;
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		/// <summary>Every clip this source was asked to play, in order (there is no sound).</summary>
		public List<string> played = new List<string>();

		public void Play() { played.Add(clip == null ? "(none)" : clip.name); }
		public void PlayOneShot(AudioClip oneShot) { played.Add(oneShot == null ? "(none)" : oneShot.name); }
	}

	public enum AnimationPlayMode { Stop = 0, Queue = 1, Mix = 2 }

	/// <summary>Legacy animation: there is no art, so every clip plays for clipLength seconds of game time.</summary>
	public class Animation : Behaviour
	{
		public float clipLength = 1f;
		float endTime = -1f;

		/// <summary>
		/// The animation name is ignored and true is always returned in this stub, unlike Unity,
		/// which returns false when the Animation has no clip of that name.
		/// </summary>
		public bool Play(string animation)
		{
			endTime = Time.time + clipLength;
			return true;
		}

		public bool Play(string animation, AnimationPlayMode mode)
		{
			if (mode == AnimationPlayMode.Queue && isPlaying) endTime += clipLength;
			else endTime = Time.time + clipLength;
			return true;
		}

		public bool isPlaying { get { return Time.time < endTime; } }
	}

	public enum KeyCode { Escape = 27 }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public enum SystemLanguage { Chinese = 6, English = 10, Unknown = 42, ChineseSimplified = 40, ChineseTraditional = 41 }

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForSecondsRealtime
	{
		internal float seconds;
		public WaitForSecondsRealtime(float time) { seconds = time; }
	}

	public class WWW
	{
		/// <summary>Spaces become "+", as in Unity.</summary>
		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
	}
}
