using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Affichage du panneau de défaite
/// </summary>
public class UI_Defeat : MonoBehaviour {

	/// <summary>
	/// Référence niveau en cours
	/// </summary>
	private LevelData currentLevel;
	/// <summary>
	/// Prefab d'un objectif
	/// </summary>
	public UI_DefeatObjectif prefabObjectives;
	/// <summary>
	/// Parent des objectifs
	/// </summary>
	public GridLayoutGroup parentObjectives;

	/// <summary>
	/// Kept so the next Show can destroy the previous objectives.
	/// </summary>
	private List<UI_DefeatObjectif> currentObjectives = new List<UI_DefeatObjectif>();
	/// <summary>
	///  Prix du continue
	/// </summary>
	private int continuePrice = 9;
	public Text txtContinuePrice;
	/// <summary>
	/// Référence pour savoir si on peut l'afficher ou non
	/// </summary>
	public GameObject btnContinue;

	void ClearObjectives(){
		foreach (UI_DefeatObjectif current in currentObjectives) {
			Destroy(current.gameObject);
		}
		currentObjectives.Clear ();
	}

	void InitObjectives(Dictionary<string,bool> _objectives){
		foreach (string objectiveText in _objectives.Keys) {
			UI_DefeatObjectif newObjective = Instantiate(prefabObjectives);

			newObjective.Init(objectiveText,_objectives[objectiveText]);
			newObjective.transform.SetParent(parentObjectives.transform);
			// Reset after parenting, since SetParent keeps world scale.
			newObjective.transform.localScale = new Vector3(1,1,1);

			currentObjectives.Add(newObjective);
		}
	}

	/// <summary>
	/// Appeler par le fond blanc lors de la défaite
	/// </summary>
	public void Show(LevelData _currentLevel, Dictionary<string,bool> _objectives,bool _continueUsable){
		currentLevel = _currentLevel;

		// The label comes from the same field that is deducted, so the shown price and the charge
		// match.
		txtContinuePrice.text = continuePrice.ToString ();

		// Clearing first stops objectives from stacking when the panel is shown again.
		ClearObjectives ();
		InitObjectives (_objectives);

		gameObject.SetActive (true);

		btnContinue.SetActive (_continueUsable);
	}

	/// <summary>
	/// Callback du btn Continue
	/// </summary>
	public void PressContinue(){
		// Equal gold is enough: 9 gold with a price of 9 leaves 0. Otherwise the gold shop opens
		// with an empty callback, so the player must press Continue again.
		if (DataManager.GetInstance ().PlayerData.CurrentGold >= continuePrice) {
				ValidContinue ();
		} else {
				UI_PanneauAchatGold.Instantiate (HideGoldPannel);
		}
	}

	/// <summary>
	/// Callback si on peut payer le continue
	/// </summary>
	void ValidContinue(){
		// TRACK EVENT PARSE
		string eventName = "BuyContinue";
		Dictionary<string, string> dictionnary = new Dictionary<string, string> () {
			{"levelId",currentLevel.LevelId.ToString()},
			{"levelType",currentLevel.GameObjectiveType.ToString()},
			{"bonuses",BonusesManager.GetInstance().GetUsedBonusesForStats()}
		};
		
		ParseAnalyticsManager.TrackEventAsync (eventName, dictionnary);



		// TRACK EVENT UNITY
		UnityAnalyticsManager.GetInstance().CustomEvent(eventName,new Dictionary<string, object>(){
			{"levelId",currentLevel.LevelId.ToString()},
			{"levelType",currentLevel.GameObjectiveType.ToString()},
			{"bonuses",BonusesManager.GetInstance().GetUsedBonusesForStats()}
		});



		// TRACK EVENT GAMEANALYTICS
		GameAnalyticsManager.NewEvent ("Monetic:BuyContinue:LevelId:" + currentLevel.LevelId.ToString("000"));
		GameAnalyticsManager.NewEvent ("Monetic:BuyContinue:LevelType:" + currentLevel.GameObjectiveType);

		int nbUsedBonus = BonusesManager.GetInstance ().BonusesUpgradedList.Count;

		// With no upgraded bonus, the WithoutBonus event carries a value of 0.
		if (nbUsedBonus > 0) {
			GameAnalyticsManager.NewEvent ("Monetic:BuyContinue:WithBonus",nbUsedBonus);
		} else {
			GameAnalyticsManager.NewEvent ("Monetic:BuyContinue:WithoutBonus",nbUsedBonus);
		}


		Cameleon_Manager.Instance.Langue.SaveEatInsects ();
		
		// A negative amount deducts, so 12 gold becomes 3. It is saved at once, so the spend
		// persists before play resumes.
		DataManager.GetInstance ().PlayerData.IncreaseCurrentGold (-continuePrice);
		DataManager.GetInstance ().SaveData ();
		
		BaseMode.BaseInstance.ContinueAfterDefeat ();
		
		Hide ();
	}

