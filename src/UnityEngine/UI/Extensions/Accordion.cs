namespace UnityEngine.UI.Extensions
{
	/// <summary>
	/// Unity adds these required components alongside this one when it is attached.
	/// </summary>
	[RequireComponent(typeof(VerticalLayoutGroup), typeof(ContentSizeFitter), typeof(ToggleGroup))]
	[AddComponentMenu("UI/Extensions/Accordion/Accordion Group")]
	public class Accordion : MonoBehaviour

	{
		public enum Transition
		{
			Instant,
			Tween
		}

		/// <summary>
		/// Transition mode for accordion panels.
		/// </summary>
		[SerializeField] 
		private Accordion.Transition m_Transition;

		/// <summary>
		/// Transition duration for accordion panel.
		/// </summary>
		[SerializeField]
		private float m_TransitionDuration = 0.3f;

		/// <summary>
		/// Transition mode for accordion panels.
		/// </summary>
		public Transition transition { get { return m_Transition; } set { m_Transition = value; } }

		/// <summary>
		/// Length of the Tween transition, 0.3 by default. The setter stores any value without a
		/// range check.
		/// </summary>
		public float transitionDuration { get { return m_TransitionDuration; } set { m_TransitionDuration = value; } }
	}
}
