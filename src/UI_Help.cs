using UnityEngine;

/// <summary>
/// Popup basique d'aide
/// </summary>
public class UI_Help : MonoBehaviour {
	/// <summary>
	/// Only switches the popup's game object on; nothing is refreshed.
	/// </summary>
	public void Show(){
		gameObject.SetActive (true);
	}

	public void Hide(){
		gameObject.SetActive (false);
	}
}
