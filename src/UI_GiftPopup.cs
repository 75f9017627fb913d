/*
 * Shows a gift popup whose face image is the bonus logo for the given BonusData. It is placed
 * under the popup parent and closed by Cancel, which runs the callback and then destroys it. The
 * static open flag is raised in OnEnable and lowered in OnDisable, so it reads true while such a
 * popup is active.
 */
using UnityEngine;
using UnityEngine.UI ;

public class UI_GiftPopup : MonoBehaviour {

	public VoidDelegate OnCancel ;
	public static bool	open = false ;
    public Image face ;

    public delegate void VoidDelegate();

    void OnEnable () {
        open = true ;
    }

    void OnDisable () {
        open = false ;
    }

    public static UI_GiftPopup Instantiate ( BonusData _bonus, VoidDelegate _cancelCallback ) {
    	UI_GiftPopup popup = Instantiate(Resources.Load<UI_GiftPopup>("GiftPopup"));

        popup.transform.SetParent(PopupParent.GetPopupParent());
        popup.transform.localScale = new Vector3 (1, 1, 1);

    	popup.Show(_bonus, _cancelCallback) ;

    	return popup ;
    }

    public void Show ( BonusData _bonus, VoidDelegate _callback ) {
    	RectTransform rect = GetComponent<RectTransform>() ;
        rect.offsetMin = new Vector2 (0, 0);
        rect.offsetMax = new Vector2 (0, 0);

        // The sprite path is logo_bonus_ followed by the bonus's Bonus value as a string.
        face.sprite = Resources.Load<Sprite>("logo_bonus_" + _bonus.Bonus);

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
