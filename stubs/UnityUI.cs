// Stand-in for Unity's UI components (UnityEngine.UI) and UnityEvent (UnityEngine.Events): state only, no drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		/// <summary>Listeners wired as the inspector would: a target object, a method and an optional argument; copied by Instantiate.</summary>
		internal List<(Object target, MethodInfo method, object arg)> persistent = new List<(Object, MethodInfo, object)>();

		internal UnityEventBase CloneWith(Dictionary<Object, Object> map)
		{
			var copy = (UnityEventBase)Activator.CreateInstance(GetType());
			copy.persistent = persistent.Select(p => (map.TryGetValue(p.target, out Object t) ? t : p.target, p.method, p.arg)).ToList();
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveAllListeners() { listeners.Clear(); }

		/// <summary>Stand-in for the editor's persistent wiring: the delegate's target must be a UnityEngine.Object.</summary>
		public void AddPersistentListener(UnityAction call) { persistent.Add(((Object)call.Target, call.Method, null)); }

		public void AddPersistentListener<T>(UnityAction<T> call, T argument) { persistent.Add(((Object)call.Target, call.Method, argument)); }

		public void Invoke()
		{
			foreach (var p in persistent.ToArray())
				p.method.Invoke(p.target, p.method.GetParameters().Length == 0 ? null : new[] { p.arg });
			foreach (UnityAction a in listeners.ToArray()) a();
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	/// <summary>
	/// No pointer input reaches this button, so onClick fires only when code calls onClick.Invoke,
	/// and interactable changes nothing, whereas Unity's Button raises onClick on clicks only while
	/// it is interactable.
	/// </summary>
	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public bool interactable = true;
		public ButtonClickedEvent onClick { get { return m_OnClick; } }
	}

	public class InputField : MonoBehaviour
	{
		public string text = string.Empty;
	}

	public class Shadow : MonoBehaviour
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
	}

	public class CanvasScaler : MonoBehaviour
	{
		public float matchWidthOrHeight;
	}

	public class VerticalLayoutGroup : MonoBehaviour { }

	public class ContentSizeFitter : MonoBehaviour { }

	public class ToggleGroup : MonoBehaviour { }
}
