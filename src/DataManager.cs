using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using Parse;

/// <summary>
/// The game data (levels, boosters, gold products, gift) read from the GameData text asset, and the
/// player's save: PlayerPrefs on the device, and also the current ParseUser once the game is loaded
/// online. Kept across scene loads.
/// </summary>
public class DataManager : MonoBehaviour
{
	static DataManager Instance;

	public delegate void VoidDelegate();
	public VoidDelegate OnLocalDataLoaded;
	public VoidDelegate OnOnlineDataLoaded;
	public VoidDelegate OnGetFBFriendsParse;
	public VoidDelegate OnAppRequestUpdate;
	public VoidDelegate OnSavingOnlyLocal;
	public VoidDelegate OnSavingLocalAndOnline;

	List<LevelData> levels = new List<LevelData>();
	List<BonusData> bonuses = new List<BonusData>();
	Dictionary<string, object> products;
	List<BonusData.BonusType> giftBonuses = new List<BonusData.BonusType>();

	PlayerData playerData = new PlayerData();
	List<FriendData> friends = new List<FriendData>();
	List<AppRequestData> appRequests = new List<AppRequestData>();
	bool dataLoaded;
	bool loadedOnline;
	string unfinishedLevelStart;

	FBParseConnector connector;

	public PlayerData PlayerData { get { return playerData; } }
	public bool DataLoaded { get { return dataLoaded; } }
	public List<FriendData> Friends { get { return friends; } }
	public List<AppRequestData> AppRequests { get { return appRequests; } }

	public static DataManager GetInstance()
	{
		if (Instance == null)
		{
			GameObject go = GameObject.Find("DataManager");
			if (go == null)
			{
				go = new GameObject();
				go.name = "DataManager";
				go.AddComponent<DataManager>();
			}
			Instance = go.GetComponent<DataManager>();
		}
		return Instance;
	}

	/// <summary>
	/// The data and the local save are ready as soon as the object exists, since the screens read
	/// them from their Awake.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		LoadGameData();
		// A level left unfinished in the last run costs its life on the local save now, and on the
		// online save when it loads; each is saved at once.
		unfinishedLevelStart = PlayerPrefs.GetString("LevelStarted", null);
		LoadLocalData();
		if (unfinishedLevelStart != null)
			SaveData();

		connector = FBParseConnector.GetInstance();
		connector.OnReadyToStartGameOnline += LoadOnlineData;

