// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): fake null, lifecycle by reflection, SendMessage, Instantiate, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static implicit operator bool(Object o) { return Alive(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool aa = Alive(a), ba = Alive(b);
			if (!aa || !ba) return aa == ba;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Returns only the name, whereas Unity adds the type in parentheses, as in "Cube
		/// (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static Object Instantiate(Object original)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is Component comp ? comp.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = GameObject.CloneTree(source, map);
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) Engine.CopyFields(from, (Component)pair.Value, map);
			foreach (GameObject go in copy.transform.Tree().Select(t => t.gameObject))
				foreach (Component c in go.components.ToArray()) Engine.Wake(c);
			return map[original];
		}

		/// <summary>
		/// Destruction happens at once, with OnDisable and OnDestroy called inside this call,
		/// whereas Unity's Destroy waits until the end of the current frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (!Alive(obj)) return;
			if (obj is GameObject go)
			{
				go.transform.SetParent(null);
				foreach (Transform t in go.transform.Tree().Reverse().ToList()) t.gameObject.DestroyNow();
			}
			else if (obj is Component c)
			{
				c.gameObject.components.Remove(c);
				Engine.Sleep(c);
				if (c.awoken) Engine.Call(c, "OnDestroy");
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			// The root of any child passed in is marked, whereas Unity applies DontDestroyOnLoad
			// only to root objects and logs a warning when it is given a child.
			go.transform.root.gameObject.persistent = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.IsLive && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T t && (!(c is Behaviour b) || b.enabled)) return t;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool isAsset;
		internal bool persistent;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform, whereas Unity gives an ordinary GameObject a
			// plain Transform.
			transform = new RectTransform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool IsLive { get { return !destroyed && !transform.root.gameObject.isAsset; } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			var tree = transform.Tree().Select(t => t.gameObject).ToList();
			var before = tree.Select(g => g.activeInHierarchy).ToList();
			active = value;
			for (int i = 0; i < tree.Count; i++)
			{
				if (before[i] == tree[i].activeInHierarchy) continue;
				foreach (Component c in tree[i].components.ToArray())
					if (value) Engine.Wake(c); else Engine.Sleep(c);
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type needed in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (needed != null && GetComponent(needed) == null) AddComponent(needed);
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		public void SendMessage(string methodName, object value)
		{
			bool received = false;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
				received |= Engine.Call(b, methodName, value == null ? new object[0] : new[] { value }, true);
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.IsLive && go.activeInHierarchy && (go.name == name || go.transform.Path() == name)) return go;
			return null;
		}

		internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			// The copy keeps the source's name, whereas Unity's Instantiate adds "(Clone)" to it.
			var go = new GameObject(source.name) { active = source.active };
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType());
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, map).transform.SetParent(go.transform);
			return go;
		}

		internal void DestroyNow()
		{
			foreach (Component c in components.ToArray())
			{
				Engine.Sleep(c);
				if (c.awoken) Engine.Call(c, "OnDestroy");
				c.destroyed = true;
			}
			destroyed = true;
			Engine.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		internal bool awoken, enableCalled;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (value) Engine.Wake(this); else Engine.Sleep(this);
			}
		}
	}

	public class Coroutine
	{
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float waitUntil;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();
		internal List<Engine.Timer> timers = new List<Engine.Timer>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine();
			co.stack.Push(routine);
			coroutines.Add(co);
			Engine.Resume(this, co);
			return co;
		}

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			timers.Add(new Engine.Timer { method = methodName, due = Time.time + time, rate = repeatRate });
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Transform parent { get; private set; }

		public Transform root { get { return parent == null ? this : parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 position
		{
			// World position is the sum of the local positions up the parent chain and ignores
			// parent scale, whereas Unity also applies each parent's rotation and scale.
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}

		/// <summary>
		/// localPosition is kept, so the world position moves with the new parent, whereas Unity's
		/// one-argument SetParent keeps the world position and changes the local one.
		/// </summary>
		public void SetParent(Transform newParent)
		{
			if (parent != null) parent.children.Remove(this);
			parent = newParent;
			if (parent != null) parent.children.Add(this);
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		internal IEnumerable<Transform> Tree()
		{
			yield return this;
			foreach (Transform c in children.ToArray())
				foreach (Transform t in c.Tree()) yield return t;
		}

		internal string Path() { return parent == null ? gameObject.name : parent.Path() + "/" + gameObject.name; }
	}

	public class RectTransform : Transform { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	/// <summary>The engine internals behind the objects: the world, lifecycle calls, field copies, frames.</summary>
	internal static class Engine
	{
		internal class Timer { public string method; public float due, rate; }

		internal static List<GameObject> objects = new List<GameObject>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static MethodInfo Find(Type type, string name, int count)
		{
			string key = type.FullName + "." + name + "/" + count;
			if (methods.TryGetValue(key, out MethodInfo cached)) return cached;
			MethodInfo found = null;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);
			return methods[key] = found;
		}

		/// <summary>Calls a method by name as Unity does; an exception is logged, not thrown. Returns whether a receiver existed.</summary>
		internal static bool Call(Component target, string name, object[] args = null, bool convert = false)
		{
			args = args ?? new object[0];
			MethodInfo m = Find(target.GetType(), name, args.Length) ?? (args.Length == 1 ? Find(target.GetType(), name, 0) : null);
			if (m == null) return false;
			object[] actual = m.GetParameters().Length == 0 ? new object[0] : args;
			Type type = actual.Length == 1 ? m.GetParameters()[0].ParameterType : null;
			try
			{
				if (convert && type != null && actual[0] is IConvertible && !type.IsInstanceOfType(actual[0]))
					actual = new[] { !type.IsEnum ? Convert.ChangeType(actual[0], type) : actual[0] is string s ? Enum.Parse(type, s) : Enum.ToObject(type, actual[0]) };
				m.Invoke(target, actual);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (Exception e) when (convert) { Debug.LogException(e); }
			return true;
		}

		internal static void Wake(Component c)
		{
			if (!c.gameObject.IsLive || !c.gameObject.activeInHierarchy || c.destroyed) return;
			if (!c.awoken) { c.awoken = true; Call(c, "Awake"); }
			if (c is Behaviour b && b.enabled && !c.enableCalled && !c.destroyed) { c.enableCalled = true; Call(c, "OnEnable"); }
		}

		internal static void Sleep(Component c)
		{
			if (!c.enableCalled) return;
			c.enableCalled = false;
			if (c is MonoBehaviour m && !c.gameObject.activeInHierarchy) m.coroutines.Clear();
			Call(c, "OnDisable");
		}

		internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized)
						f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is UnityEventBase e) return e.CloneWith(map);
			if (value is Array a && value.GetType().GetElementType().IsSubclassOf(typeof(Object)))
			{
				var copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
				return copy;
			}
			return value;
		}

		internal static IEnumerable<MonoBehaviour> Running()
		{
			return objects.ToArray().Where(g => g.IsLive && g.activeInHierarchy)
				.SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray())
				.Where(b => b.enabled && b.awoken).ToList();
		}

		/// <summary>
		/// Only Start, Update, coroutines and Invoke timers run in a frame, whereas Unity also
		/// calls FixedUpdate and LateUpdate.
		/// </summary>
		internal static void Frame()
		{
			var running = Running();
			foreach (MonoBehaviour b in running)
				if (!b.started && !b.destroyed) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in running)
				if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
			foreach (MonoBehaviour b in objects.ToArray().Where(g => g.IsLive).SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()))
			{
				foreach (Coroutine co in b.coroutines.ToArray())
					if (!b.destroyed && Ready(co)) Resume(b, co);
				foreach (Timer t in b.timers.ToArray())
				{
					if (b.destroyed || Time.time < t.due) continue;
					if (t.rate < 0) b.timers.Remove(t); else t.due += t.rate;
					Call(b, t.method);
				}
			}
		}

		static bool Ready(Coroutine co)
		{
			if (co.wait is WaitForSeconds) return Time.time >= co.waitUntil;
			if (co.wait is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= co.waitUntil;
			if (co.wait is Coroutine inner) return inner.done;
			// Any other yielded value resumes on the next frame, so yield types that Unity
			// schedules at other points, such as WaitForEndOfFrame or WaitForFixedUpdate, are not
			// told apart here.
			return true;
		}

		internal static void Resume(MonoBehaviour owner, Coroutine co)
		{
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; co.stack.Clear(); }
				if (!more) { if (co.stack.Count > 0) co.stack.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.wait = current;
				if (current is WaitForSeconds w) co.waitUntil = Time.time + w.seconds;
				if (current is WaitForSecondsRealtime r) co.waitUntil = Time.realtimeSinceStartup + r.seconds;
				return;
			}
			co.done = true;
			owner.coroutines.Remove(co);
		}
	}
}
