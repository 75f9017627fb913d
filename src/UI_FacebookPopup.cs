/*
 * Offers a Facebook login from a popup placed under the popup parent. ConnectToFacebook logs an
 * analytics event, calls the menu map's back button and the home screen's connect handler, runs
 * OnConnect and destroys the popup. Cancel logs its own event, runs OnCancel and destroys the
 * popup.
 */
using UnityEngine;

public class UI_FacebookPopup : MonoBehaviour {

	public VoidDelegate OnConnect ;
	public VoidDelegate OnCancel ;

    public delegate void VoidDelegate();

    public static UI_FacebookPopup Instantiate ( VoidDelegate _connectCallback, VoidDelegate _cancelCallback ) {
    	UI_FacebookPopup popup = Instantiate(Resources.Load<UI_FacebookPopup>("FacebookPopup"));

        popup.transform.SetParent(PopupParent.GetPopupParent());
        popup.transform.localScale = new Vector3 (1, 1, 1);

    	popup.Show(_connectCallback, _cancelCallback) ;

    	return popup ;
    }

    public void Show ( VoidDelegate _connectCallback, VoidDelegate _callback ) {
		
		OnConnect = _connectCallback ;
    	OnCancel = _callback ;

		// The object is activated before its RectTransform offsets are zeroed, and both happen
		// within this one call.
		this.gameObject.SetActive(true);

        RectTransform rect = GetComponent<RectTransform>() ;
        rect.offsetMin = new Vector2 (0, 0);
        rect.offsetMax = new Vector2 (0, 0);	
    }

	public void Cancel () {
		GameAnalyticsManager.NewEvent("Marketing:FacebookPopup:Cancel");
		if ( this.OnCancel != null ) {
			OnCancel () ;
		} 
		this.Hide() ;
	}

	void Hide () {
		this.gameObject.SetActive(false);
		Destroy(this.gameObject);
	}

	public void ConnectToFacebook () {
		GameAnalyticsManager.NewEvent("Marketing:FacebookPopup:Login");
        FBParseConnector fbParse = FBParseConnector.GetInstance();
        // UI_MenuMap and UI_Acceuil must already have instances, because their static Instance is
        // used here without a null check.
        UI_MenuMap.Instance.UseBackButton() ;
        UI_Acceuil.Instance.PressBtnFBConnect() ;
		if ( this.OnConnect != null ) {
			OnConnect () ;
		} 
		this.Hide() ;
	}
}
