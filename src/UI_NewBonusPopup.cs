/*
 * Announces a new bonus in a popup whose image, message and button label are all supplied by the
 * caller. Instantiate loads the prefab, parents it under the popup parent and calls Show. Cancel
 * runs the callback, if set, and then destroys the popup, so each call creates a fresh instance.
 */
using UnityEngine;
using UnityEngine.UI ;

public class UI_NewBonusPopup : MonoBehaviour {

    public Image imageBonus;
    public Text message ;
    public Text btnText ;
	public VoidDelegate OnCancel ;

    public delegate void VoidDelegate();

    public static UI_NewBonusPopup Instantiate ( Sprite _image, string _message, string _btnValidText, VoidDelegate _cancelCallback ) {
    	UI_NewBonusPopup popup = Instantiate(Resources.Load<UI_NewBonusPopup>("NewBonusPopup"));

        popup.transform.SetParent(PopupParent.GetPopupParent());
        popup.transform.localScale = new Vector3 (1, 1, 1);

    	popup.Show(_image, _message, _btnValidText, _cancelCallback) ;

    	return popup ;
    }

    public void Show ( Sprite _image, string _message, string _btnText, VoidDelegate _callback ) {
    	RectTransform rect = GetComponent<RectTransform>() ;
        rect.offsetMin = new Vector2 (0, 0);
        rect.offsetMax = new Vector2 (0, 0);

        // The sprite is assigned as given; no resource lookup happens here.
        imageBonus.sprite = _image ;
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
