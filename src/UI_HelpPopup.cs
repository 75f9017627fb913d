/*
 * Steps through a numbered tutorial in a popup. currentIndex starts at 1 and selects both the
 * translation key tuto_N and the sprite at N - 1 in tutoImages. Next advances the step and, once
 * it passes maxIndex, closes the popup through Cancel instead of drawing.
 */
using UnityEngine;
using UnityEngine.UI ;

public class UI_HelpPopup : MonoBehaviour {

	public VoidDelegate OnCancel ;
    public Text txtTuto ;
    public Image imageTuto ;
    public Sprite[] tutoImages ;
    private int currentIndex = 1 ;
    public int maxIndex = 4 ;

    public delegate void VoidDelegate();

    public static UI_HelpPopup Instantiate (VoidDelegate _cancelCallback ) {
    	UI_HelpPopup popup = Instantiate(Resources.Load<UI_HelpPopup>("HelpPopup"));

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

        UpdateVisual();

		this.gameObject.SetActive(true);
    }

    public void Next () {
        currentIndex++ ;
        // With maxIndex 4, pressing Next on step 4 makes the index 5, so the callback runs and the
        // popup is destroyed.
        if ( currentIndex > maxIndex ) {
            Cancel() ;
            return ;
        }
        UpdateVisual() ;
    }

    void UpdateVisual () {
        txtTuto.text = TraductionManager.GetTrad("tuto_" + currentIndex) ;
        imageTuto.sprite = tutoImages[currentIndex - 1] ;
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
