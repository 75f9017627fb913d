/*
 * Runs the lives panel: Show offers a gold purchase of a refill only when the player has no lives,
 * and asking for or sending lives goes through FBParseConnector, starting a Facebook login instead
 * when the game was not loaded online. BuyLifes spends gold, refills, saves and closes, or opens
 * the gold shop when gold is short. Show and Hide also hide and restore the map buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_PanneauLifes : MonoBehaviour
{
	public static bool open;

	private DataManager dataManager;
    
    public GameObject btnAcheterVies;
    public Text txtCoutAchat;

    /// <summary>
    /// Gold cost of a refill, shown on the buy button and charged by BuyLifes.
    /// </summary>
    int fullLifePrice = 9;

    static UI_PanneauLifes instance = null;
    public static UI_PanneauLifes Instance { get{ return instance; } }

    void Awake() {
        instance = this;
        // Deactivated in Awake so the panel starts hidden while Instance is already set for
        // UI_PanneauLevel to call.
        gameObject.SetActive(false);

        dataManager = DataManager.GetInstance();
    }

	void OnEnable() {
    	open = true;
    }

    void OnDisable() {
    	open = false;
    }

    public void Show(){
    	gameObject.SetActive(true);

        // Only exactly zero lives shows the buy button.
        if(dataManager.PlayerData.CurrentLifes == 0 )
            btnAcheterVies.SetActive(true);
        else
            btnAcheterVies.SetActive(false);

        txtCoutAchat.text = fullLifePrice.ToString();
        
        UI_MenuMap.Instance.HideLevelsButton();
        UI_MenuMap.Instance.HideSpecialButtons();
    }

    public void Hide(){
        gameObject.SetActive(false);
        
        UI_MenuMap.Instance.ShowLevelsButton();
        UI_MenuMap.Instance.ShowSpecialButtons();
    }

    public void AskForLifes() {
		FBParseConnector.GetInstance().Log("AskForLifes => " + dataManager.GameLoadedOnline());
		if(dataManager.GameLoadedOnline()) {
			FBParseConnector.GetInstance().FBAskForLife(TraductionManager.GetTrad("facebook_askForLife"), AskForLifesEnd);
		}
		else {
			// Without an online game the request is not sent; only the login is started.
			FBParseConnector.GetInstance().FBLogin();
		}
	}

    void AskForLifesEnd(bool _success, int _friendsNumber) {
        Debug.Log("AskForLifesEnd " + _success);
        // Analytics are recorded only on success, with the number of friends asked.
        if(_success) {
            ParseAnalyticsManager.TrackEventAsync("AskForLife", new Dictionary<string, string>{{"friendsNumber", _friendsNumber.ToString()}});
            UnityAnalyticsManager.GetInstance().CustomEvent("AskForLife", new Dictionary<string, object>{{"friendsNumber", _friendsNumber.ToString()}});
            GameAnalyticsManager.NewEvent("Social:AskForLife", _friendsNumber);
        }
    }

    public void SendLifes() {
		FBParseConnector.GetInstance().Log("SendLifes => " + dataManager.GameLoadedOnline());
		if(dataManager.GameLoadedOnline()) {
			FBParseConnector.GetInstance().FBSendLife(TraductionManager.GetTrad("facebook_giveLife"), SendLifesEnd);
		}
		else {
			FBParseConnector.GetInstance().FBLogin();
		}
	}

	void SendLifesEnd(bool _succes) {
		Debug.Log("SendLifesEnd " + _succes);
	}
    
    public void BuyLifes(){
        if(dataManager.PlayerData.CurrentGold >= fullLifePrice) {
            dataManager.PlayerData.IncreaseCurrentGold(-fullLifePrice);
            // Adds MaxLifes to the current count rather than setting it.
            dataManager.PlayerData.IncreaseCurrentLifes(dataManager.PlayerData.MaxLifes);
            dataManager.SaveData();

            Hide();

            ParseAnalyticsManager.TrackEventAsync("BuyLifes");
			UnityAnalyticsManager.GetInstance().CustomEvent("BuyLifes", null);
            GameAnalyticsManager.NewEvent("Monetic:BuyLifes");
        }
        else{
            UI_MainMenu.Instance.ShowPopupGold();
        }
    }
}
