/*
 * Lets the player rate a level with stars. Instantiate stores the level before Show, which
 * preselects three stars. SelectStart records the chosen count and lights that many stars from the
 * start of etoiles. Confirm sends the count to analytics under the level's id, then closes through
 * Cancel, so the close callback runs whether or not a rating is confirmed.
 */
using UnityEngine;
using UnityEngine.UI ;

public class UI_NotationPopup : MonoBehaviour {

	public VoidDelegate OnCancel ;
    private LevelData currentLevel ;
    private int notation ;
    public Image[] etoiles ;
    public Sprite onSprite ;
    public Sprite offSprite ;

    public delegate void VoidDelegate();

    public static UI_NotationPopup Instantiate (LevelData _currentLevel, VoidDelegate _cancelCallback ) {
    	UI_NotationPopup popup = Instantiate(Resources.Load<UI_NotationPopup>("NotationPopup"));

        popup.transform.SetParent(PopupParent.GetPopupParent());
        popup.transform.localScale = new Vector3 (1, 1, 1);

        popup.currentLevel = _currentLevel ;
    	popup.Show(_cancelCallback) ;

    	return popup ;
    }

    public void Show ( VoidDelegate _callback ) {
		
    	OnCancel = _callback ;

		this.gameObject.SetActive(true);

        RectTransform rect = GetComponent<RectTransform>() ;
        rect.offsetMin = new Vector2 (0, 0);
        rect.offsetMax = new Vector2 (0, 0);

        SelectStart(3);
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

    public void SelectStart ( int _number ) {
        notation = _number ;
        ResetStars();
        // Stars at indices 0 to _number - 1 light up; SelectStart(2) turns on the first two and
        // leaves the rest off after ResetStars.
        for ( int i = 0 ; i < _number ; i++ ) {
            this.etoiles[i].sprite = this.onSprite;
        }
    }

    void ResetStars () {
        for ( int i = 0 ; i < this.etoiles.Length ; i++) {
            this.etoiles[i].sprite = this.offSprite ;
        }
    }

    public void Confirm () {
        GameAnalyticsManager.NewEvent("Gameplay:Levels:Rate:" + this.currentLevel.LevelId, notation);
        this.Cancel();
    }
}
