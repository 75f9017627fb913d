/*
 * Keeps a text label in step with the player's gold by subscribing to the gold-change event while
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Gold : MonoBehaviour {

	DataManager dataManager;

	public Text txtGoldNbr;

	void Awake()
	{
		dataManager = DataManager.GetInstance();
	}
	void OnEnable()
	{
		dataManager.PlayerData.OnCurrentGoldUpdate += UpdateGoldNumber;
		// The event reports only later changes, so the current value is drawn on each enable.
		UpdateGoldNumber(dataManager.PlayerData.CurrentGold);
	}
	void OnDisable()
	{
		dataManager.PlayerData.OnCurrentGoldUpdate -= UpdateGoldNumber;
	}

	void UpdateGoldNumber(int _number)
	{
		txtGoldNbr.text = _number.ToString();
	}
}
