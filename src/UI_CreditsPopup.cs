/*
 * Shows the credits popup: Instantiate loads the prefab, puts it under the popup parent and calls
 * Show, which stretches it over its parent and stores the close callback; Cancel runs that
 * callback, if any, and then destroys the popup.
 */
using UnityEngine;

public class UI_CreditsPopup : MonoBehaviour {

	public VoidDelegate OnCancel ;

    public delegate void VoidDelegate();

    public static UI_CreditsPopup Instantiate (VoidDelegate _cancelCallback ) {
    	UI_CreditsPopup popup = Instantiate(Resources.Load<UI_CreditsPopup>("CreditsPopup"));

        popup.transform.SetParent(PopupParent.GetPopupParent());
        popup.transform.localScale = new Vector3 (1, 1, 1);

    	popup.Show(_cancelCallback) ;

    	return popup ;
    }

    public void Show (VoidDelegate _callback ) {
    	RectTransform rect = GetComponent<RectTransform>() ;
        rect.offsetMin = new Vector2 (0, 0);
        rect.offsetMax = new Vector2 (0, 0);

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
