// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): holders of what the
// game sets; nothing is drawn. Buttons are reached with the host's `press NAME METHOD`.
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; private set; }
		void OnEnable() { current = this; }
		void OnDisable() { if (current == this) current = null; }
		/// <summary>Taps reach the game world; buttons are pressed with the host's `press`.</summary>
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}

	public class StandaloneInputModule : UIBehaviour { }
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}
	public class Text : Graphic { public string text = ""; }
	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}
	public class Selectable : UIBehaviour { public bool interactable = true; }
	public class Button : Selectable { }
	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public float horizontalNormalizedPosition;
	}
	public class GridLayoutGroup : UIBehaviour { }
}
