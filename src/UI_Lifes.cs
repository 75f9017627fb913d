/*
 * Shows the life count and, below the maximum, a minutes:seconds countdown to the next life. The
 * life-change event sets the count and a flag, and Update reads that flag every frame to write
 * either the timer or the translated full text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Lifes : MonoBehaviour 
{
	DataManager dataManager;
	
	public Text txtLifesNbr;
	public Text txtLifesTime;
	private bool showTime = false;
	
	void Awake()
	{
		dataManager = DataManager.GetInstance();
	}

	void OnEnable()
	{
		dataManager.PlayerData.OnCurrentLifesUpdate += UpdateLifesNumber;
		UpdateLifesNumber(dataManager.PlayerData.CurrentLifes);
	}
	void OnDisable()
	{
		dataManager.PlayerData.OnCurrentLifesUpdate -= UpdateLifesNumber;
	}

	void UpdateLifesNumber(int _number)
	{
		txtLifesNbr.text = _number.ToString();
		
		if (_number < dataManager.PlayerData.MaxLifes)
		{
			showTime = true;
		}
		else
		{
			txtLifesTime.text = TraductionManager.GetTrad("viesPlein");
			showTime = false;
		}
	}

	void Update()
	{
		if (showTime)
		{
			// Minutes is the TimeSpan component, so time beyond an hour does not appear in this
			// label.
			txtLifesTime.text = dataManager.PlayerData.GetRemainingTimeBeforeLife().Minutes + " : " + dataManager.PlayerData.GetRemainingTimeBeforeLife().Seconds.ToString("00");
		}
		else
		{
			txtLifesTime.text = TraductionManager.GetTrad("viesPlein");
		}
	}
}
