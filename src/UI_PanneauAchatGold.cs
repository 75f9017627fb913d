/*
 * Runs the gold shop popup. The static Instantiate builds it from a Resources prefab and calls
 * Show; Update then waits until the Android in-app inventory is loaded and creates one purchase
 * bar per product, and each bar calls BuyGold. Real-money products go through InApp_Android, while
 * the "ads" entry plays a rewarded video whose static callback grants gold. Hide, reached on
 * cancel or after a successful purchase, runs the OnCancel callback and destroys the popup.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections.Generic;

public class UI_PanneauAchatGold : MonoBehaviour
{
	private DataManager dataManager;
	/// <summary>
	/// Mirrors the enabled state through OnEnable and OnDisable.
	/// </summary>
	public static bool open;
    public UI_AchatBar prefabAchat;
    public Transform achatsParents;

    public delegate void VoidDelegate();
    public VoidDelegate OnCancel;

    /// <summary>
    /// Guards Update so the bars are built once, even though the inventory flag stays true on every
    /// later frame.
    /// </summary>
    private bool achatsGenerated = false;

    public static UI_PanneauAchatGold Instantiate(VoidDelegate _OnCancel)
    {
        UI_PanneauAchatGold newPopUp = Instantiate(Resources.Load<UI_PanneauAchatGold>("PopupAchatGold"));
        newPopUp.transform.SetParent(PopupParent.GetPopupParent());
        // SetParent keeps the world transform by default, which can change the local scale under a
        // scaled parent, so the scale is reset to 1.
        newPopUp.transform.localScale = new Vector3(1, 1, 1);

        newPopUp.Show(_OnCancel);
        return newPopUp;
    }

    void Awake() {
        dataManager = DataManager.GetInstance();
    }

    void OnEnable() {
    	open = true;
    }

    void OnDisable() {
    	open = false;
    }

    void Update(){
    	if(!achatsGenerated){
    		if(InApp_Android.GetInstance().InventoryLoaded)
    			GenerateAndroidAchatFromSKU();
    	}
    }

    void GenerateAndroidAchatFromSKU(){
    	InApp_Android inApp = InApp_Android.GetInstance();
    	// i runs from 1 to 8, giving "product1" to "product8"; the price string comes from the
    	// store, while the gold amount and reduction come from DataManager.
    	for(int i = 1; i < 9; ++i){
            string jsonId = "product" + i;
            string jsonPrice = inApp.GetSkuPrice(jsonId);
            GenerateAchat(i, jsonId, dataManager.GetSkuGold(jsonId).ToString(), jsonPrice, dataManager.GetSkuReduction(jsonId));
        }
    	achatsGenerated = true;
    }

    void GenerateDefault(){
        for (int i = 1; i < 9; ++i)
        {
            GenerateAchat(i,"product" + i, dataManager.GetSkuGold("product" + i).ToString(), (0.99f*i)+"€", dataManager.GetSkuReduction("product" + i));
        }
    }

    void GenerateAchat(int _index, string _identifiant, string _goldQuantity, string _monneyCost, string _reduction){
        UI_AchatBar newBar = Instantiate(prefabAchat);
        newBar.Init(this, _index, _identifiant, _goldQuantity, _monneyCost, _reduction);
        newBar.transform.SetParent(achatsParents);
        newBar.transform.localScale = new Vector3(1, 1, 1);
    }

	public void Show(VoidDelegate _OnCancel) {
		OnCancel = _OnCancel;
       	gameObject.SetActive(true);
       	GameAnalyticsManager.NewEvent("Monetic:ShowPanneauAchatGold");
	}

	public void Hide() {
		// OnCancel fires on every Hide, including the one after a successful purchase.
		if(OnCancel != null)
            OnCancel();
       	gameObject.SetActive(false);
       	// Deactivating first runs OnDisable, which clears open, before the object is destroyed.
       	Destroy(gameObject);
	}

	public void BuyGold(UI_AchatBar _purchaseElement) {
       	if(_purchaseElement.identifiant == "ads") {
            // Videos are limited by PlayerData.CanObtainAd; when it refuses, a one-button popup is
            // shown instead.
            if(dataManager.PlayerData.CanObtainAd()) {
                UnityAdsHelper.ShowAd("rewardedVideoZone", true, ShowAdCallback);
            }
            else {
                UI_YesPopup.Instantiate(TraductionManager.GetTrad("lookAdOnesDay"), TraductionManager.GetTrad("btn_valid"), null);
            }
        }
       	else{
            // Both trailing callbacks are PurchaseFailed, so either failure path shows the same
            // error popup.
            InApp_Android.GetInstance().BuyProduct(_purchaseElement.identifiant, BuyGoldSuccess, PurchaseFailed, PurchaseFailed);
        }
    }

    public static int AdsGoldEarned {
        get{ return adsGoldEarned; }
    }

    /// <summary>
    /// Gold credited for each completed rewarded video.
    /// </summary>
    static int adsGoldEarned = 2;

    public static void ShowAd(){
        UnityAdsHelper.ShowAd("rewardedVideoZone", true, ShowAdCallback);
    }

    /// <summary>
    /// Static so ShowAd can use it without a popup instance; only a finished video credits gold and
    /// saves, while skipped and failed results are only logged and tracked.
    /// </summary>
    public static void ShowAdCallback(ShowResult result) {
        switch (result){
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                DataManager.GetInstance().PlayerData.ObtainAd(adsGoldEarned);
                DataManager.GetInstance().SaveData();
                ParseAnalyticsManager.TrackEventAsync("ShowAdFinished");
				UnityAnalyticsManager.GetInstance().CustomEvent("ShowAdFinished", null);
                GameAnalyticsManager.NewEvent("Monetic:ShowAd:Finished");
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                ParseAnalyticsManager.TrackEventAsync("ShowAdSkipped");
				UnityAnalyticsManager.GetInstance().CustomEvent("ShowAdSkipped", null);
                GameAnalyticsManager.NewEvent("Monetic:ShowAd:Skipped");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                ParseAnalyticsManager.TrackEventAsync("ShowAdFailed");
				UnityAnalyticsManager.GetInstance().CustomEvent("ShowAdFailed", null);
                GameAnalyticsManager.NewEvent("Monetic:ShowAd:Failed");
                break;
        }
    }

    void BuyGoldSuccess(string _sku){
        // The gold amount is looked up from the SKU the store reports back, then credited and
        // saved before the analytics calls and closing.
        int quantity = dataManager.GetSkuGold(_sku);
        dataManager.PlayerData.BuyGold(quantity);
        dataManager.SaveData();

        ParseAnalyticsManager.TrackEventAsync("BuyGold", new Dictionary<string, string>{{"productId", _sku}});
		UnityAnalyticsManager.GetInstance().CustomEvent("BuyGold", new Dictionary<string, object>{{"productId", _sku}});
        GameAnalyticsManager.NewEvent("Monetic:BuyGold:ProductId");

        Hide();
    }

    void PurchaseFailed(string _error){ 
        Debug.LogError("Erreur lors de l'achat : " + _error);
        // The popup stays open after an error.
        UI_YesPopup.Instantiate(TraductionManager.GetTrad("panneauAchatOr_ErreurAchat"), TraductionManager.GetTrad("btn_valid"), null);
    }
}
