/*
 * Plays a shield tutorial before starting TimeAttack when the level's personal score is zero;
 * otherwise TimeAttack starts at once. After 1 s the tutorial shows its message and starts the
 * tutorial generator, then waits for the chameleon's tongue to eat an insect. That stops the
 * generator, and the final message follows 2 s later. The final message is hidden after 2 more
 * seconds, and TimeAttack starts 1 s after that. Skipping clears pending steps and insects and
 * starts TimeAttack after 1 s.
 */
using UnityEngine;

public class Tuto_Bouclier : MonoBehaviour
{
	private UI_Ingame _ui;
	private Generator_Tuto	_generatorTuto ;
	private Cameleon_Manager _cameleon;
	private LevelData currentLevel ;

	public TimeAttack timeAttack ;
	private bool skipTuto = false;

	private void	Awake ()
	{
		// Leaves Init of TimeAttack to StartTimeAttack.
		timeAttack.autoInit = false;
		currentLevel = DataManager.GetInstance ().GetLevelBySceneName (Application.loadedLevelName);
	}
	
	private void Start ()
	{
		_ui = UI_Ingame.Instance;
		_cameleon = Cameleon_Manager.Instance;
		_generatorTuto = Generator_Tuto.Instance;
		
		// A personal score of zero is the condition for showing the tutorial.
		if (currentLevel.PersonnalScore == 0) {
			_ui.SetTime (0);
			_ui.SetScoreObjective (0);
			ScoreManager.ResetScore ();
			UI_ScoreBar.instance.Init (currentLevel);
			GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":Start");
			
			Invoke ("ShowEatBourdon", 1);
			_ui.OnSkipTuto += SkipTuto;
		} else {
			StartTimeAttack ();
		}
	}

	#region TUTO
	private void ShowEatBourdon ()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowEatBourdon");
		
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoBouclier_ShowBouclierMessage"));
		// Hooked together with insect generation, so the first insect eaten after this point
		// finishes the step.
		_cameleon.Langue.OnEatInsecte += OnHitInsecte;
		_generatorTuto.StartGenerate();
	}
	
	private void OnHitInsecte (Insecte_Base _insecte)
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":OnHitInsecte");
		
		// Unhooked at once, so later eats do not repeat the step.
		_cameleon.Langue.OnEatInsecte -= OnHitInsecte;
		_ui.HideTuto();
		_generatorTuto.StopGenerate();
		Invoke ("ShowFinalMessage", 2);
	}
	
	private void ShowFinalMessage ()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowFinalMessage");
		
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoBouclier_ShowFinalMessage"));
		
		Invoke ("EndTuto", 2);
	}
	
	private void EndTuto ()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":EndTuto");

		_ui.HideTuto ();

		Invoke ("StartTimeAttack", 1);
	}

	private void SkipTuto ()
	{
		// The flag makes a second skip request do nothing.
		if(!skipTuto){
			GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":SkipTuto");
			skipTuto = true;
			
			_cameleon.Langue.OnEatInsecte -= OnHitInsecte;
			
			_generatorTuto.StopGenerate();
			
			Generator_Insectes.Instance.DestroyAllInsects();
			
			_ui.HideTuto ();
			
			
			CancelInvoke("ShowBouclierMessage");
			CancelInvoke("FinBouclierMessage");
			CancelInvoke("ShowEatBourdon");
			CancelInvoke("ShowFinalMessage");
			CancelInvoke("EndTuto");
			// A pending start is cancelled before being rescheduled, so TimeAttack is not
			// initialised twice.
			CancelInvoke("StartTimeAttack");
			
			Invoke ("StartTimeAttack", 1);
		}
	}
	#endregion

	private void StartTimeAttack ()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":End");
		timeAttack.Init ();
	}
}
