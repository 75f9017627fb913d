/*
 * Shows the end-of-level win panel and handles its buttons. Show fills in the score and objectives
 * and performs the win bookkeeping and save. It then reports the win to three analytics services.
 * PressShare posts a feed story, whose result comes back through ShareCallback, and PressNext
 * loads the main menu with parameters describing the win. The later handlers read currentLevel and
 * firstTimeVictory, which Show sets, so Show must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Affiche Victoire.
/// </summary>
public class UI_Victory : MonoBehaviour{	
		
	//VARS
	private LevelData currentLevel;
    public Button btnFBShare;
    public Text txtTitle;
    public Text currentScore;
    public Text bestScore;    
    public Image[] stars;
    public Text[] objectives;
	private bool firstTimeVictory;
	
	/// <summary>
	/// Affiche la victoire.
	/// </summary>
	/// <param name="_currentLevel">Current level.</param>
	/// <param name="_currentScore">Current score.</param>
	public void Show (LevelData _currentLevel, int _currentScore){	
		// Shows the win panel, stores the new score, saves the game and sends the win to the
		// analytics services. The best score text is built after UpdatePersonnalScore runs, so it
		// includes this run's score.
		currentLevel = _currentLevel;
		
		//Textes
		txtTitle.text = string.Format (TraductionManager.GetTrad("panneauLevel_titleLevel"), currentLevel.LevelId );	
		// The current score reuses the best-score format string, and PressShare later puts this
		// formatted text into the share description.
		currentScore.text = string.Format (TraductionManager.GetTrad("panneauLevel_meilleurScoreValeur"), _currentScore );
		
		// Checked before UpdatePersonnalScore changes the stored score; a stored score of 0 counts
		// as never having won the level.
		if(currentLevel.PersonnalScore == 0)		
			firstTimeVictory = true;
		
		currentLevel.UpdatePersonnalScore(_currentScore);
		bestScore.text = string.Format (TraductionManager.GetTrad("panneauLevel_meilleurScoreValeur"), currentLevel.PersonnalScore );	
		
		//Etoiles
		InitObjectives();
		
		gameObject.SetActive(true);

        if (DataManager.GetInstance().GameLoadedOnline())
            btnFBShare.gameObject.SetActive(true);
        else
            btnFBShare.gameObject.SetActive(false);
        


		//BONUSES
        //Bilan
        BonusesManager.GetInstance().DecreaseUsedBonuses();

        PlayerPrefs.DeleteKey("LevelStarted");

		Cameleon_Manager.Instance.Langue.SaveEatInsects();

        // Levels 30, 60 and 90 each complete the matching chapter achievement.
        if (currentLevel.LevelId == 30)
            SocialManager.CompleteAchievementEndChapterOne();
        else if (currentLevel.LevelId == 60)
            SocialManager.CompleteAchievementEndChapterTwo();
        else if (currentLevel.LevelId == 90)
            SocialManager.CompleteAchievementEndChapterThree();

		// Runs after the score update, the bonus decrement and the insect save, so the state those
		// calls change is in place when the save runs.
		DataManager.GetInstance().SaveData();	

        string eventName = "WinLevel";
		// The Parse and Unity events carry the same four fields. The bonuses value is read after
		// DecreaseUsedBonuses has run.
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("levelId", currentLevel.LevelId.ToString());
		parameters.Add("levelType", currentLevel.GameObjectiveType.ToString());
        parameters.Add("bonuses", BonusesManager.GetInstance().GetUsedBonusesForStats());
		parameters.Add("score", _currentScore.ToString ());
        ParseAnalyticsManager.TrackEventAsync(eventName, parameters);
		
		UnityAnalyticsManager unityAnalytics = UnityAnalyticsManager.GetInstance();
		Dictionary<string, object> victoryEvent = new Dictionary<string, object>();
		victoryEvent.Add("levelId", currentLevel.LevelId.ToString());
		victoryEvent.Add("levelType", currentLevel.GameObjectiveType.ToString());
        victoryEvent.Add("bonuses", BonusesManager.GetInstance().GetUsedBonusesForStats());
        victoryEvent.Add("score", _currentScore.ToString ());
		unityAnalytics.CustomEvent(eventName, victoryEvent);
		
		// The level id is padded to three digits (level 7 gives "Gameplay:Levels:Win:Id:007"), and
		// the score is the event value.
		GameAnalyticsManager.NewEvent("Gameplay:Levels:Win:Id:" + currentLevel.LevelId.ToString("000"), _currentScore);
		GameAnalyticsManager.NewEvent("Gameplay:Levels:Win:Type:" + currentLevel.GameObjectiveType);
		
		// Each upgraded bonus adds one per-level event and one global event.
		foreach(BonusData.BonusType bonus in BonusesManager.GetInstance().BonusesUpgradedList)
		{
			GameAnalyticsManager.NewEvent("Gameplay:Levels:Win:Id:" + currentLevel.LevelId.ToString("000")+":"+bonus);
			GameAnalyticsManager.NewEvent("Gameplay:Bonuses:Win:" + bonus);
		}
		
	}	
	
	/// <summary>
	/// Retour.
	/// </summary>
	private void NotationCallback(){		
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Init les objectifs.
	/// </summary>
	private void InitObjectives(){
        // stars[i] pairs with objectives[i].
        for (int i = 0; i < objectives.Length; i++)
        {
            if (i < currentLevel.StarsObjectiveValues.Length)
            {
                // Only the Score objective type fills in the text and the star; other types leave
                // the entry unchanged.
                switch (currentLevel.StarsObjectiveType)
                {
                    case LevelData.StarObjectives.Score:
                        // Stars follow the level's current star count; for example, 2 lights
                        // stars[0] and stars[1] and hides stars[2].
                        if (currentLevel.GetCurrentStars() > i)
                        {
                            stars[i].enabled = true;
                        }
                        else
                        {
                            stars[i].enabled = false;
                        }

                        objectives[i].text = string.Format(TraductionManager.GetTrad("panneauLevel_objectiveScore"), currentLevel.StarsObjectiveValues[i]);

                        break;
                }
            }
            else
            {
                // Reached when the level has fewer objective values than there are objective text
                // fields.
                Debug.LogError("Il manque des objectifs au niveau : " + currentLevel.LevelId);
            }
        }
	}

    public void PressShare()
    {
        
        // Hidden while the post is pending so it cannot be pressed twice; ShareCallback shows it
        // again only on failure.
        btnFBShare.gameObject.SetActive(false);
        string name = string.Format(TraductionManager.GetTrad("facebookShare_name"), currentLevel.LevelId);
        string caption = TraductionManager.GetTrad("facebookShare_caption");
        string desc = string.Format(TraductionManager.GetTrad("facebookShare_desc"), DataManager.GetInstance().PlayerData.Name, currentLevel.LevelId, currentScore.text);

        FBParseConnector.GetInstance().FBFeed(name, caption, desc, ShareCallback);
    }

    void ShareCallback(bool _success)
    {
        Debug.Log("ShareCallback => " + _success);

        // On success the button stays hidden, so a score can be shared once each time the panel is
        // shown.
        if (!_success)
        {
            btnFBShare.gameObject.SetActive(true);
        }
        else
        {

            string eventName = "ShareScore";
            int bonusesCount;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("levelId", currentLevel.LevelId.ToString());
            parameters.Add("levelType", currentLevel.GameObjectiveType.ToString());
            parameters.Add("bonuses", BonusesManager.GetInstance().GetUsedBonusesForStats());
            ParseAnalyticsManager.TrackEventAsync(eventName, parameters);

            UnityAnalyticsManager unityAnalytics = UnityAnalyticsManager.GetInstance();
            Dictionary<string, object> shareEvent = new Dictionary<string, object>();
            shareEvent.Add("levelId", currentLevel.LevelId.ToString());
            shareEvent.Add("levelType", currentLevel.GameObjectiveType.ToString());
            shareEvent.Add("bonuses", BonusesManager.GetInstance().GetUsedBonusesForStats());
            unityAnalytics.CustomEvent(eventName, shareEvent);
            
            GameAnalyticsManager.NewEvent("Social:ShareScore:LevelId:" + currentLevel.LevelId);
            GameAnalyticsManager.NewEvent("Social:ShareScore:LevelType:" + currentLevel.GameObjectiveType);

            bonusesCount = BonusesManager.GetInstance().BonusesUpgradedList.Count;
            // Records whether bonuses were upgraded, and when there were any, their count as the
            // value.
            if (bonusesCount > 0)
                GameAnalyticsManager.NewEvent("Social:ShareScore:WithBonus", bonusesCount);
            else
                GameAnalyticsManager.NewEvent("Social:ShareScore:WithoutBonus");
        }
    }
	
	/// <summary>
	/// Suivant.
	/// </summary>
	public void PressNext()
    {
		// A value of 2 tells the main menu this was the level's first win, and 1 a repeat win;
		// ShowLevelOnMap passes the level id for the map.
		int victory=1;
		
		if(firstTimeVictory)		
			victory =2;
		
		SceneLoader.SetParameter("Victory", victory);					
		SceneLoader.SetParameter("ShowLevelOnMap", currentLevel.LevelId);
		SceneLoader.LoadScene("01_MainMenu");
	}
}
