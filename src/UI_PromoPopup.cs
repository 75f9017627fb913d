/*
 * Presents a timed promotion and handles its purchase through InApp_Android. Show loads the promo
 * image and the store price for the SKU made of promotion followed by the id. Update redraws the
 * time left each frame from the player data fetched in Start. Buy starts the purchase: success
 * credits each of six bonus types, saves, reports to three analytics services and closes, while a
 * failure shows an error popup and leaves this one open. The static open flag follows OnEnable and
 * OnDisable.
 */
using UnityEngine;
using System.Collections.Generic ;
using UnityEngine.UI ;
using System;

public class UI_PromoPopup : MonoBehaviour {

    public Image imgPromo ;

    public Text txtRemainingTime ;
    public Text txtBtnBuy ;

	public VoidDelegate OnCancel ;

    /// <summary>
    /// Held after Show so Buy can rebuild the same product id.
    /// </summary>
    private int promoId ;

    private DataManager dataManager ;

    public delegate void VoidDelegate();

    void Start () {
        // Start runs before the first Update, so dataManager is set by the time the countdown is
        // drawn.
        dataManager = DataManager.GetInstance() ;
    }

    public static UI_PromoPopup Instantiate ( int _promoID, VoidDelegate _cancelCallback ) {
    	UI_PromoPopup popup = Instantiate(Resources.Load<UI_PromoPopup>("PromoPopup"));

        popup.transform.SetParent(PopupParent.GetPopupParent());
        popup.transform.localScale = new Vector3 (1, 1, 1);

    	popup.Show(_promoID, _cancelCallback) ;

    	return popup ;
    }

    void OnEnable () {
        open = true ;
    }
    void OnDisable () {
        open = false ;
    }

    public static bool open = false ;

    public void Show ( int  _promoID, VoidDelegate _callback ) {
    	RectTransform rect = GetComponent<RectTransform>() ;
        rect.offsetMin = new Vector2 (0, 0);
        rect.offsetMax = new Vector2 (0, 0);

        promoId = _promoID ;

        imgPromo.sprite = Resources.Load<Sprite>("promo_" + promoId);

        string sku = "promotion" + promoId ;
        string price = "price" ;
        // The price shown is whatever string the store wrapper returns for the SKU.
        price = InApp_Android.GetInstance().GetSkuPrice(sku);

        txtBtnBuy.text = TraductionManager.GetTrad("promo_buy") + " " + price ;

		OnCancel = _callback ;

		this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows seconds only when under a minute, and minutes with seconds otherwise, hours counted in
    /// the minutes: 1h 05m 07s reads "65 : 07".
    /// </summary>
    void Update () {
        TimeSpan remaining = dataManager.PlayerData.GetRemainingTimeBeforePromoEnd() ;
        // A finished or past promotion shows a plain 0 rather than a formatted time.
        if ( remaining.TotalMilliseconds <= 0 ) {
            txtRemainingTime.text = "0";
        } else {
            if ( remaining.TotalMinutes < 1 ) {
                this.txtRemainingTime.text = remaining.Seconds.ToString("00");
            } else {
                this.txtRemainingTime.text = ((int)remaining.TotalMinutes).ToString("00") + " : " + remaining.Seconds.ToString("00");
            }
        }
    }

    public void Buy () {
        string productId = "promotion" + promoId;
        // The same failure handler is passed for both error callbacks, so either error path shows
        // one error popup.
        InApp_Android.GetInstance().BuyProduct(productId, BuyPromoSuccess, BuyPromoFailed, BuyPromoFailed);
    }

    private void BuyPromoSuccess ( string _sku ) {
        // Splitting on promotion leaves the numeric suffix: promotion2 yields the single entry 2,
        // which is parsed as the integer 2.
        string[] resultSplit = _sku.Split(new string[]{ "promotion" }, StringSplitOptions.RemoveEmptyEntries) ;
        int idPromo = int.Parse(resultSplit[0]);
        int number = 1;
        // Promotion 2 grants three of each bonus; every other id grants one.
        if ( idPromo == 2 ) {
            number = 3 ;
        }
        BonusData bonus = dataManager.GetBonus(BonusData.BonusType.CraneDur);
        bonus.IncreaseCurrentQuantity(number) ;
        bonus = dataManager.GetBonus(BonusData.BonusType.Eclosion);
        bonus.IncreaseCurrentQuantity(number) ;
        bonus = dataManager.GetBonus(BonusData.BonusType.MultiplesLangues);
        bonus.IncreaseCurrentQuantity(number) ;
        bonus = dataManager.GetBonus(BonusData.BonusType.SuperLangue);
        bonus.IncreaseCurrentQuantity(number) ;
        bonus = dataManager.GetBonus(BonusData.BonusType.SuperVitesse);
        bonus.IncreaseCurrentQuantity(number) ;
        bonus = dataManager.GetBonus(BonusData.BonusType.Temps);
        bonus.IncreaseCurrentQuantity(number) ;
        // Saved once after all six increments, so the quantities are persisted together.
        dataManager.SaveData();
        // Analytics
        string evenement = "BuyPromo" ;
        Dictionary<string, string> dictionary = new Dictionary<string, string>();
        dictionary.Add("productId", _sku);
        ParseAnalyticsManager.TrackEventAsync (evenement, dictionary) ;
        UnityAnalyticsManager unityAnalytics = UnityAnalyticsManager.GetInstance() ;
        string idEventAnalytics = "BuyPromo" ;
        Dictionary<string, object> dictionnaryPourAnalytics = new Dictionary<string, object>() ;
        dictionnaryPourAnalytics.Add("productId", _sku) ;
        unityAnalytics.CustomEvent(idEventAnalytics, dictionnaryPourAnalytics);
        GameAnalyticsManager.NewEvent("Monetic:BuyPromo:"+_sku);
        // Closing runs the cancel callback as well, so callers see the same close path after a
        // purchase.
        this.Cancel();
    }

    private void BuyPromoFailed (string _error) {
        Debug.LogError("Erreur lors de l'achat : " + _error);
        // The error popup gets no callback and this popup stays open, so the player can retry or
        // cancel.
        UI_YesPopup.Instantiate(TraductionManager.GetTrad("panneauAchatOr_ErreurAchat"), TraductionManager.GetTrad("btn_valid"), null);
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
