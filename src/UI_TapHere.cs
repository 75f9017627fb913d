using UnityEngine;

/// <summary>
/// Tap hint of the tutorials. The object starts active in the scene so Awake can register it,
/// then hides itself until a tutorial step shows it.
/// </summary>
public class UI_TapHere : MonoBehaviour {

	public static UI_TapHere instance;

	void Awake(){
		instance = this;
		gameObject.SetActive(false);
	}

	public void Show(){
		gameObject.SetActive(true);
	}

	public void Hide(){
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Position in canvas units, relative to the anchors.
	/// </summary>
	public void SetPosition(float _x, float _y){
		GetComponent<RectTransform>().anchoredPosition = new Vector2(_x, _y);
	}
}
