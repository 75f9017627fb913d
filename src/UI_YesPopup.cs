/*
 * Shows a message with a single confirm button, both texts supplied by the caller. Instantiate
 * places a new copy under the popup parent, and Cancel runs the optional callback and then
 * destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI ;

public class UI_YesPopup : MonoBehaviour {

    public Text message ;
    public Text btnText ;
	/// <summary>
	/// Passing null, as UI_PromoPopup does for its purchase error, makes Cancel only close the
	/// popup.
	/// </summary>
	public VoidDelegate OnCancel ;

    public delegate void VoidDelegate();

    public static UI_YesPopup Instantiate ( string _message, string _btnValidText, VoidDelegate _cancelCallback ) {
    	UI_YesPopup popup = Instantiate(Resources.Load<UI_YesPopup>("YesPopup"));

        popup.transform.SetParent(PopupParent.GetPopupParent());
        popup.transform.localScale = new Vector3 (1, 1, 1);

    	popup.Show(_message, _btnValidText, _cancelCallback) ;

    	return popup ;
    }

    public void Show ( string _message, string _btnText, VoidDelegate _callback ) {
    	RectTransform rect = GetComponent<RectTransform>() ;
        rect.offsetMin = new Vector2 (0, 0);
        rect.offsetMax = new Vector2 (0, 0);

        message.text = _message ;
        btnText.text = _btnText ;

		OnCancel = _callback ;

		this.gameObject.SetActive(true);
    }

	public void Cancel () {
		if ( this.OnCancel != null ) {
			OnCancel () ;
		} 
		this.Hide() ;
	}

	void Hide () {
		this.gameObject.SetActive(false);
		Destroy(this.gameObject);
	}
}
