// Stand-in for Unity's event system (UnityEngine.EventSystems: UIBehaviour, EventSystem): whether the pointer is over UI is set by the host.
namespace UnityEngine.EventSystems
{
	/// <summary>Base of the UI components.</summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() => isActiveAndEnabled;
		public bool IsDestroyed() => this == null;
	}

	/// <summary>
	/// The UI event system. <see cref="current"/> is the first enabled one; if the scene has none, a plain one is
	/// made on first use (kept across scene loads). Whether the pointer is over UI is what the host sets in
	/// <see cref="pointerOverUI"/>.
	/// </summary>
	public class EventSystem : UIBehaviour
	{
		static EventSystem s_Current;

		/// <summary>Set by the host: the pointer (mouse or any touch) is over a UI element.</summary>
		public static bool pointerOverUI;

		public bool sendNavigationEvents = true;
		public int pixelDragThreshold = 10;
		GameObject m_Selected;

		public static EventSystem current
		{
			get
			{
				if (s_Current == null)
				{
					var go = new GameObject("EventSystem");
					DontDestroyOnLoad(go);
					s_Current = go.AddComponent<EventSystem>();
				}
				return s_Current;
			}
			set => s_Current = value;
		}

		public GameObject currentSelectedGameObject => m_Selected;
		public void SetSelectedGameObject(GameObject selected) => m_Selected = selected;

		public bool IsPointerOverGameObject() => pointerOverUI;
		public bool IsPointerOverGameObject(int pointerId) => pointerOverUI;

		void OnEnable()
		{
			if (s_Current == null) s_Current = this;
		}

		void OnDisable()
		{
			if (ReferenceEquals(s_Current, this)) s_Current = null;
		}
	}
}
