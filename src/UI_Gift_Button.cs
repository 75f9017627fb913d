/*
 * Counts down to the player's next gift and lets a press claim it once the time is up. Update
 * redraws the label every frame from PlayerData, TakeGift checks the same remaining time again,
 * and the popup's close callback brings back the map buttons hidden when it opened.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UI_Gift_Button : MonoBehaviour 
{
	private DataManager dataManager;
	public Text countdown;

	void Awake()
	{
		dataManager = DataManager.GetInstance();
	}

	void Update()
	{
		TimeSpan remainingTime = dataManager.PlayerData.GetRemainingTimeBeforeGift();
		// Zero or negative remaining time means the gift is ready, so the translated text replaces
		// the timer.
		if (remainingTime.TotalMilliseconds <= 0)
		{
			countdown.text = TraductionManager.GetTrad("cadeau");
		}
		else
		{
			// Under a minute only seconds show, e.g. "45". Otherwise hours and minutes show, e.g.
			// 2h05m30s gives "02 : 05". Hours is the TimeSpan component, so whole days do not
			// appear.
			if (remainingTime.TotalMinutes < 1)
			{
				//Timer en secondes
				countdown.text = remainingTime.Seconds.ToString("00");
			}
			else
			{
				//Timer en heures
				countdown.text = remainingTime.Hours.ToString("00") + " : " + remainingTime.Minutes.ToString("00");
			}
		}
	}

	public void TakeGift()
	{
		//On empêche l'utilisation quand il reste du temps avant le prochain bonus
		TimeSpan remainingTime = dataManager.PlayerData.GetRemainingTimeBeforeGift();
		if (remainingTime.TotalMilliseconds <= 0)
		{
			UI_MenuMap.Instance.HideLevelsButton();
			UI_MenuMap.Instance.HideSpecialButtons();
			//On get le bonus
			BonusData bonusSelected = dataManager.GetGift();

			UI_GiftPopup.Instantiate(bonusSelected, HideGiftPopup);
		}
	}
	void HideGiftPopup()
	{
		UI_MenuMap.Instance.ShowLevelsButton();
		UI_MenuMap.Instance.ShowSpecialButtons();
	}
}
