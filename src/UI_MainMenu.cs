/*
 * Decides what the main menu shows when its scene starts, from parameters left by the previous
 * scene: the home screen, or the level map focused on a level. A win can add a milestone reward,
 * and other results can add a rewarded-ad offer. Each reward, ad or gold popup is preceded by
 * hiding the map's level and special buttons, and every way of closing one ends in
 * OnHidePopupGold. It also runs the one-time game-services prompt and shows a waiting popup while
 * the connector logs in.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UI_MainMenu : MonoBehaviour {

	private static UI_MainMenu instance;

	private UI_Acceuil acceuil;
	private UI_MenuMap menuMap;
	private UI_Options options;
    private DataManager dataManager;
    private FBParseConnector connector;

    public Sprite[] bonusesIcons;

    public StandaloneInputModule standaloneInput;

	public static UI_MainMenu Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// Claims the static instance as soon as the component wakes. standaloneInput must be assigned
	/// in the Inspector, or this line throws.
	/// </summary>
	void Awake () {
		instance = this;
        dataManager = DataManager.GetInstance();
        connector = FBParseConnector.GetInstance();

        standaloneInput.enabled = false;
	}

	/// <summary>
	/// Unity runs every Awake in a scene before any Start, so panel singletons assigned in their
	/// Awake are available here.
	/// </summary>
	void Start () {
		acceuil = UI_Acceuil.Instance;
		menuMap = UI_MenuMap.Instance;
		options = UI_Options.Instance;


		AskForGameCenter();
        // Counts this menu visit toward the interstitial; ChartboostAdsManager decides whether an
        // ad actually appears.
        ChartboostAdsManager.GetInstance().ShowElement();


		string levelFinish = SceneLoader.GetParameter ("ShowLevelOnMap");
		string victory = SceneLoader.GetParameter ("Victory");
		// Only Victory is deleted here; ShowLevelOnMap is left in place.
		SceneLoader.DeleteParameter ("Victory");
		int iVictory = 0;
		// A missing or empty Victory counts as 0, which refocuses the map on the same level rather
		// than the next one.
		if (!string.IsNullOrEmpty (victory)) {
			iVictory = int.Parse (victory);
		}
		if (string.IsNullOrEmpty (levelFinish)) {
			acceuil.Show (true);
			options.ShowBtnOptions ();
		} else {
			// Victory 2 is the only value that grants milestone rewards. It focuses the next
			// level, e.g. finishing level 8 focuses level 9 and unlocks Temps.
			if (iVictory == 2) {
				int level = int.Parse (levelFinish);
				ShowMapAndFocusOnLevel (level + 1);

				// Keyed on the level just finished. Each bonus case unlocks the bonus, adds 3 to
				// its quantity and saves before the popup opens. Cases 5 to 23 use icons 0 to 6 in
				// order, so bonusesIcons needs at least seven entries.
				switch (level) {
				case 5:
					int goldReward = 30;
					UI_MenuMap.Instance.HideLevelsButton();
					UI_MenuMap.Instance.HideSpecialButtons();

					dataManager.PlayerData.IncreaseCurrentGold(goldReward);
					dataManager.SaveData();
					UI_NewBonusPopup.Instantiate(bonusesIcons[0], string.Format(TraductionManager.GetTrad("bonus_progression_5"),goldReward), TraductionManager.GetTrad("Merci"), OnHidePopupGold);
					break;
				case 8:
					UI_MenuMap.Instance.HideLevelsButton();
					UI_MenuMap.Instance.HideSpecialButtons();

					BonusData temps = dataManager.GetBonus(BonusData.BonusType.Temps);
					temps.UnlockBonus();
					temps.IncreaseCurrentQuantity(3);
					dataManager.SaveData();

					UI_NewBonusPopup.Instantiate(bonusesIcons[1],TraductionManager.GetTrad("bonus_progression_8"),TraductionManager.GetTrad("Merci"),OnHidePopupGold);
					break;
				case 10:
					// Level 10 shows the Facebook popup only to players not logged in to Parse;
					// otherwise the buttons are never hidden and nothing opens.
					if (!FBParseConnector.GetInstance().ParseLoggedIn) {
						UI_MenuMap.Instance.HideLevelsButton();
						UI_MenuMap.Instance.HideSpecialButtons();
						UI_FacebookPopup.Instantiate(OnHidePopupGold,OnHidePopupGold);
					}
					break;
				case 11:
					UI_MenuMap.Instance.HideLevelsButton();
					UI_MenuMap.Instance.HideSpecialButtons();

					BonusData langue = dataManager.GetBonus(BonusData.BonusType.MultiplesLangues);
					langue.UnlockBonus();
					langue.IncreaseCurrentQuantity(3);
					dataManager.SaveData();

					UI_NewBonusPopup.Instantiate(bonusesIcons[2],TraductionManager.GetTrad("bonus_progression_11"),TraductionManager.GetTrad("Merci"),OnHidePopupGold);
					break;
				case 14:
					UI_MenuMap.Instance.HideLevelsButton();
					UI_MenuMap.Instance.HideSpecialButtons();

					BonusData vitesse = dataManager.GetBonus(BonusData.BonusType.SuperVitesse);
					vitesse.UnlockBonus();
					vitesse.IncreaseCurrentQuantity(3);
					dataManager.SaveData();

					UI_NewBonusPopup.Instantiate(bonusesIcons[3],TraductionManager.GetTrad("bonus_progression_14"),TraductionManager.GetTrad("Merci"),OnHidePopupGold);
					break;
				case 17:
					UI_MenuMap.Instance.HideLevelsButton();
					UI_MenuMap.Instance.HideSpecialButtons();

					BonusData superLangue = dataManager.GetBonus(BonusData.BonusType.SuperLangue);
					superLangue.UnlockBonus();
					superLangue.IncreaseCurrentQuantity(3);
					dataManager.SaveData();

					UI_NewBonusPopup.Instantiate(bonusesIcons[4],TraductionManager.GetTrad("bonus_progression_17"),TraductionManager.GetTrad("Merci"),OnHidePopupGold);
					break;
				case 20:
					UI_MenuMap.Instance.HideLevelsButton();
					UI_MenuMap.Instance.HideSpecialButtons();

					BonusData crane = dataManager.GetBonus(BonusData.BonusType.CraneDur);
					crane.UnlockBonus();
					crane.IncreaseCurrentQuantity(3);
					dataManager.SaveData();

					UI_NewBonusPopup.Instantiate(bonusesIcons[5],TraductionManager.GetTrad("bonus_progression_20"),TraductionManager.GetTrad("Merci"),OnHidePopupGold);
					break;
				case 23:
					UI_MenuMap.Instance.HideLevelsButton();
					UI_MenuMap.Instance.HideSpecialButtons();

					BonusData eclosion = dataManager.GetBonus(BonusData.BonusType.Eclosion);
					eclosion.UnlockBonus();
					eclosion.IncreaseCurrentQuantity(3);
					dataManager.SaveData();

					UI_NewBonusPopup.Instantiate(bonusesIcons[6],TraductionManager.GetTrad("bonus_progression_23"),TraductionManager.GetTrad("Merci"),OnHidePopupGold);
					break;
				case 31:
					UI_MenuMap.Instance.HideLevelsButton();
					UI_MenuMap.Instance.HideSpecialButtons();
					// Level 31 asks for a rating; accepting goes through NoterJeuAndroid, and both
					// answers end by restoring the buttons.
					UI_YesNoPopup.Instantiate(TraductionManager.GetTrad("bonus_progression_notation"), TraductionManager.GetTrad("noter"), TraductionManager.GetTrad("nonMerci"), NoterJeuAndroid, OnHidePopupGold);
					break;
				}
			} else if (iVictory == 1) {
				int level = int.Parse (levelFinish);
				ShowMapAndFocusOnLevel (level + 1);
                DemandeAffichagePub();
			} else if (iVictory == 0) {
				int level = int.Parse (levelFinish);
				ShowMapAndFocusOnLevel (level);
                DemandeAffichagePub();
			}
		}
	}

    /// <summary>
    /// Offers the rewarded ad only when the player data allows it. ObtainAdProposition is called as
    /// soon as the offer is made, whatever the player answers.
    /// </summary>
    private void DemandeAffichagePub()
    {
        if (dataManager.PlayerData.CanObtainAd())
        {
            dataManager.PlayerData.ObtainAdProposition();
            UI_MenuMap.Instance.HideLevelsButton();
            UI_MenuMap.Instance.HideSpecialButtons();
            // The message is formatted with the gold an ad pays, taken from
            // UI_PanneauAchatGold.AdsGoldEarned.
            UI_YesNoPopup.Instantiate(string.Format(TraductionManager.GetTrad("lookAd"), UI_PanneauAchatGold.AdsGoldEarned), TraductionManager.GetTrad("btn_valid"), TraductionManager.GetTrad("btn_cancel"), WantToSeeAd, RefuseAd);
        }
    }

    private void RefuseAd()
    {
        OnHidePopupGold();
        GameAnalyticsManager.NewEvent("Monetic:ShowAd:Refused");
    }

    /// <summary>
    /// Buttons are restored before the ad starts, and the acceptance is logged through
    /// GameAnalyticsManager, which skips debug builds.
    /// </summary>
    private void WantToSeeAd()
    {
        OnHidePopupGold();
        UI_PanneauAchatGold.ShowAd();
        GameAnalyticsManager.NewEvent("Monetic:ShowAd:Accepted");
    }

    void NoterJeuUniRate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.CytaTix.GluttonLeon");
        OnHidePopupGold();
    }

    /// <summary>
    /// Opens the fixed rating URL, then restores the map buttons like the other popup callbacks.
    /// </summary>
    void NoterJeuAndroid()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.CytaTix.GluttonLeon");
        OnHidePopupGold();
    }

    /// <summary>
    /// The prompt appears at most once per device, tracked by PlayerPrefs strings parsed as
    /// booleans with "false" as default. Later launches log in silently only if GameCenterAutoLog
    /// was set by LogInGameCenter.
    /// </summary>
    void AskForGameCenter()
    {
        bool alreadyAsk = bool.Parse(PlayerPrefs.GetString("AskForGameCenter", "false"));
        bool autoLog = bool.Parse(PlayerPrefs.GetString("GameCenterAutoLog", "false"));
        if (!alreadyAsk)
        {
            string text = TraductionManager.GetTrad("popup_playgames");
            UI_YesNoPopup.Instantiate(text, TraductionManager.GetTrad("btn_valid"), TraductionManager.GetTrad("btn_cancel"), AcceptGameCenter, CancelGameCenter);
            // Marked as asked as soon as the prompt opens, so cancelling or ignoring it never
            // brings it back.
            PlayerPrefs.SetString("AskForGameCenter", "true");
        }
        else if (autoLog && !SocialManager.Logged)
        {
            SocialManager.Authenticate();
        }
    }

    void AcceptGameCenter()
    {
        LogInGameCenter();
    }

    void CancelGameCenter()
    {

    }

    /// <summary>
    /// The auto-login flag is set first, so even a failed authentication leads to silent attempts
    /// on later launches. When already logged in it just opens the achievements.
    /// </summary>
    public void LogInGameCenter()
    {
        PlayerPrefs.SetString("GameCenterAutoLog", "true");
        if (SocialManager.Logged)
        {
            SocialManager.ShowAchievments();
        }
        else
        {
            // Subscribes before calling Authenticate so a success raised during that call is not
            // missed.
            SocialManager.OnAuthSuccess += OnGameCenterLogInShowAchievment;
            SocialManager.Authenticate();
        }
    }

    void OnGameCenterLogInShowAchievment()
    {
        // Unsubscribes first so the handler runs once per login attempt and does not stack with
        // later LogInGameCenter calls.
        SocialManager.OnAuthSuccess -= OnGameCenterLogInShowAchievment;
        if (SocialManager.Logged)
        {
            SocialManager.ShowAchievments();

            // Each of levels 30, 60 and 90 with a score completes its chapter's achievement.
            if (dataManager.GetLevelById(30).PersonnalScore > 0)
            {
                SocialManager.CompleteAchievementEndChapterOne();
            }
            if (dataManager.GetLevelById(60).PersonnalScore > 0)
            {
                SocialManager.CompleteAchievementEndChapterTwo();
            }
            if (dataManager.GetLevelById(90).PersonnalScore > 0)
            {
                SocialManager.CompleteAchievementEndChapterThree();
            }
        }
    }

    /// <summary>
    /// Steps the id down until a level exists. If winning the last level asks for level + 1 and it
    /// has no data, the highest existing id below it is focused.
    /// </summary>
    void ShowMapAndFocusOnLevel(int _levelId)
    {
        LevelData levelData = DataManager.GetInstance().GetLevelById(_levelId);
        while (levelData == null)
        {
            _levelId--;
            levelData = DataManager.GetInstance().GetLevelById(_levelId);
        }

        menuMap.Show();
        options.ShowBtnOptions ();
        menuMap.FocusOnLevel(levelData);
    }

    /// <summary>
    /// The feedback hooks attach only if UI_FeedBackOnline exists at enable time; OnDisable repeats
    /// the same check so each += has its matching -=.
    /// </summary>
    void OnEnable()
    {
        if(UI_FeedBackOnline.Instance != null)
        {
            dataManager.OnSavingOnlyLocal += UI_FeedBackOnline.Instance.ShowOffline;
            dataManager.OnSavingLocalAndOnline += UI_FeedBackOnline.Instance.ShowOnline;
        }
        // Both login failures and the ready event close the waiting popup that LoginStart opens,
        // so it disappears whatever the outcome.
        connector.OnFacebookLoginFail += LoginEnd;
        connector.OnParseLoginFail += LoginEnd;
        connector.OnStartLogin += LoginStart;
        connector.OnReadyToStartGameOnline += LoginEnd;
    }

    void OnDisable()
    {
        if (UI_FeedBackOnline.Instance != null)
        {
            dataManager.OnSavingOnlyLocal -= UI_FeedBackOnline.Instance.ShowOffline;
            dataManager.OnSavingLocalAndOnline -= UI_FeedBackOnline.Instance.ShowOnline;
        }
        connector.OnFacebookLoginFail -= LoginEnd;
        connector.OnParseLoginFail -= LoginEnd;
        connector.OnReadyToStartGameOnline -= LoginEnd;
        connector.OnStartLogin -= LoginStart;
    }

    public void ShowPopupGold()
    {
        UI_MenuMap.Instance.HideLevelsButton();
        UI_MenuMap.Instance.HideSpecialButtons();
        UI_PanneauAchatGold.Instantiate(OnHidePopupGold);
    }

    void OnHidePopupGold()
    {
        // Restores the map buttons only when none of the four listed panels is still open, so
        // closing one popup does not expose the map under another.
        if (!UI_PanneauSocialLock.open && !UI_PanneauLifes.open && !UI_PanneauAchatBonus.open && !UI_PanneauLevel.open)
        {
            UI_MenuMap.Instance.ShowLevelsButton();
            UI_MenuMap.Instance.ShowSpecialButtons();
        }
    }

    #region Login

    void LoginStart()
    {
        UI_WaitingPopup.GetInstance(TraductionManager.GetTrad("btnConnect"));
    }

    void LoginEnd()
    {
        UI_WaitingPopup.Destroy();
    }

    #endregion
}
