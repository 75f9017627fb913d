using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Booster shop: the price tiers of one booster, bought with gold. Opened from a booster of the
/// level panel that is locked or empty.
/// </summary>
public class UI_PanneauAchatBonus : MonoBehaviour
{
	public static bool open;

	private DataManager dataManager;

    public Text txtName;
    public Text txtDescription;

    /// <summary>
    /// One entry per price tier, in the order of BonusData.Prices; entries beyond the booster's
    /// tiers are hidden.
    /// </summary>
    public GameObject[] tiers;
    public Text[] txtTierQuantities;
    public Text[] txtTierPrices;

    BonusData currentBonus;

    static UI_PanneauAchatBonus instance = null;
    public static UI_PanneauAchatBonus Instance { get{ return instance; } }

    void Awake() {
        instance = this;
        gameObject.SetActive(false);

        dataManager = DataManager.GetInstance();
    }

	void OnEnable() {
    	open = true;
    }

    void OnDisable() {
    	open = false;
    }

    public void Show(BonusData _bonus){
        currentBonus = _bonus;

        txtName.text = TraductionManager.GetTrad("panneauAchatBonus_nom_" + currentBonus.Bonus);
        txtDescription.text = TraductionManager.GetTrad("panneauAchatBonus_descriptif_" + currentBonus.Bonus);

        for(int i = 0; i < tiers.Length; ++i){
            if(i < currentBonus.Prices.Count){
                txtTierQuantities[i].text = currentBonus.Prices[i].purchaseQuantity.ToString();
                txtTierPrices[i].text = currentBonus.Prices[i].price.ToString();
                tiers[i].SetActive(true);
            }
            else
                tiers[i].SetActive(false);
        }

    	gameObject.SetActive(true);

        UI_MenuMap.Instance.HideLevelsButton();
        UI_MenuMap.Instance.HideSpecialButtons();
    }

    /// <summary>
    /// The level panel stays open under this one, so the map buttons come back only without it.
    /// </summary>
    public void Hide(){
        gameObject.SetActive(false);

        if(!UI_PanneauLevel.open){
            UI_MenuMap.Instance.ShowLevelsButton();
            UI_MenuMap.Instance.ShowSpecialButtons();
        }
    }

    public void BuyTier1(){
        BuyTier(0);
    }

    public void BuyTier2(){
        BuyTier(1);
    }

    public void BuyTier3(){
        BuyTier(2);
    }

    void BuyTier(int _index){
        BonusPrices tier = currentBonus.Prices[_index];
        if(dataManager.PlayerData.CurrentGold >= tier.price) {
            dataManager.PlayerData.IncreaseCurrentGold(-tier.price);
            // Unlocked before the quantity changes, so the level panel's toggle sees both.
            currentBonus.UnlockBonus();
            currentBonus.IncreaseCurrentQuantity(tier.purchaseQuantity);
            dataManager.SaveData();

            Hide();

            ParseAnalyticsManager.TrackEventAsync("BuyBonus", new Dictionary<string, string>{{"bonus", currentBonus.Bonus.ToString()}, {"quantity", tier.purchaseQuantity.ToString()}});
			UnityAnalyticsManager.GetInstance().CustomEvent("BuyBonus", new Dictionary<string, object>{{"bonus", currentBonus.Bonus.ToString()}, {"quantity", tier.purchaseQuantity.ToString()}});
            GameAnalyticsManager.NewEvent("Monetic:BuyBonus:" + currentBonus.Bonus, tier.purchaseQuantity);
        }
        else{
            UI_MainMenu.Instance.ShowPopupGold();
        }
    }
}
