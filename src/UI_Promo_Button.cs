/*
 * Counts down a running promotion on a button and hides the button when there is none.
 * PlayerData.HaveToShowPromo is read every frame: 2 opens the promo popup, other positive values
 * show the timer, and zero or less disables the object.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI_Promo_Button : MonoBehaviour 
{
	private DataManager dataManager;
	public Text countdown;

	void Awake()
	{
		dataManager = DataManager.GetInstance();
	}

	void Update()
	{
		int state = dataManager.PlayerData.HaveToShowPromo();
		if (state == 2)
		{
			// ShowPromo is called on every frame the state stays 2.
			ShowPromo();
		}
		else if (state > 0)
		{
			TimeSpan remainingTime = dataManager.PlayerData.GetRemainingTimeBeforePromoEnd();
			// Under a minute shows seconds; otherwise whole minutes, hours included, and seconds.
			if (remainingTime.TotalMinutes < 1)
			{
				//Timer en secondes
				countdown.text = remainingTime.Seconds.ToString("00");
			}
			else
			{
				//Timer en Minutes
				countdown.text = ((int)remainingTime.TotalMinutes).ToString("00") + " : " + remainingTime.Seconds.ToString("00");
			}
		}
		else
		{
			// Once the object is disabled, Update no longer runs, so the button stays hidden until
			// something enables it again.
			gameObject.SetActive(false);
		}
	}

	public void ShowPromo()
	{
		UI_MenuMap.Instance.HideLevelsButton();
		UI_MenuMap.Instance.HideSpecialButtons();
		// HidePromoPopup brings the map buttons back when the popup closes.
		UI_PromoPopup.Instantiate(dataManager.PlayerData.CurrentPromoId, HidePromoPopup);
	}
	void HidePromoPopup()
	{
		UI_MenuMap.Instance.ShowLevelsButton();
		UI_MenuMap.Instance.ShowSpecialButtons();
	}
}
