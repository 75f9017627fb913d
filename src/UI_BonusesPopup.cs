/*
 * Shows a full-screen popup describing bonus boosters. The static Instantiate loads the prefab,
 * places it under the popup parent and calls Show, which stretches the popup, stores the close
 * callback and preselects the first entry of imagesBonus. SelectBonusBooster highlights one
 * booster and builds its description from translation keys derived from the GameObject's name.
 * Cancel runs the callback, then destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI ;
using System.Collections.Generic ;

public class UI_BonusesPopup : MonoBehaviour {

	public VoidDelegate OnCancel ;
    public Text textDescriptifBonusBooster;

    public List<Image> imagesBonus = new List<Image>();

    public delegate void VoidDelegate();

    public static UI_BonusesPopup Instantiate (VoidDelegate _cancelCallback ) {
    	UI_BonusesPopup popup = Instantiate(Resources.Load<UI_BonusesPopup>("BonusesPopup"));

        popup.transform.SetParent(PopupParent.GetPopupParent());
        // SetParent keeps world scale by default, so the local scale is reset to 1 after
        // reparenting.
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

        // Requires imagesBonus to hold at least one image.
        SelectBonusBooster(imagesBonus[0].gameObject);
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

    public void SelectBonusBooster (GameObject booster) {
        ResetImages();
        // ResetImages first restores every image to its plain sprite, so only this booster keeps
        // the _over variant; a GameObject named X loads logo_bonus_X_over.
        booster.GetComponent<Image>().sprite = Resources.Load<Sprite>("logo_bonus_" + booster.name + "_over");
        textDescriptifBonusBooster.text = TraductionManager.GetTrad("panneauAchatBonus_nom_" + booster.name) + "\n" + TraductionManager.GetTrad("popup_booster_" + booster.name) + "\n\n"
         + TraductionManager.GetTrad("popup_booster_booster") + "\n" + TraductionManager.GetTrad("panneauAchatBonus_descriptif_" + booster.name);
    }

    void ResetImages () {
        foreach ( Image img in imagesBonus) {
            img.sprite = Resources.Load<Sprite>("logo_bonus_" + img.gameObject.name);
        }
    }
}
