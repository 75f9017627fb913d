/*
 * Panel listing the player's pending app requests, with one UI_MessageElement per request, built
 * on enable and destroyed on disable. The static open flag tells UI_MenuMap's back button that the
 * panel is up. Using a request asks FBParseConnector to delete it, and the callback then applies
 * its effect: a life gained, a life sent back, wood sent to a friend, or a friend's help counted
 * toward a social unlock. Last, the request leaves the data manager and its element leaves the
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UI_PanneauMessages : MonoBehaviour {

	public static bool open = false;

	private static UI_PanneauMessages instance = null;
	public static UI_PanneauMessages Instance { get { return instance; } }

	private DataManager dataManager;

	public UI_MessageElement prefabMessage;
	public Transform messagesParents;

	private List<UI_MessageElement> currentElements = new List<UI_MessageElement>();

	void Awake()
	{
		instance = this;

		gameObject.SetActive(false);

		dataManager = DataManager.GetInstance();
	}

	void OnEnable()
	{
		GenerateUIAppRequests();
		open = true;
	}
	void OnDisable()
	{
		// Clearing on disable means each opening rebuilds the list from dataManager.AppRequests.
		ResetUIMessages();
		open = false;
	}

	void GenerateUIAppRequests()
	{
		foreach (AppRequestData appRequest in dataManager.AppRequests)
		{
			currentElements.Add(GenerateMessage(appRequest));
		}
	}
	void ResetUIMessages()
	{
		foreach (UI_MessageElement element in currentElements)
		{
			Destroy(element.gameObject);
		}
		currentElements.Clear();
	}

	UI_MessageElement GenerateMessage(AppRequestData _appRequest)
	{
		UI_MessageElement newMessage = Instantiate(prefabMessage);
		newMessage.Init(this, _appRequest);
		newMessage.transform.SetParent(messagesParents);

		// SetParent keeps the world transform by default, which can change the local scale, so the
		// scale is reset to one after reparenting.
		newMessage.transform.localScale = new Vector3(1,1,1);

		return newMessage;
	}

	public void UseAppRequest(AppRequestData _appRequest)
	{
		//MessageBox : Vous avez déjà le maximum de vie
		if (_appRequest.requestType == "GiveLife" && dataManager.PlayerData.CurrentLifes == dataManager.PlayerData.MaxLifes)
		{
			// A life gift is refused at full lives. The request stays and can be used later.
			UI_YesPopup.Instantiate(
				TraductionManager.GetTrad("panneauMessages_maximumLifes"),
				TraductionManager.GetTrad("btn_valid"),
				null
				);
		}
		else
		{
			Debug.Log("Use : " + _appRequest.id);
			// Each callback keeps its own request, so a second use before the first answer is
			// applied on its own.
			FBParseConnector.GetInstance().FBDestroyAppRequest(_appRequest.id, _success => DestroyCompleted(_appRequest, _success));
		}
	}

	void DestroyCompleted(AppRequestData _appRequest, bool _success)
	{
		Debug.Log("App request destroyed with success : " + _appRequest.id);

		#region Messages AppRequests
		//Cherche le type de request et fait l'action necessaire
		// The element is looked up by id while the panel is open; once closed, it has none.
		UI_MessageElement ui = open ? GetUIMessageElementByAppRequestId(_appRequest.id) : null;
		if (_appRequest.requestType == "GiveLife")
		{
			Debug.Log("GiveLife");
			dataManager.PlayerData.IncrementLifes();
			dataManager.SaveData();

			//On soustrait 1 au actuel dans la quantity
			int quantityVie = int.Parse(_appRequest.appRequestParse["quantity"].ToString()) - 1;

			//Si la quantity == 0 on delete sinon on update la quantity
			if (quantityVie <= 0)
			{
				// Each request holds a quantity of lives, and one is used per press. For example,
				// 3 becomes 2 and is saved, while 1 becomes 0 and the record is deleted.
				_appRequest.appRequestParse.DeleteAsync();
			}
			else
			{
				_appRequest.appRequestParse["quantity"] = quantityVie;
				_appRequest.appRequestParse.SaveAsync();
			}
		}
		else if (_appRequest.requestType == "AskForLife")
		{
			Debug.Log("AskForLife");
			// Answering a life request sends a life back to its sender. The request's quantity is
			// then used up as for GiveLife.
			FBParseConnector.GetInstance().FBGiveLife(_appRequest.fromId, TraductionManager.GetTrad("facebook_giveLife"), null);

			//ON FAIT COMME SI C'ETAIT UTILISE
			#region copyPastedFromGiveLife
			//On soustrait 1 au actuel dans la quantity
			int quantityVie = int.Parse(_appRequest.appRequestParse["quantity"].ToString()) - 1;

			//Si la quantity == 0 on delete sinon on update la quantity
			if (quantityVie <= 0)
			{
				_appRequest.appRequestParse.DeleteAsync();
			}
			else
			{
				_appRequest.appRequestParse["quantity"] = quantityVie;
				_appRequest.appRequestParse.SaveAsync();
			}
			#endregion
		}
		else if (_appRequest.requestType.Contains("AskForWood_"))
		{
			// The last four characters are the level id, e.g. "AskForWood_0012" gives 12. Because
			// AskForWood_ is checked first, such types never reach the GiveWood_ branch.
			string levelId = _appRequest.requestType.Substring(_appRequest.requestType.Length - 4, 4);
			Debug.Log("Friend ask for help for level " + levelId);

			int realLevel = int.Parse(levelId);

			FBParseConnector.GetInstance().FBGiveWood(_appRequest.fromId, realLevel, null);

			_appRequest.appRequestParse.DeleteAsync();
		}
		else if (_appRequest.requestType.Contains("GiveWood_"))
		{
			string levelId = _appRequest.requestType.Substring(_appRequest.requestType.Length - 4, 4);
			Debug.Log("Friend help you for level " + levelId);

			int realLevel = int.Parse(levelId);

			LevelData level = dataManager.GetLevelById(realLevel);

			//Si le niveau est verrouillé pour cet ami :
			if (level.SocialLock && !level.SocialUnlocked)
			{
				// Help counts only while the level is socially locked and not yet unlocked.
				// Otherwise the request is just deleted. Three or more helpers unlock the level
				// and empty the list.
				dataManager.PlayerData.AddHelpingFriend(_appRequest.fromId);

				if (dataManager.PlayerData.HelpingFriends.Count >= 3)
				{
					Debug.Log("Enough friends help you : level " + levelId + " is unlocked");

					//Enough people sent you help
					level.UnlockLevel();
					dataManager.PlayerData.ResetHelpingFriends();

					//Analytics
					ParseAnalyticsManager.TrackEventAsync("SocialUnlock", new Dictionary<string, string>() { { "levelId", levelId }, { "method", "friends" } });
					UnityAnalyticsManager.GetInstance().CustomEvent("SocialUnlock", new Dictionary<string, object>() { { "levelId", levelId }, { "method", "friends" } });
					GameAnalyticsManager.NewEvent("Social:SocialUnlock:LevelId:" + realLevel.ToString("000") + ":Friends");
					GameAnalyticsManager.NewEvent("Social:SocialUnlock:Friends");
				}

				dataManager.SaveData();
			}

			_appRequest.appRequestParse.DeleteAsync();
		}
		#endregion

		// This runs for every type. A type that matches no branch is removed only locally, with no
		// Parse delete.
		dataManager.RemoveAppRequest(_appRequest);
		// ui is null if the panel closed before the callback arrived, because ResetUIMessages has
		// already destroyed every element.
		if (ui != null)
		{
			currentElements.Remove(ui);
			Destroy(ui.gameObject);
		}

		Debug.Log("DestroyCompleted end");
	}

	UI_MessageElement GetUIMessageElementByAppRequestId(string _id)
	{
		// The first element whose request id matches. A miss is logged and gives null.
		List<UI_MessageElement> elementsFound = currentElements.Where(ui => ui.AppRequest.id == _id).ToList();
		if (elementsFound.Count > 0)
			return (elementsFound.First());
		else 
		{
			Debug.LogError("No ui apprequest with id : " + _id);
			return null;
		}
	}

	//Show Hide
	public void Show()
	{
		gameObject.SetActive(true);

		// The map buttons are hidden while the panel is open, and Hide brings them back.
		UI_MenuMap.Instance.HideLevelsButton();
		UI_MenuMap.Instance.HideSpecialButtons();
	}
	public void Hide()
	{
		gameObject.SetActive(false);

		UI_MenuMap.Instance.ShowLevelsButton();
		UI_MenuMap.Instance.ShowSpecialButtons();
	}
}
