/*
 * Holds the player's profile, lives, gold, ad, gift and promo timers, and per-insect eat counts.
 * One of three loaders fills it: LoadLocalData from PlayerPrefs, LoadDefaultData from starting
 * values, or LoadOnlineData from the current Parse user, with insect counts still read from
 * PlayerPrefs. Each loader ends in CheckLifesState, which charges one life if a "LevelStarted"
 * pref is present, then adds lives regenerated since lastLifeObtainedDate. SaveData writes
 * everything back to PlayerPrefs. Lives stay within 0..maxLifes and refill one per
 * waitingMinutesForLife; life and gold changes are announced through OnCurrentLifesUpdate and
 * OnCurrentGoldUpdate.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Parse;
using static Insecte_Base;
using UnityEngine.Analytics;

public class PlayerData{
    #region Static Datas
    // Static Datas
    string name;
    string gender;
    string birthday;
    string facebookId;
    string pictureURL;
    int saveId;
    int currentLifes;
    int currentGold;
    int purchasesNbr;
    int adsVideoSeenNbr;
    int adsPictureSeenNbr;
    DateTime lastLifeObtainedDate;
    DateTime lastAdObtainedDate;
    DateTime lastGiftObtainedDate;
    DateTime lastPromoShownDate;

    int currentPromoId;

    List<string> helpingFriends;
    public PlayerData()
    {

    }

    #region getter / delegate
    public string Name { get { return name; } }
    public string Gender { get { return gender; } }
    public string Birthday { get { return birthday; } }
    public string FacebookId { get { return facebookId; } }
    public string PictureURL { get { return pictureURL; } }
    public int SaveId { get { return saveId; } }
    public int CurrentLifes { get { return currentLifes; } }
    public int CurrentGold { get { return currentGold; } }
    public int PurchasesNbr { get { return purchasesNbr; } }
    public int AdsVideoSeenNbr { get { return adsVideoSeenNbr; } }
    public int AdsPictureSeenNbr { get { return adsPictureSeenNbr; } }
    public DateTime LastLifeObtainedDate { get { return lastLifeObtainedDate; } }
    public DateTime LastAdObtainedDate { get { return lastAdObtainedDate; } }
    public DateTime LastGiftObtainedDate { get { return lastGiftObtainedDate; } }
    public DateTime LastPromoShownDate { get { return lastPromoShownDate; } }
    public int CurrentPromoId { get { return currentPromoId; } }
    public List<string> HelpingFriends { get { return helpingFriends; } }
    public int MaxLifes { get { return maxLifes; } }
    public int WaitingMinutesForGift { get { return waitingMinutesForGift; } }

    int promoDuration = 60; // en minutes
    int promoFrequency = 5760; // en minutes / 5760 = 4 jours
    int maxLifes = 5;
    /// <summary>
    /// One life is regained for each full 30 minutes after lastLifeObtainedDate; see
    /// GetLifesObtainedWaiting.
    /// </summary>
    int waitingMinutesForLife = 30;
    /// <summary>
    /// A gift becomes available 360 minutes (6 hours) after lastGiftObtainedDate.
    /// </summary>
    int waitingMinutesForGift = 360;

    Texture2D picture;
    public delegate void IntDelegate(int _amount);
    public IntDelegate OnCurrentLifesUpdate;
    public IntDelegate OnCurrentGoldUpdate;
    public delegate void PortraitDelegate(string _name, Texture2D _picture);
    public PortraitDelegate OnPortraitLoaded;
    #endregion

    #endregion

    #region Load datas
    /// <summary>
    /// Eat counts keyed by insect type. InitEatInsects reseeds the dictionary with eleven zero
    /// entries, and IncrementEatInsect can add further types.
    /// </summary>
    Dictionary<TypeInsect, int> eatInsects = new Dictionary<TypeInsect, int>();
    public void LoadLocalData()
    {
        Debug.Log("LoadLocalData");
        // The dates are stored in the round-trip format, which parses in any culture.
        lastLifeObtainedDate = DateTime.Parse(PlayerPrefs.GetString("LastLifeUpdateTime", DateTime.Now.ToString()));
        // The default is full lives. SetCurrentLifes clamps the value and notifies listeners
        // before CheckLifesState adjusts lives for elapsed time.
        SetCurrentLifes(PlayerPrefs.GetInt("Player_Lifes", maxLifes));
        SetCurrentGold(PlayerPrefs.GetInt("Player_Gold", 0));
        name = PlayerPrefs.GetString("Player_Name", string.Empty);
        gender = PlayerPrefs.GetString("Player_Gender", string.Empty);
        birthday = PlayerPrefs.GetString("Player_Birthday", string.Empty);
        facebookId = PlayerPrefs.GetString("facebookId", string.Empty);
        pictureURL = PlayerPrefs.GetString("pictureURL", string.Empty);
        saveId = PlayerPrefs.GetInt("Player_SaveId", 0);
        helpingFriends = new List<string>();
        // Only slots 0 to 2 are read, so at most three helping friends come back from a local
        // load.
        for (int i = 0; i < 3; i++)
        {
            if (PlayerPrefs.HasKey("HelpingFriend_" + i))
            {
                helpingFriends.Add(PlayerPrefs.GetString("HelpingFriend_" + i));
                Debug.Log("Helping friend " + PlayerPrefs.GetString("HelpingFriend_" + i));
            }
        }
        purchasesNbr = PlayerPrefs.GetInt("PurchasesNbr", 0);
        // The default is a day in the past, so CanObtainAd's 15-minute gate is already open on a
        // first run.
        lastAdObtainedDate = DateTime.Parse(PlayerPrefs.GetString("LastAdObtainedDate", DateTime.Now.AddDays(-1).ToString()));
        adsVideoSeenNbr = PlayerPrefs.GetInt("AdsVideoSeenNbr", 0);
        adsPictureSeenNbr = PlayerPrefs.GetInt("AdsPictureSeenNbr", 0);
        // The default is a day ago, and 1440 minutes is more than the 360-minute wait, so the
        // first gift is ready at once.
        lastGiftObtainedDate = DateTime.Parse(PlayerPrefs.GetString("LastGiftObtainedDate", DateTime.Now.AddDays(-1).ToString()));
        // Stored as a float pref, as SaveData writes it, and truncated back to an int.
        currentPromoId = (int)PlayerPrefs.GetFloat("currentPromoId", 0);
        // The default is 5745 minutes ago (5760 - 15). HaveToShowPromo needs more than 5760, so
        // the first promo starts about 15 minutes after a first run.
        lastPromoShownDate = DateTime.Parse(PlayerPrefs.GetString("LastPromoShownDate", DateTime.Now.AddMinutes(-promoFrequency + 15).ToString()));
        InitEatInsects();
        // Counts are read into a new dictionary instead of being written into eatInsects while its
        // keys are enumerated. Each count comes from a float pref named after the enum value.
        Dictionary<TypeInsect, int> newDic = new Dictionary<TypeInsect, int>();
        foreach (var item in eatInsects.Keys)
        {
            newDic.Add(item, (int)PlayerPrefs.GetFloat(item.ToString(), 0));
        }
        eatInsects = newDic;

        // Runs last because it needs currentLifes and lastLifeObtainedDate to be loaded.
        CheckLifesState();
    }
    public void LoadDefaultData()
    {
        Debug.Log("LoadDefaultData");
        lastLifeObtainedDate = DateTime.Now;
        SetCurrentLifes(maxLifes);
        SetCurrentGold(0);
        name = string.Empty;
        gender = string.Empty;
        birthday = string.Empty;
        facebookId = string.Empty;
        pictureURL = string.Empty;
        saveId = 0;
        helpingFriends = new List<string>();
        lastAdObtainedDate = DateTime.Now.AddDays(-1);
        lastGiftObtainedDate = DateTime.Now.AddDays(-1);
        currentPromoId = 0;
        lastPromoShownDate = DateTime.Now.AddMinutes(-promoFrequency + 15);
        InitEatInsects();

        CheckLifesState();
    }
    /// <summary>
    /// Sets the profile fields. If the birthday parses, it sends the birth year and then the gender
    /// ("male" or "female", anything else Unknown) to analytics. Any exception is swallowed, so a
    /// birthday that fails to parse also skips the gender report, while the fields stay set.
    /// </summary>
    public void InitFacebookData(string _name, string _gender, string _birthday, string _facebookId, string _pictureURL)
    {
        name = _name;
        gender = _gender;
        birthday = _birthday;
        facebookId = _facebookId;
        pictureURL = _pictureURL;
        if (birthday != null)
        {
            try
            {
                DateTime date = DateTime.Parse(birthday);
                UnityAnalyticsManager.GetInstance().SetUserBirthYear(date.Year);
                UnityEngine.Analytics.Gender sex = UnityEngine.Analytics.Gender.Unknown;
                if (gender == "male")
                    sex = UnityEngine.Analytics.Gender.Male;
                else if (gender == "female")
                    sex = UnityEngine.Analytics.Gender.Female;
                UnityAnalyticsManager.GetInstance().SetUserGender(sex);
            }
            catch (Exception)
            {

            }
        }
    }
    /// <summary>
    /// Clears the counts and seeds the eleven known insect types with zero, so each of them has a
    /// key before the loaders read prefs for it.
    /// </summary>
    void InitEatInsects()
    {
        eatInsects.Clear();
        eatInsects.Add(TypeInsect.Abeille, 0);
        eatInsects.Add(TypeInsect.Bourdon, 0);
        eatInsects.Add(TypeInsect.Coccinelle, 0);
        eatInsects.Add(TypeInsect.Fourmi, 0);
        eatInsects.Add(TypeInsect.Libellule, 0);
        eatInsects.Add(TypeInsect.Mouche, 0);
        eatInsects.Add(TypeInsect.Moucheron, 0);
        eatInsects.Add(TypeInsect.Moustique, 0);
        eatInsects.Add(TypeInsect.Papillon, 0);
        eatInsects.Add(TypeInsect.Scarabe, 0);
        eatInsects.Add(TypeInsect.Araignee, 0);
    }
    public void LoadOnlineData()
    {
        Debug.Log("LoadOnlineData");
        // The fields up to saveId are read without ContainsKey checks. The fields checked further
        // down are optional and keep their current values when the user lacks them.
        ParseUser user = ParseUser.CurrentUser;
        name = user.Username;
        gender = user["gender"].ToString();
        birthday = user["birthday"].ToString();
        facebookId = user["facebookId"].ToString();
        pictureURL = user["pictureURL"].ToString();
        SetCurrentLifes(int.Parse(user["currentLifes"].ToString()));
        SetCurrentGold(int.Parse(user["currentGold"].ToString()));
        lastLifeObtainedDate = DateTime.Parse(user["lastLifeObtainedDate"].ToString());
        saveId = int.Parse(user["saveId"].ToString());
        helpingFriends = new List<string>();
        if (user.ContainsKey("helpingFriends"))
        {
            IList<object> parseHelpingFriends = user.Get<List<object>>("helpingFriends");
            // Each list element is cast to string by the foreach.
            foreach (string item in parseHelpingFriends)
            {
                HelpingFriends.Add(item);
                Debug.Log("Helping friend " + item);
            }
        }
        if (user.ContainsKey("purchasesNbr"))
        {
            purchasesNbr = int.Parse(user["purchasesNbr"].ToString());
        }
        if (user.ContainsKey("adsVideoSeenNbr"))
        {
            adsVideoSeenNbr = int.Parse(user["adsVideoSeenNbr"].ToString());
        }
        if (user.ContainsKey("adsPictureSeenNbr"))
        {
            adsPictureSeenNbr = int.Parse(user["adsPictureSeenNbr"].ToString());
        }
        if (user.ContainsKey("lastAdObtainedDate"))
        {
            lastAdObtainedDate = DateTime.Parse(user["lastAdObtainedDate"].ToString());
        }
        if (user.ContainsKey("lastGiftObtainedDate"))
        {
            lastGiftObtainedDate = DateTime.Parse(user["lastGiftObtainedDate"].ToString());
        }
        if (user.ContainsKey("lastPromoShownDate"))
        {
            lastPromoShownDate = DateTime.Parse(user["lastPromoShownDate"].ToString());
        }
        if (user.ContainsKey("currentPromoId"))
        {
            currentPromoId = int.Parse(user["currentPromoId"].ToString());
        }
        // Insect counts come from local PlayerPrefs even on an online load.
        InitEatInsects();
        Dictionary<TypeInsect, int> newDic = new Dictionary<TypeInsect, int>();
        foreach (var item in eatInsects.Keys)
        {
            newDic.Add(item, (int)PlayerPrefs.GetFloat(item.ToString(), 0));
        }
        eatInsects = newDic;

        CheckLifesState();
    }
    #endregion

    /// <summary>
    /// Dates are written in round-trip ("o") format, which the loaders parse back.
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetInt("Player_Lifes", currentLifes);
        PlayerPrefs.SetString("LastLifeUpdateTime", lastLifeObtainedDate.ToString("o"));
        PlayerPrefs.SetInt("Player_Gold", currentGold);
        PlayerPrefs.SetString("Player_Name", name);
        PlayerPrefs.SetString("Player_Gender", gender);
        PlayerPrefs.SetString("Player_Birthday", birthday);
        PlayerPrefs.SetString("facebookId", facebookId);
        PlayerPrefs.SetString("pictureURL", pictureURL);
        // saveId grows by one on every save, before it is stored.
        saveId++;
        PlayerPrefs.SetInt("Player_SaveId", saveId);
        // Writes a slot per friend and removes the higher slots of an earlier, longer list, so
        // that the next local load reads back only these friends.
        for (int i = 0; i < helpingFriends.Count; i++)
        {
            PlayerPrefs.SetString("HelpingFriend_" + i, helpingFriends[i]);
        }
        for (int i = helpingFriends.Count; PlayerPrefs.HasKey("HelpingFriend_" + i); i++)
        {
            PlayerPrefs.DeleteKey("HelpingFriend_" + i);
        }
        PlayerPrefs.SetInt("PurchasesNbr", purchasesNbr);
        PlayerPrefs.SetString("LastAdObtainedDate", lastAdObtainedDate.ToString("o"));
        PlayerPrefs.SetInt("AdsVideoSeenNbr", adsVideoSeenNbr);
        PlayerPrefs.SetInt("AdsPictureSeenNbr", adsPictureSeenNbr);
        PlayerPrefs.SetString("LastGiftObtainedDate", lastGiftObtainedDate.ToString("o"));
        // Written as a float, which LoadLocalData truncates back to an int.
        PlayerPrefs.SetFloat("currentPromoId", currentPromoId);
        PlayerPrefs.SetString("LastPromoShownDate", lastPromoShownDate.ToString("o"));
        foreach (var item in eatInsects.Keys)
        {
            PlayerPrefs.SetFloat(item.ToString(), eatInsects[item]);
        }
    }

    #region LIFES MANAGEMENT
    // Change lifes values
    public void IncrementLifes()
    {
        IncreaseCurrentLifes(1);
    }
    /// <summary>
    /// The refill timer restarts only when a life is lost from full. Going from 5 to 4 stamps now,
    /// while going from 4 to 3 keeps the earlier start, so the next life still arrives 30 minutes
    /// after it.
    /// </summary>
    public void DecrementLifes()
    {
        int previousLifesNbr = currentLifes;
        IncreaseCurrentLifes(-1);
        if (previousLifesNbr == maxLifes)
        {
            lastLifeObtainedDate = DateTime.Now;
        }
    }
    public void IncreaseCurrentLifes(int _amount)
    {
        SetCurrentLifes(currentLifes + _amount);
    }
    /// <summary>
    /// Clamped to 0..maxLifes: 4 + 3 becomes 5 and -1 becomes 0. Listeners always receive the
    /// clamped value.
    /// </summary>
    void SetCurrentLifes(int _lifes)
    {
        _lifes = Mathf.Clamp(_lifes, 0, maxLifes);
        currentLifes = _lifes;
        if (OnCurrentLifesUpdate != null)
            OnCurrentLifesUpdate(currentLifes);
    }
    public void IncreaseCurrentGold(int _amount)
    {
        SetCurrentGold(currentGold + _amount);
    }
    /// <summary>
    /// Gold is not clamped, so a negative amount passed to IncreaseCurrentGold can take it below
    /// zero.
    /// </summary>
    void SetCurrentGold(int _gold)
    {
        currentGold = _gold;
        if (OnCurrentGoldUpdate != null)
            OnCurrentGoldUpdate(currentGold);
    }
    void CheckLifesState()
    {
        // A pending "LevelStarted" entry costs one life and is deleted, so it is charged only
        // once.
        if (PlayerPrefs.HasKey("LevelStarted"))
        {
            int previousLifesNbr = currentLifes;
            IncreaseCurrentLifes(-1);
            DateTime levelStarted = DateTime.Parse(PlayerPrefs.GetString("LevelStarted"));
            // As in DecrementLifes, the refill timer starts (at the level's start) only when the
            // life is lost from full; otherwise the running countdown is kept.
            if (previousLifesNbr == maxLifes)
            {
                lastLifeObtainedDate = levelStarted;
            }
            PlayerPrefs.DeleteKey("LevelStarted");
        }
        // Regeneration runs only below full lives; at full, the timer stays where it is.
        if (CurrentLifes < maxLifes)
        {
            GetLifesObtainedWaiting();
        }
    }
    void GetLifesObtainedWaiting()
    {
        TimeSpan timeSinceLastLifeObtained = DateTime.Now.Subtract(lastLifeObtainedDate);
        // The integer division counts whole periods only. After 75 minutes, 75 / 30 gives 2 lives,
        // the timer advances 60 minutes, and the remaining 15 minutes count toward the next life.
        // The timer advances by every earned period even when clamping drops some of the lives.
        int lifesEarned = (int)timeSinceLastLifeObtained.TotalMinutes / waitingMinutesForLife;
        IncreaseCurrentLifes(lifesEarned);
        lastLifeObtainedDate = lastLifeObtainedDate.AddMinutes(waitingMinutesForLife * lifesEarned);
    }
    /// <summary>
    /// Returns the time left before the next life. When that is zero or negative, due lives are
    /// granted first, but the returned value is still the one computed before the grant.
    /// </summary>
    public TimeSpan GetRemainingTimeBeforeLife()
    {
        TimeSpan timeSinceLastLifeObtained = DateTime.Now.Subtract(lastLifeObtainedDate);
        TimeSpan timeToWaitBeforeNextLife = new TimeSpan(0, waitingMinutesForLife, 0);
        timeToWaitBeforeNextLife = timeToWaitBeforeNextLife.Subtract(timeSinceLastLifeObtained);
        if (timeToWaitBeforeNextLife.TotalSeconds <= 0)
        {
            GetLifesObtainedWaiting();
        }
        return timeToWaitBeforeNextLife;
    }
    #endregion

    #region FRIENDS MANAGEMENT
    /// <summary>
    /// Ignores ids already in the list, so no friend appears twice.
    /// </summary>
    public void AddHelpingFriend(string _id)
    {
        if (!helpingFriends.Contains(_id))
        {
            helpingFriends.Add(_id);
        }
    }
    public void ResetHelpingFriends()
    {
        helpingFriends.Clear();
    }
    #endregion

    #region ADVERTISEMENT MANAGEMENT
    /// <summary>
    /// An ad is offered only when 15 minutes have passed since the last proposition and lives are
    /// not full.
    /// </summary>
    public bool CanObtainAd()
    {
        if (lastAdObtainedDate.AddMinutes(15) <= DateTime.Now && currentLifes < maxLifes)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public void ObtainAdProposition()
    {
        // Stamps the proposition time, which restarts the 15-minute gate in CanObtainAd.
        lastAdObtainedDate = DateTime.Now;
    }
    public void ObtainAd(int lifesValue)
    {
        adsVideoSeenNbr++;
        IncreaseCurrentLifes(lifesValue);
    }

    public void BuyGold(int _gold)
    {
        // Each call counts as one purchase, whatever the amount.
        purchasesNbr++;
        IncreaseCurrentGold(_gold);
    }
    #endregion

    #region GIFT MANAGEMENT
    public void LookAtAdsPicture()
    {
        adsPictureSeenNbr++;
    }
    /// <summary>
    /// The result turns negative once the gift is ready: a day-old date gives 360 - 1440 = -1080
    /// minutes.
    /// </summary>
    public TimeSpan GetRemainingTimeBeforeGift()
    {
        TimeSpan timeSinceLastGiftObtained = DateTime.Now.Subtract(lastGiftObtainedDate);
        TimeSpan timeToWaitBeforeNextGift = new TimeSpan(0, waitingMinutesForGift, 0);
        timeToWaitBeforeNextGift = timeToWaitBeforeNextGift.Subtract(timeSinceLastGiftObtained);
        return timeToWaitBeforeNextGift;
    }
    public void UpdateLastGiftObtainedDate()
    {
        lastGiftObtainedDate = DateTime.Now;
    }
    #endregion

    #region Promo
    /// <summary>
    /// Time left in the promoDuration window that starts at lastPromoShownDate; negative once the
    /// window has ended.
    /// </summary>
    public TimeSpan GetRemainingTimeBeforePromoEnd()
    {
        TimeSpan timeSinceLastPromo = DateTime.Now.Subtract(lastPromoShownDate);
        TimeSpan timeToWaitBeforePromoEnd = new TimeSpan(0, promoDuration, 0);
        timeToWaitBeforePromoEnd = timeToWaitBeforePromoEnd.Subtract(timeSinceLastPromo);
        return timeToWaitBeforePromoEnd;
    }
    /// <summary>
    /// Returns 2 when the promoFrequency cycle has elapsed and a new promo has just started, 1
    /// within the first 60 minutes after the last start, and 0 otherwise. For example, 30 minutes
    /// after a start gives 1, 2 hours after gives 0, and more than 5760 minutes after gives 2.
    /// </summary>
    public int HaveToShowPromo()
    {
        if (DateTime.Now > lastPromoShownDate.AddMinutes(promoFrequency))
        {
            NewPromo();
            return 2;
        }
        else
        {
            if (DateTime.Now <= lastPromoShownDate.AddMinutes(promoDuration))
            {
                return 1;
            }
        }
        return 0;
    }
    /// <summary>
    /// The first promo picks 1 or 2 at random, since Range's upper bound is exclusive, and later
    /// promos alternate between them. Saving right away through DataManager persists the new date
    /// and id.
    /// </summary>
    void NewPromo()
    {
        lastPromoShownDate = DateTime.Now;
        if (currentPromoId == 0)
            currentPromoId = UnityEngine.Random.Range(1, 3);
        else if (currentPromoId == 1)
            currentPromoId = 2;
        else
            currentPromoId = 1;
        DataManager.GetInstance().SaveData();
    }
    #endregion

    #region Records
    /// <summary>
    /// Adds the type with _qty as its count when the type has no entry yet.
    /// </summary>
    public void IncrementEatInsect(TypeInsect _insect, int _qty)
    {
        if (eatInsects.ContainsKey(_insect))
        {
            eatInsects[_insect] += _qty;
        }
        else
        {
            eatInsects.Add(_insect, _qty);
        }
    }
    public int GetEatInsectNbr(TypeInsect _insect)
    {
        if (eatInsects.ContainsKey(_insect))
            return eatInsects[_insect];
        else
            return 0;
    }

    /// <summary>
    /// Runs only while SocialManager.Logged is set. Each known insect type sends its running total
    /// to its own achievement method, and types without a case are skipped.
    /// </summary>
    public void CheckInsectsAchievments()
    {
        if (SocialManager.Logged)
        {
            foreach (TypeInsect insect in eatInsects.Keys)
            {
                switch (insect)
                {
                    case TypeInsect.Mouche:
                        {
                            SocialManager.UpdateFliesAchievment(eatInsects[insect]);
                            break;
                        }
                    case TypeInsect.Moucheron:
                        {
                            SocialManager.UpdateGnatsAchievment(eatInsects[insect]);
                            break;
                        }
                    case TypeInsect.Abeille:
                        {
                            SocialManager.UpdateBeesAchievment(eatInsects[insect]);
                            break;
                        }
                    case TypeInsect.Bourdon:
                        {
                            SocialManager.UpdateBumblebeesAchievment(eatInsects[insect]);
                            break;
                        }
                    case TypeInsect.Coccinelle:
                        {
                            SocialManager.UpdateLadybugsAchievment(eatInsects[insect]);
                            break;
                        }
                    case TypeInsect.Scarabe:
                        {
                            SocialManager.UpdateBeetlesAchievment(eatInsects[insect]);
                            break;
                        }
                    case TypeInsect.Libellule:
                        {
                            SocialManager.UpdateDragonfliesAchievment(eatInsects[insect]);
                            break;
                        }
                    case TypeInsect.Papillon:
                        {
                            SocialManager.UpdateButterfliesAchievment(eatInsects[insect]);
                            break;
                        }
                    case TypeInsect.Fourmi:
                        {
                            SocialManager.UpdateFlyingAntsAchievment(eatInsects[insect]);
                            break;
                        }
                    case TypeInsect.Moustique:
                        {
                            SocialManager.UpdateMosquitoesAchievment(eatInsects[insect]);
                            break;
                        }
                    case TypeInsect.Araignee:
                        {
                            SocialManager.UpdateSpidersAchievment(eatInsects[insect]);
                            break;
                        }
                    default:
                        break;
                }
            }
        }
    }
    #endregion
}