	/// <summary>
	/// Ne rien afficher
	/// </summary>
	void HideGoldPannel(){
		
	}

	/// <summary>
	/// Callback quand on d'ésire quitter la map
	/// </summary>
	public void PressLeave(){
		// On décrement le nombre de vie (en théorie on pourrait atteindre 0 vie, donc il faut tout gérer pour empecher de rejouer)
		DataManager.GetInstance ().PlayerData.DecrementLifes ();

		// on passe tous les bonus cible a 0
		BonusesManager.GetInstance ().DecreaseUsedBonuses ();

		PlayerPrefs.DeleteKey ("LevelStarted");
		DataManager.GetInstance ().SaveData ();

		// TRACK EVENT PARSE
		string eventName = "LoseLevel";
		// The bonuses field is read after DecreaseUsedBonuses has run.
		Dictionary<string, string> dictionnary = new Dictionary<string, string> () {
			{"levelId",currentLevel.LevelId.ToString()},
			{"levelType",currentLevel.GameObjectiveType.ToString()},
			{"bonuses",BonusesManager.GetInstance().GetUsedBonusesForStats()}
		};
		
		ParseAnalyticsManager.TrackEventAsync (eventName, dictionnary);
		
		
		
		// TRACK EVENT UNITY
		UnityAnalyticsManager.GetInstance().CustomEvent(eventName,new Dictionary<string, object>(){
			{"levelId",currentLevel.LevelId.ToString()},
			{"levelType",currentLevel.GameObjectiveType.ToString()},
			{"bonuses",BonusesManager.GetInstance().GetUsedBonusesForStats()}
		});
		
		// TRACK EVENT GAMEANALYTICS
		GameAnalyticsManager.NewEvent ("Gameplay:Levels:Lose:Id:" + currentLevel.LevelId.ToString("000"));
		GameAnalyticsManager.NewEvent ("Gameplay:Levels:Lose:Type:" + currentLevel.GameObjectiveType);

		// Bonus info in event
		foreach (BonusData.BonusType currentBonus in BonusesManager.GetInstance().BonusesUpgradedList) {
			// Level 7 with bonus X gives "Gameplay:Levels:Lose:Id:007:X".
			GameAnalyticsManager.NewEvent ("Gameplay:Levels:Lose:Id:" + currentLevel.LevelId.ToString("000") +":"+ currentBonus);
			
			
			GameAnalyticsManager.NewEvent ("Gameplay:Bonuses:Lose:" + currentBonus);
		}
		

		// Read by the main menu scene, so these must be set before LoadScene. Victory 0 marks this
		// as a loss.
		SceneLoader.SetParameter ("ShowLevelOnMap",currentLevel.LevelId);
		SceneLoader.SetParameter ("Victory",0);
		SceneLoader.LoadScene ("01_MainMenu");
	}

	/// <summary>
	/// Cacher le panneau lui meme
	/// </summary>
	public void Hide(){
		gameObject.SetActive (false);
	}
}
