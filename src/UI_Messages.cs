/*
 * Shows the number of pending app requests on a label, refreshed by the data manager's update
 * event and once on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Messages : MonoBehaviour 
{
	DataManager dataManager;

	public Text messagesQuantity;

	public Button buttonMessages;

	void Awake()
	{
		dataManager = DataManager.GetInstance();
	}

	void OnEnable()
	{
		dataManager.OnAppRequestUpdate += UpdateQuantity;
		UpdateQuantity();
	}
	void OnDisable()
	{
		dataManager.OnAppRequestUpdate -= UpdateQuantity;
	}

	void UpdateQuantity()
	{
		messagesQuantity.text = dataManager.AppRequests.Count.ToString();
	}
}
