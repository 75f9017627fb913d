using UnityEngine;
using UnityEngine.UI ;

public class UI_WaitingPopup : MonoBehaviour {

    public Text message ;

    static UI_WaitingPopup currentPopup ;

    /// <summary>
    /// Reuses one shared popup; a second call only changes its message.
    /// </summary>
    public static UI_WaitingPopup GetInstance ( string _message ) {
        if ( currentPopup == null ) {
            UI_WaitingPopup waitingPopupPrefab = Resources.Load<UI_WaitingPopup>("WaitingPopup") ;
            currentPopup = Instantiate(waitingPopupPrefab);
            
            currentPopup.transform.SetParent(PopupParent.GetPopupParent());
            currentPopup.transform.localScale = new Vector3 (1, 1, 1);
        }

        currentPopup.Show(_message);

    	return currentPopup;
    }
    public void Show ( string _message ) {
        RectTransform rect = GetComponent<RectTransform>() ;
        rect.offsetMin = new Vector2 (0, 0);
        rect.offsetMax = new Vector2 (0, 0);

        message.text = _message ;

        this.gameObject.SetActive(true);
    }

	/// <summary>
	/// Assumes a popup exists, since currentPopup is not checked for null. The static reference is
	/// cleared, so a GetInstance in the same frame builds a new popup.
	/// </summary>
	public static void Destroy () {
		currentPopup.gameObject.SetActive(false);
		Destroy(currentPopup.gameObject);
		currentPopup = null;
	}
}
