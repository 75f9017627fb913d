/*
 * Asks a yes or no question in a popup whose message and two button labels come from the caller.
 * Valid and Cancel each run their own callback, skipping it when it is null, and then hide and
 * destroy the popup.
 */
using UnityEngine;
using UnityEngine.UI ;

public class UI_YesNoPopup : MonoBehaviour {

    public Text message ;
    public Text btnValidText ;
    public Text btnCancelText ;
	/// <summary>
	/// Either callback may be null; the matching method then only closes the popup.
	/// </summary>
	public VoidDelegate OnValid ;
	public VoidDelegate OnCancel ;

    public delegate void VoidDelegate();

    public static UI_YesNoPopup Instantiate ( string _message, string _btnValidText, string _btnCancelText, VoidDelegate _validCallback, VoidDelegate _cancelCallback ) {
    	UI_YesNoPopup popup = Instantiate(Resources.Load<UI_YesNoPopup>("YesNoPopup"));

        popup.transform.SetParent(PopupParent.GetPopupParent());
        popup.transform.localScale = new Vector3 (1, 1, 1);

    	popup.Show(_message, _btnValidText, _btnCancelText, _validCallback, _cancelCallback) ;

    	return popup ;
    }

    public void Show ( string _message, string _btnValidText, string _btnCancelText, VoidDelegate _validCallback, VoidDelegate _cancelCallback ) {
    	RectTransform rect = GetComponent<RectTransform>() ;
        rect.offsetMin = new Vector2 (0, 0);
        rect.offsetMax = new Vector2 (0, 0);

        message.text = _message ;
        btnValidText.text = _btnValidText ;
        btnCancelText.text = _btnCancelText ;

		OnValid = _validCallback ;
		OnCancel = _cancelCallback ;

		this.gameObject.SetActive(true);
    }

	public void Valid () {
		if ( this.OnValid != null ) {
			OnValid() ;
		} 
		this.Hide() ;
	}

	public void Cancel () {
		if ( this.OnCancel != null ) {
			OnCancel () ;
		} 
		this.Hide() ;
	}

	void Hide () {
		this.gameObject.SetActive(false);
		// Destroy takes effect at the end of the frame, while SetActive(false) hides the popup at
		// once.
		Destroy(this.gameObject);
	}
}
