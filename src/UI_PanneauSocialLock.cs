/*
 * Panel for a level behind a social lock, opened by a UI_Bridge with the level past it. Show
 * stores that level. The player can then ask friends for help through Facebook, or pay a fixed
 * gold price to unlock it at once. Portraits of up to three friends who already helped load
 * asynchronously into fixed slots. UI_MenuMap's back button reads the static open flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_PanneauSocialLock : MonoBehaviour {

	public static bool open = false;

	public Text txtcout;

	public Image[] portraits;

	private DataManager dataManager;

	private static UI_PanneauSocialLock instance = null;
	public static UI_PanneauSocialLock Instance { get { return instance; } }

	/// <summary>
	/// The price is fixed in code, and Awake writes it to the label once.
	/// </summary>
	private int unlockWorldPrice = 10;

	private LevelData lockedLevel;

	void Awake()
	{
		instance = this;

		gameObject.SetActive(false);

		dataManager = DataManager.GetInstance();

		txtcout.text = unlockWorldPrice.ToString();
	}

	void OnEnable()
	{
		open = true;
		// Portraits load again on each opening, since the helper list grows as GiveWood requests
		// are used.
		LoadFriendsPictures();
	}
	void OnDisable()
	{
		open = false;
	}

	public void LoadFriendsPictures()
	{
		// Only the first three helpers get a portrait, one callback per slot; later friends are
		// skipped. The slots are emptied first, so a level with fewer helpers shows no earlier ones.
		foreach (Image portrait in portraits)
			portrait.sprite = null;
		for (int i = 0; i < dataManager.PlayerData.HelpingFriends.Count; i++)
		{
			FriendData friendData = dataManager.GetFriendById(dataManager.PlayerData.HelpingFriends[i]);
			if (i == 0)
			{
				// Each slot has its own callback, so pictures that arrive in any order still land
				// in the right slot.
				OnlineTextureLoader.GetInstance().GetTexture(friendData.pictureUrl, OnGetPicturePortrait0);
			}
			else if (i == 1)
			{
				OnlineTextureLoader.GetInstance().GetTexture(friendData.pictureUrl, OnGetPicturePortrait1);
			}
			else if (i == 2)
			{
				OnlineTextureLoader.GetInstance().GetTexture(friendData.pictureUrl, OnGetPicturePortrait2);
			}
		}
	}

	void OnGetPicturePortrait0(Texture2D _picture)
	{
		if (portraits[0] != null)
		{
			// The sprite covers the whole texture, with a centred pivot.
			portraits[0].sprite = Sprite.Create(_picture, new Rect(0, 0, _picture.width, _picture.height), new Vector2(.5f, .5f));
		}
	}
	void OnGetPicturePortrait1(Texture2D _picture)
	{
		if (portraits[1] != null)
		{
			portraits[1].sprite = Sprite.Create(_picture, new Rect(0, 0, _picture.width, _picture.height), new Vector2(.5f, .5f));
		}
	}
	void OnGetPicturePortrait2(Texture2D _picture)
	{
		if (portraits[2] != null)
		{
			portraits[2].sprite = Sprite.Create(_picture, new Rect(0, 0, _picture.width, _picture.height), new Vector2(.5f, .5f));
		}
	}

	//Show Hide
	public void Show(LevelData _lockedLevel)
	{
		lockedLevel = _lockedLevel;

		gameObject.SetActive(true);

		UI_MenuMap.Instance.HideLevelsButton();
		UI_MenuMap.Instance.HideSpecialButtons();
	}
	public void Hide()
	{
		gameObject.SetActive(false);

		UI_MenuMap.Instance.ShowLevelsButton();
		UI_MenuMap.Instance.ShowSpecialButtons();
	}

	public void DemandeAide()
	{
		if (dataManager.GameLoadedOnline())
		{
			// When offline, the button starts a Facebook login instead, and the help request is
			// not sent by that press.
			FBParseConnector.GetInstance().FBAskForWood(lockedLevel.LevelId, DemandeAideCallback);
		}
		else
		{
			FBParseConnector.GetInstance().FBLogin();
		}
	}
	void DemandeAideCallback(bool _success, int _friendsNumber)
	{
		// On failure the panel stays open and nothing is tracked.
		if (_success)
		{
			ParseAnalyticsManager.TrackEventAsync("AskForHelp", new Dictionary<string, string>() { { "levelId", lockedLevel.LevelId.ToString() }, { "friendsNumber", _friendsNumber.ToString() } });
			UnityAnalyticsManager.GetInstance().CustomEvent("AskForHelp", new Dictionary<string, object>() { { "levelId", lockedLevel.LevelId.ToString() }, { "friendsNumber", _friendsNumber.ToString() } });
			// The level id is padded to three digits here, e.g. 12 becomes "012".
			GameAnalyticsManager.NewEvent("Social:AskForHelp:" + lockedLevel.LevelId.ToString("000"), _friendsNumber);
			Hide();
		}
	}

	public void AcheterBois()
	{
		// Gold is taken before the unlock. When the player is short, the gold popup opens and the
		// level stays locked.
		if (dataManager.PlayerData.CurrentGold >= unlockWorldPrice)
		{
			dataManager.PlayerData.IncreaseCurrentGold(-unlockWorldPrice);
			lockedLevel.UnlockLevel();

			// HelpingFriends is one list on PlayerData, not one per level, so it is emptied after
			// any unlock, as the GiveWood path does.
			dataManager.PlayerData.ResetHelpingFriends();
			dataManager.SaveData();

			Hide();

			// lockedLevel still holds the level after Hide, so the events can read its id.
			ParseAnalyticsManager.TrackEventAsync("SocialUnlock", new Dictionary<string, string>() { { "levelId", lockedLevel.LevelId.ToString() }, { "method", "pay" } });
			UnityAnalyticsManager.GetInstance().CustomEvent("SocialUnlock", new Dictionary<string, object>() { { "levelId", lockedLevel.LevelId.ToString() }, { "method", "pay" } });
			GameAnalyticsManager.NewEvent("Social:SocialUnlock:LevelId:" + lockedLevel.LevelId.ToString("000") + ":Paiement");
			GameAnalyticsManager.NewEvent("Social:SocialUnlock:Paiement");
		}
		else
		{
			//Message Pas assez d'or
			//Open panel to get more
			UI_MainMenu.Instance.ShowPopupGold();
		}
	}
}
