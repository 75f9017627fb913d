/*
 * Shows the level panel on the map. Show fills the title and best score, hides the map buttons and
 * starts four coroutines that fill the objectives, rules, bonus toggles and a friends leaderboard
 * that includes the player. Hide stops those coroutines, destroys the toggles and leaderboard rows
 * it created and restores the map buttons, so each Show starts from empty lists. PlayLevel reads
 * the toggles, stores launch data and loads the level scene when the player has a life left;
 * otherwise it switches to UI_PanneauLifes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UI_PanneauLevel : MonoBehaviour
{
	public static bool open;

	private DataManager dataManager;

    public Text txtTitle;
    public Text bestScore;
    
	public Image[] stars;
	public Text[] objectives;

    public UI_ToggleBonus bonusTogglePrefab;
    public GridLayoutGroup bonusParent;

    public UI_ClassmentElement classmentElementPrefab;
    public ScrollRect classmentScrollRect;
	public GridLayoutGroup classmentParent;
    /// <summary>
    /// Index in currentClassmentElements of the player's row, used by CenterOnMe; it stays 0 when
    /// the player has no row.
    /// </summary>
    int meClassmentPosition;

    public GameObject rulesPanel;

    public Image imageRules;
    public Text rulesTitle;
    public Text rulesText;

	LevelData currentLevel;

    List<UI_ToggleBonus> currentToggles = new List<UI_ToggleBonus>();
    List<UI_ClassmentElement> currentClassmentElements = new List<UI_ClassmentElement>();

    static UI_PanneauLevel instance = null;
    public static UI_PanneauLevel Instance { get{ return instance; } }

	void Awake() {
        instance = this;
        dataManager = DataManager.GetInstance();
	}

    void OnEnable() {
    	open = true;
    }

    void OnDisable() {
    	open = false;
    }

    void Start(){ 
        // Hide also calls UI_MenuMap to show the map buttons, so the panel begins closed with the
        // map buttons visible.
        Hide();  
    	HideRules();
    }

    Coroutine objectivesCoroutine;
    Coroutine rulesCoroutine;
    Coroutine bonusesCoroutine;
    Coroutine classmentCoroutine;

	public void Show(LevelData _currentLevel) {
        currentLevel = _currentLevel;

        txtTitle.text = string.Format(TraductionManager.GetTrad("panneauLevel_titleLevel"), currentLevel.LevelId);
        bestScore.text = string.Format(TraductionManager.GetTrad("panneauLevel_meilleurScoreValeur"), currentLevel.PersonnalScore);
        
        UI_MenuMap.Instance.HideLevelsButton();
        UI_MenuMap.Instance.HideSpecialButtons();

        gameObject.SetActive(true);

        // StartCoroutine cannot run on an object inactive in the hierarchy, so under an inactive
        // parent the panel is not filled.
        if(gameObject.activeInHierarchy){
            objectivesCoroutine = StartCoroutine(InitObjectives());
            rulesCoroutine = StartCoroutine(InitRules());
            bonusesCoroutine = StartCoroutine(InitBonuses());
            classmentCoroutine = StartCoroutine(InitClassment());
        }
	}
	
	IEnumerator InitObjectives() {
		for(int i = 0; i < objectives.Length; ++i) {
			if(i < currentLevel.StarsObjectiveValues.Length) {
                switch (currentLevel.StarsObjectiveType){
                    case LevelData.StarObjectives.Score :
                        // With 2 stars earned, stars 0 and 1 are shown and star 2 is hidden; only
                        // the Score objective type is handled, other types leave the stars and
                        // text as they were.
                        if(currentLevel.GetCurrentStars() > i)
                            stars[i].enabled = true;
                        else
                            stars[i].enabled = false;
                        
                        objectives[i].text = string.Format(TraductionManager.GetTrad("panneauLevel_objectiveScore"), currentLevel.StarsObjectiveValues[i]);
                        break;
                }
			}
			else {
				// Logged once for each objective slot that has no matching value.
				Debug.LogError("Il manque des objectifs au niveau : " + currentLevel.LevelId);
			}
		}
		yield return null;
	}

    IEnumerator InitBonuses() {
        foreach (BonusRules bonus in currentLevel.UpgradableBonus){
            // Each toggle is kept in currentToggles so Hide can destroy it and PlayLevel can read
            // its state.
            UI_ToggleBonus newToogle = Instantiate(bonusTogglePrefab);
            newToogle.transform.SetParent(bonusParent.transform);
            newToogle.transform.localScale = new Vector3(1, 1, 1);
            newToogle.Init(dataManager.GetBonus(bonus.bonusType));
            currentToggles.Add(newToogle);
        }

        yield return null;
    }

    void ResetBonuses(){
        foreach (UI_ToggleBonus toggle in currentToggles){
            Destroy(toggle.gameObject);
        }
        currentToggles.Clear();
    }

    IEnumerator InitClassment() {
        meClassmentPosition = 0;

        // Récupération des amis et la liste et ajout du joueur
        List<FriendData> allFriends = new List<FriendData>(dataManager.Friends);
        // The player joins the list as an extra FriendData whose only score is this level's, keyed
        // as for example level 12 giving "0012_Score".
        FriendData me = new FriendData(dataManager.PlayerData.FacebookId, dataManager.PlayerData.Name, dataManager.PlayerData.PictureURL);
        Dictionary<string, int> myScore = new Dictionary<string, int>();
        myScore.Add(currentLevel.LevelId.ToString("0000") + "_Score", currentLevel.PersonnalScore);
        me.SetScores(myScore);
        allFriends.Add(me);

        // OrderByDescending is stable, so on equal scores friends keep their list order and the
        // player, appended last, comes after them.
        allFriends = allFriends.OrderByDescending(f => f.GetLevelScore(currentLevel.LevelId)).ToList();

		for(int i = 0; i < allFriends.Count; ++i) {
            int friendScore = allFriends[i].GetLevelScore(currentLevel.LevelId);
			// The list is sorted descending, so the first score of 0 or less ends it; since a row
			// is added for every index before that, i equals the row's index in
			// currentClassmentElements.
			if(friendScore > 0) {
                UI_ClassmentElement newClassmentElement = Instantiate(classmentElementPrefab);
                newClassmentElement.transform.SetParent(classmentParent.transform);
                newClassmentElement.transform.localScale = new Vector3(1, 1, 1);
                // Rank is i+1, so the top three rows get medal sprites.
                newClassmentElement.Init(i+1, allFriends[i].name, friendScore, allFriends[i].pictureUrl);
                currentClassmentElements.Add(newClassmentElement);

                if(allFriends[i].facebookId == dataManager.PlayerData.FacebookId){
                    meClassmentPosition = i;
                }
            }
            else
                break;
		}
		// Waits one frame so the grid layout can place the new rows before CenterOnMe reads their
		// anchored positions.
		yield return null;

        CenterOnMe();
	}

    void ResetClassment(){
        foreach (UI_ClassmentElement element in currentClassmentElements){
            Destroy(element.gameObject);
        }
        currentClassmentElements.Clear();
    }

    public void CenterOnMe(){
        // Guards an empty leaderboard, when no one, the player included, has a positive score.
        if(currentClassmentElements.Count > 0)
            CenterClassmentScrollRectOnElement(currentClassmentElements[meClassmentPosition]);
    }

    public void CenterOnFirst(){
        if(currentClassmentElements.Count > 0)
            CenterClassmentScrollRectOnElement(currentClassmentElements[0]);
    }

    void CenterClassmentScrollRectOnElement(UI_ClassmentElement _element){
        RectTransform elementRec = _element.GetComponent<RectTransform>();
        RectTransform parentRect = classmentParent.GetComponent<RectTransform>();
        RectTransform svRect = classmentScrollRect.GetComponent<RectTransform>();

        // Determine element position relative to the parent rect width
        // {-contentWidth/2, contentWidth/2)
        float anchoredX = elementRec.anchoredPosition.x;

        // Get normalized position relative to the scrollable width
        // [-svRect.width/2, parentRect.width - svRect.width/2) => [0, 1)
        float normalizedX = (anchoredX - svRect.rect.width/ 2) / (parentRect.rect.width - svRect.rect.width);

        // For example, content 1000 wide, viewport 400 and a row at x 500 give (500 - 200) / (1000
        // - 400) = 0.5, the middle of the scroll range.
        classmentScrollRect.horizontalNormalizedPosition = normalizedX;
    }

	IEnumerator InitRules() {
        // Icon, title and rules text are all looked up by the level's GameObjectiveType name.
        imageRules.sprite = Resources.Load<Sprite>("UI_MenuNiveau_IconeMode_" + currentLevel.GameObjectiveType);

        rulesTitle.text = TraductionManager.GetTrad("modeJeuNom_" + currentLevel.GameObjectiveType);
        rulesText.text = TraductionManager.GetTrad("modeJeuRegles_" + currentLevel.GameObjectiveType);

        yield return null;
    }
	
	public void Hide() {
        // Stops any fill still waiting, such as InitClassment's delayed CenterOnMe, before the
        // lists it works on are cleared.
        StopAllCoroutines();
        ResetBonuses();
        ResetClassment();

        gameObject.SetActive(false);
        
        UI_MenuMap.Instance.ShowLevelsButton();
        UI_MenuMap.Instance.ShowSpecialButtons();
    }
	
	public void ShowRules() {
		rulesPanel.SetActive(true);
	}
	
	public void HideRules() {
		rulesPanel.SetActive(false);
	}
	
	public void PlayLevel() {
        // Needs at least one life; with none the panel closes and the lives panel opens instead.
        if(DataManager.GetInstance().PlayerData.CurrentLifes > 0){
            // Tracking du Bonus
            int bonusCount = 0;
            string bonus = string.Empty;
            List<BonusData.BonusType> playedBonuses = new List<BonusData.BonusType>();
            foreach (UI_ToggleBonus toggle in currentToggles){
                if(toggle.BonusActive){
                    // Builds a comma-separated list such as "A, B" for the analytics events.
                    if(bonusCount > 0)
                        bonus += ", ";

                    bonus += toggle.CurrentBonus.Bonus.ToString();
                    playedBonuses.Add(toggle.CurrentBonus.Bonus);
                        
                    // Parameters are numbered over active toggles only, so with the second of
                    // three toggles off the scene gets BonusActive_0 and BonusActive_1.
                    SceneLoader.SetParameter("BonusActive_" + bonusCount, toggle.CurrentBonus.Bonus.ToString());
                    bonusCount ++;
                }
            }
            
        	// Stored as a round-trip ("o") string of the local time.
        	PlayerPrefs.SetString("LevelStarted", System.DateTime.Now.ToString("o"));
            // Saved with the lives as they are now, refills included: a level left unfinished costs its life from them.
            DataManager.GetInstance().SaveData();

            ParseAnalyticsManager.TrackEventAsync("StartLevel", new Dictionary<string, string>{{"levelId", currentLevel.LevelId.ToString()}, {"levelType", currentLevel.GameObjectiveType.ToString()}, {"bonuses", bonus}});
            UnityAnalyticsManager.GetInstance().CustomEvent("StartLevel", new Dictionary<string, object>{{"levelId", currentLevel.LevelId.ToString()}, {"levelType", currentLevel.GameObjectiveType.ToString()}, {"bonuses", bonus}});
            // Level ids are zero-padded to three digits here, so level 7 becomes "007".
            GameAnalyticsManager.NewEvent("Gameplay:Levels:Start:Id:" + currentLevel.LevelId.ToString("000"));
            GameAnalyticsManager.NewEvent("Gameplay:Levels:Start:Type:" + currentLevel.GameObjectiveType);
            
            foreach (BonusData.BonusType bonusType in playedBonuses){
                GameAnalyticsManager.NewEvent("Gameplay:Levels:Start:Id:" + currentLevel.LevelId.ToString("000") + ":" +  bonusType);
                GameAnalyticsManager.NewEvent("Gameplay:Bonuses:Start:" + bonusType);
            }
            
        	SceneLoader.LoadScene(currentLevel.SceneName);
        }
        else{
            Hide();
            UI_PanneauLifes.Instance.Show();
        }
	}
    
    public void ShowBonusBoostPopup(){
        UI_BonusesPopup.Instantiate(null);
    }
}
