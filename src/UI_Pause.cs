using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pause panel: the paused level and the short rules of its mode, with resume and quit.
/// </summary>
public class UI_Pause : MonoBehaviour {

	private LevelData currentLevel;

	public Text txtTitle;
	public Text txtRules;

	public void Show(LevelData _currentLevel){
		currentLevel = _currentLevel;

		txtTitle.text = string.Format(TraductionManager.GetTrad("panneauLevel_titleLevel"), currentLevel.LevelId);
		txtRules.text = TraductionManager.GetTrad("reglescourtes_" + currentLevel.GameObjectiveType);

		gameObject.SetActive(true);
	}

	public void Hide(){
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Callback du btn Reprendre
	/// </summary>
	public void PressResume(){
		UI_Ingame.Instance.Resume();
	}

	/// <summary>
	/// Callback du btn Quitter: back to the map as UI_Defeat.PressLeave does. The life and the
	/// boosters taken are spent, unless the quit comes early enough to be free.
	/// </summary>
	public void PressQuit(){
		if(!BaseMode.BaseInstance.CanQuitSafely()){
			DataManager.GetInstance().PlayerData.DecrementLifes();
			BonusesManager.GetInstance().DecreaseUsedBonuses();
		}

		// The level is no longer in progress, so the next start does not take a life for it.
		PlayerPrefs.DeleteKey("LevelStarted");
		DataManager.GetInstance().SaveData();

		SceneLoader.SetParameter("ShowLevelOnMap", currentLevel.LevelId);
		SceneLoader.SetParameter("Victory", 0);
		SceneLoader.LoadScene("01_MainMenu");
	}
}