		ParseAnalyticsManager.TrackAppOpenedAsync();
	}

	/// <summary>
	/// The load event waits one frame, so that the home screen, which listens from its Start, hears
	/// it. A Facebook session kept from an earlier run then takes the game online again.
	/// </summary>
	IEnumerator Start()
	{
		yield return null;
		dataLoaded = true;
		if (OnLocalDataLoaded != null)
			OnLocalDataLoaded();

		if (connector.FacebookLoggedIn)
			connector.FBLogin();
	}

	#region Load
	void LoadGameData()
	{
		TextAsset gameData = Resources.Load<TextAsset>("GameData");
		Dictionary<string, object> data = (Dictionary<string, object>)ToObject(JsonDocument.Parse(gameData.text).RootElement);

		foreach (Dictionary<string, object> record in (List<object>)data["levels"])
		{
			LevelData level = new LevelData();
			level.Init(record["levelId"].ToString(), record["worldId"].ToString(), record["sceneName"].ToString(), record["gameObjectiveType"].ToString(), record["starsObjectiveType"].ToString(), (List<object>)record["objectiveValues"], (List<object>)record["upgradableBonus"], record["socialLock"].ToString());
			levels.Add(level);
		}
		foreach (Dictionary<string, object> record in (List<object>)data["bonuses"])
		{
			BonusData bonus = new BonusData();
			bonus.Init(record["name"].ToString(), (List<object>)record["prices"]);
			bonuses.Add(bonus);
		}
		products = (Dictionary<string, object>)data["products"];
		foreach (object bonus in (List<object>)data["gift"])
		{
			giftBonuses.Add((BonusData.BonusType)Enum.Parse(typeof(BonusData.BonusType), bonus.ToString()));
		}
	}

	/// <summary>
	/// JSON in the shapes LevelData and BonusData take: Dictionary, List of object, string, long,
	/// double, bool.
	/// </summary>
	static object ToObject(JsonElement _element)
	{
		switch (_element.ValueKind)
		{
			case JsonValueKind.Object:
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				foreach (JsonProperty property in _element.EnumerateObject())
					dictionary.Add(property.Name, ToObject(property.Value));
				return dictionary;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in _element.EnumerateArray())
					list.Add(ToObject(item));
				return list;
			case JsonValueKind.String:
				return _element.GetString();
			case JsonValueKind.Number:
				long number;
				if (_element.TryGetInt64(out number))
					return number;
				return _element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	/// <summary>
	/// Every save writes Player_SaveId, so without it this is the first run.
	/// </summary>
	void LoadLocalData()
	{
		if (PlayerPrefs.HasKey("Player_SaveId"))
			playerData.LoadLocalData();
		else
			playerData.LoadDefaultData();

		foreach (LevelData level in levels)
		{
			string key = "Level_" + level.LevelId.ToString("0000");
			level.LoadPersonnalData(PlayerPrefs.GetInt(key + "_Score", 0), bool.Parse(PlayerPrefs.GetString(key + "_Unlocked", "False")));
		}
		foreach (BonusData bonus in bonuses)
		{
			bonus.LoadPersonnalData(bool.Parse(PlayerPrefs.GetString("Bonus_Unlocked_" + bonus.Bonus, "False")), PlayerPrefs.GetInt("Bonus_Quantity_" + bonus.Bonus, 0));
		}
	}

	void LoadOnlineData()
	{
		StartCoroutine(LoadOnline());
	}

	/// <summary>
	/// A user new on Parse has no save yet, so the local one goes up first. The boosters stay in
	/// PlayerPrefs, as the insect counts do.
	/// </summary>
	IEnumerator LoadOnline()
	{
		ParseUser user = ParseUser.CurrentUser;
		if (!user.ContainsKey("saveId"))
		{
			Task upload = SaveOnline();
			while (!upload.IsCompleted)
				yield return null;
		}
		else if (unfinishedLevelStart != null)
			PlayerPrefs.SetString("LevelStarted", unfinishedLevelStart);

		playerData.LoadOnlineData();
		Dictionary<string, object> scores = user.Get<Dictionary<string, object>>("scores");
		Dictionary<string, object> unlockedLevels = user.Get<Dictionary<string, object>>("unlockedLevels");
		foreach (LevelData level in levels)
		{
			string key = level.LevelId.ToString("0000");
			level.LoadPersonnalData(Convert.ToInt32(scores[key + "_Score"]), (bool)unlockedLevels[key + "_Unlocked"]);
		}

		loadedOnline = true;
		dataLoaded = true;
		if (unfinishedLevelStart != null)
		{
			unfinishedLevelStart = null;
			SaveData();
		}
		if (OnOnlineDataLoaded != null)
			OnOnlineDataLoaded();

		connector.GetFriends(OnGetFriends);
		connector.GetAppRequests(OnGetAppRequests);
	}

	void OnGetFriends(List<FriendData> _friends)
	{
		friends = _friends;
		if (OnGetFBFriendsParse != null)
			OnGetFBFriendsParse();
	}

	void OnGetAppRequests(List<AppRequestData> _appRequests)
	{
		appRequests = _appRequests;
		if (OnAppRequestUpdate != null)
			OnAppRequestUpdate();
	}

	public bool GameLoadedOnline()
	{
		return loadedOnline;
	}

	/// <summary>
	/// Goes back to the local save once Facebook and Parse are logged out; the connector fires
	/// OnFBParseLogoutFail otherwise.
	/// </summary>
	public void ManuallyLogOut()
	{
		connector.FBParseLogout(OnLogOut);
	}

	void OnLogOut()
	{
		loadedOnline = false;
		friends = new List<FriendData>();
		appRequests = new List<AppRequestData>();
		LoadLocalData();

		if (OnLocalDataLoaded != null)
			OnLocalDataLoaded();
		if (OnGetFBFriendsParse != null)
			OnGetFBFriendsParse();
		if (OnAppRequestUpdate != null)
			OnAppRequestUpdate();
	}
	#endregion

	#region Save
	public void SaveData()
	{
		playerData.SaveData();
		int totalScore = 0;
		foreach (LevelData level in levels)
		{
			string key = "Level_" + level.LevelId.ToString("0000");
			PlayerPrefs.SetInt(key + "_Score", level.PersonnalScore);
			PlayerPrefs.SetString(key + "_Unlocked", level.SocialUnlocked.ToString());
			totalScore += level.PersonnalScore;
		}
		foreach (BonusData bonus in bonuses)
		{
			PlayerPrefs.SetString("Bonus_Unlocked_" + bonus.Bonus, bonus.Unlocked.ToString());
			PlayerPrefs.SetInt("Bonus_Quantity_" + bonus.Bonus, bonus.CurrentQuantity);
		}
		PlayerPrefs.Save();

		// The leaderboard holds the sum of the best scores.
		SocialManager.SendBestScore(totalScore);

		if (loadedOnline)
		{
			SaveOnline();
			if (OnSavingLocalAndOnline != null)
				OnSavingLocalAndOnline();
		}
		else
		{
			if (OnSavingOnlyLocal != null)
				OnSavingOnlyLocal();
		}
	}

	/// <summary>
	/// Writes the columns PlayerData.LoadOnlineData reads, plus the levels' scores and unlocks keyed
	/// as FriendData reads them ("0007_Score", "0007_Unlocked").
	/// </summary>
	Task SaveOnline()
	{
		ParseUser user = ParseUser.CurrentUser;
		user.Username = playerData.Name;
		user["gender"] = playerData.Gender;
		user["birthday"] = playerData.Birthday;
		user["facebookId"] = playerData.FacebookId;
		user["pictureURL"] = playerData.PictureURL;
		user["currentLifes"] = playerData.CurrentLifes;
		user["currentGold"] = playerData.CurrentGold;
		user["lastLifeObtainedDate"] = playerData.LastLifeObtainedDate.ToString("o");
		user["saveId"] = playerData.SaveId;
		user["helpingFriends"] = new List<object>(playerData.HelpingFriends);
		user["purchasesNbr"] = playerData.PurchasesNbr;
		user["adsVideoSeenNbr"] = playerData.AdsVideoSeenNbr;
		user["adsPictureSeenNbr"] = playerData.AdsPictureSeenNbr;
		user["lastAdObtainedDate"] = playerData.LastAdObtainedDate.ToString("o");
		user["lastGiftObtainedDate"] = playerData.LastGiftObtainedDate.ToString("o");
		user["lastPromoShownDate"] = playerData.LastPromoShownDate.ToString("o");
		user["currentPromoId"] = playerData.CurrentPromoId;

		Dictionary<string, object> scores = new Dictionary<string, object>();
		Dictionary<string, object> unlockedLevels = new Dictionary<string, object>();
		foreach (LevelData level in levels)
		{
			string key = level.LevelId.ToString("0000");
			scores.Add(key + "_Score", level.PersonnalScore);
			unlockedLevels.Add(key + "_Unlocked", level.SocialUnlocked);
		}
		user["scores"] = scores;
		user["unlockedLevels"] = unlockedLevels;

		return user.SaveAsync();
	}
	#endregion

	#region Levels
	/// <summary>
	/// Null when no level has that id.
	/// </summary>
	public LevelData GetLevelById(int _levelId)
	{
		return levels.Find(l => l.LevelId == _levelId);
	}

	public LevelData GetLevelBySceneName(string _sceneName)
	{
		return levels.Find(l => l.SceneName == _sceneName);
	}

	/// <summary>
	/// The last level open to the player: the first one without a score, or the one before a social
	/// lock not lifted yet.
	/// </summary>
	public LevelData GetHigherLevel()
	{
		LevelData higherLevel = levels[0];
		foreach (LevelData level in levels)
		{
			if (IsLevelLocked(level))
				break;
			higherLevel = level;
		}
		return higherLevel;
	}

	/// <summary>
	/// A level opens once the level before it has a score; a social-locked level also waits for its
	/// unlock (friends' help or gold).
	/// </summary>
	public bool IsLevelLocked(LevelData _level)
	{
		LevelData previousLevel = GetLevelById(_level.LevelId - 1);
		if (previousLevel != null && previousLevel.PersonnalScore == 0)
			return true;
		return _level.SocialLock && !_level.SocialUnlocked;
	}
	#endregion

	#region Bonuses and products
	public BonusData GetBonus(BonusData.BonusType _bonusType)
	{
		return bonuses.Find(b => b.Bonus == _bonusType);
	}

	/// <summary>
	/// One booster drawn from the gift list is added, and the gift countdown starts again.
	/// </summary>
	public BonusData GetGift()
	{
		BonusData gift = GetBonus(giftBonuses[UnityEngine.Random.Range(0, giftBonuses.Count)]);
		gift.IncreaseCurrentQuantity(1);
		playerData.UpdateLastGiftObtainedDate();
		SaveData();
		return gift;
	}

	public int GetSkuGold(string _sku)
	{
		return Convert.ToInt32(((Dictionary<string, object>)products[_sku])["gold"]);
	}

	public string GetSkuReduction(string _sku)
	{
		return ((Dictionary<string, object>)products[_sku])["reduction"].ToString();
	}
	#endregion

	#region Friends
	public FriendData GetFriendById(string _facebookId)
	{
		return friends.Find(f => f.facebookId == _facebookId);
	}

	/// <summary>
	/// Of the friends who scored more than _personnalScore on the level, the one with the lowest
	/// score; null when no friend is ahead.
	/// </summary>
	public FriendData GetFriendForLevelWithJustHigherScore(int _levelId, int _personnalScore)
	{
		FriendData justHigher = null;
		foreach (FriendData friend in friends)
		{
			int score = friend.GetLevelScore(_levelId);
			if (score > _personnalScore && (justHigher == null || score < justHigher.GetLevelScore(_levelId)))
				justHigher = friend;
		}
		return justHigher;
	}

	public void RemoveAppRequest(AppRequestData _appRequest)
	{
		appRequests.Remove(_appRequest);
		if (OnAppRequestUpdate != null)
			OnAppRequestUpdate();
	}
	#endregion
}
