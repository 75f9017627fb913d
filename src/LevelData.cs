/*
 * Holds one level's fixed definition, which Init fills from string and list values, and the
 * player's own score and social unlock state for that level. GetCurrentStars counts how many of
 * the three star thresholds the personal score has reached. GetScoreObjective uses that count to
 * return the next threshold or, once all three are reached, the score of a friend just above,
 * found through DataManager. Changes to score and unlock state are announced through OnScoreChange
 * and OnUnlockLevel. Init must run before the star methods, since they read starsObjectiveValues.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelData
{
    public enum GameObjectives
    {
        TimeAttack,
        Evasion,
        Invasion,
        Regime,
        Sniper,
        Puzzle
    }
    public enum StarObjectives
    {
        Score
    }

    #region Static Datas
    int levelId;
    int worldId;
    string sceneName;
    GameObjectives gameObjectiveType;
    StarObjectives starsObjectiveType;
    int[] starsObjectiveValues;
    BonusRules[] upgradableBonus;
    bool socialLock;

    public LevelData()
    {

    }
    public int LevelId { get { return levelId; } }
    public int WorldId { get { return worldId; } }
    public string SceneName { get { return sceneName; } }
    public GameObjectives GameObjectiveType { get { return gameObjectiveType; } }
    public StarObjectives StarsObjectiveType { get { return starsObjectiveType; } }
    public int[] StarsObjectiveValues { get { return starsObjectiveValues; } }
    public BonusRules[] UpgradableBonus { get { return upgradableBonus; } }
    public bool SocialLock { get { return socialLock; } }

    public void Init(string _levelId, string _worldId, string _sceneName, string _gameObjectiveType, string _starsObjectiveType, List<object> _objectiveValues, List<object> _upgradableBonus, string _socialLock)
    {
        levelId = int.Parse(_levelId);
        worldId = int.Parse(_worldId);
        sceneName = _sceneName;
        gameObjectiveType = (GameObjectives)Enum.Parse(typeof(GameObjectives), _gameObjectiveType);
        starsObjectiveType = (StarObjectives)Enum.Parse(typeof(StarObjectives), _starsObjectiveType);
        // Only the first three entries are read, so a list shorter than three throws and extra
        // entries are ignored. Each entry goes through ToString, so boxed numbers and numeric
        // strings parse alike.
        starsObjectiveValues = new int[] { int.Parse(_objectiveValues[0].ToString()), int.Parse(_objectiveValues[1].ToString()), int.Parse(_objectiveValues[2].ToString()) };
        List<BonusRules> newUpgradableBonus = new List<BonusRules>();
        // Each element is cast to a dictionary that needs a "Type" entry naming a
        // BonusData.BonusType member and an integer "Pourcent" entry; any other element makes the
        // loop throw.
        foreach (Dictionary<string, object> rule in _upgradableBonus)
        {
            newUpgradableBonus.Add(new BonusRules((BonusData.BonusType)Enum.Parse(typeof(BonusData.BonusType), rule["Type"].ToString()), int.Parse(rule["Pourcent"].ToString())));
        }
        upgradableBonus = newUpgradableBonus.ToArray();
        socialLock = bool.Parse(_socialLock);
    }
    #endregion

    #region Personnal Datas
    int personnalScore;
    bool socialUnlocked;
    public delegate void IntDelegate(int _score);
    public IntDelegate OnScoreChange;
    public delegate void VoidDelegate();
    public VoidDelegate OnUnlockLevel;
    public int PersonnalScore { get { return personnalScore; } }
    public bool SocialUnlocked { get { return socialUnlocked; } }

    /// <summary>
    /// Only score listeners are notified here; OnUnlockLevel is not raised even when
    /// _socialUnlocked is true.
    /// </summary>
    public void LoadPersonnalData(int _personnalScore, bool _socialUnlocked)
    {
        personnalScore = _personnalScore;
        socialUnlocked = _socialUnlocked;
        if (OnScoreChange != null)
            OnScoreChange(personnalScore);
    }

    /// <summary>
    /// Returns the index of the first threshold the score has not reached, which assumes ascending
    /// thresholds. With {100, 200, 300}: a score of 50 gives 0, 250 gives 2, and 300 gives 3.
    /// </summary>
    public int GetCurrentStars()
    {
        for (int i = 0; i < starsObjectiveValues.Length; i++)
        {
            if (personnalScore < starsObjectiveValues[i])
            {
                return i;
            }
        }
        return starsObjectiveValues.Length;
    }

    /// <summary>
    /// With {100, 200, 300} and 2 stars, this returns 300. With all 3 stars it returns the score of
    /// the friend just above, or the player's own score when no friend is higher.
    /// </summary>
    public int GetScoreObjective()
    {
        int currentStars = GetCurrentStars();
        if (currentStars < starsObjectiveValues.Length)
        {
            return starsObjectiveValues[currentStars];
        }
        else
        {
            FriendData friendJustAbove = DataManager.GetInstance().GetFriendForLevelWithJustHigherScore(levelId, personnalScore);
            if (friendJustAbove == null)
            {
                return PersonnalScore;
            }
            else
            {
                return friendJustAbove.GetLevelScore(levelId);
            }
        }
    }

    /// <summary>
    /// Keeps the best score, so a lower result never replaces it, but listeners are still told the
    /// kept best.
    /// </summary>
    public void UpdatePersonnalScore(int _newScore)
    {
        if (_newScore > personnalScore)
        {
            personnalScore = _newScore;
        }
        if (OnScoreChange != null)
            OnScoreChange(personnalScore);
    }

    /// <summary>
    /// Raises OnUnlockLevel on every call, even when the level was already unlocked.
    /// </summary>
    public void UnlockLevel()
    {
        socialUnlocked = true;
        if (OnUnlockLevel != null)
            OnUnlockLevel();
    }
    #endregion
}
