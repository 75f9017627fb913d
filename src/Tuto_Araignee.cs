/*
 * Plays a spider tutorial before initialising the level's mode, but only when the level's personal
 * score is zero; otherwise the mode starts at once. The steps are chained with Invoke. The descent
 * message appears after 1 s and is hidden after 10 s, and the push-back message follows 2 s later.
 * The tutorial then waits for the spider's OnGoBack event, shows the final message 2 s after it,
 * ends 5 s after that and starts the mode 1 s later. Skipping cancels the pending steps, clears
 * the tutorial's insects and the spider, and starts the mode after 1 s.
 */
using UnityEngine;

public class Tuto_Araignee : MonoBehaviour
{
	private UI_Ingame _ui;
	private Generator_Tuto	_generatorTuto ;
	private Cameleon_Manager _cameleon;
	private LevelData currentLevel ;

	public BaseMode modeJeu ;
	
	public Araignee araignee;
	private bool skipTuto = false;

	private void	Awake ()
	{
		// Leaves Init of the mode to StartMode instead of letting it initialise by itself.
		modeJeu.autoInit = false;
		currentLevel = DataManager.GetInstance ().GetLevelBySceneName (Application.loadedLevelName);
	}

	private void Start ()
	{
		_ui = UI_Ingame.Instance;
		_generatorTuto = Generator_Tuto.Instance;
		_cameleon = Cameleon_Manager.Instance;
		
		// A personal score of zero is the condition for showing the tutorial.
		if (currentLevel.PersonnalScore == 0) {
			
			// The time, the objective and the score are zeroed so the tutorial runs on a blank
			// HUD.
			_ui.SetTime (0);
			_ui.SetScoreObjective (0);
			ScoreManager.ResetScore ();
			UI_ScoreBar.instance.Init (currentLevel);
			
			GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":Start");
			
			Invoke ("ShowAraigneeDescente", 1);
			_ui.OnSkipTuto += SkipTuto;
		} else {
			StartMode ();
		}
	}

	#region TUTO
	public void ShowAraigneeDescente ()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowAraigneeDescente");
		
		_cameleon.Unlock ();
		
		_generatorTuto.StartGenerate();
				
		// Static flag, shared by every Araignee rather than only the referenced spider.
		Araignee.activeAraignee = true;
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoAraignee_ShowAraigneeDescenteMessage"));
		
		Invoke ("HideAraigneeDescente", 10);
	}
	
	private void HideAraigneeDescente ()
	{
		_ui.HideTuto ();
		Invoke ("ShowAraigneeRepousser", 2.0F);
	}
	
	private void ShowAraigneeRepousser ()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowAraigneeRepousser");
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoAraignee_ShowAraigneeRepousseMessage"));
		// Subscribed only once the push-back message is shown; OnGoBack removes itself so the step
		// advances once.
		araignee.OnGoBack += OnGoBack;
	}
	
	private void OnGoBack ()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":OnGoBack");
		araignee.OnGoBack -= OnGoBack;
		
		_ui.HideTuto ();
		Invoke ("ShowFinalMessage", 2);
	}
	
	private void ShowFinalMessage ()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowFinalMessage");
		
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoAraignee_ShowFinalMessage"));
		
		_generatorTuto.StopGenerate();
		
		Invoke ("EndTuto", 5);
	}

	private void EndTuto ()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":EndTuto");
		_ui.HideTuto ();
		Invoke ("StartMode", 1);
	}

	private void SkipTuto ()
	{
		// The flag makes a second skip request do nothing.
		if(!skipTuto){
			GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":SkipTuto");
			skipTuto = true;
			
			_generatorTuto.StopGenerate();
			
			Generator_Insectes.Instance.DestroyAllInsects();
			
			araignee.OnGoBack -= OnGoBack;
			
			_ui.HideTuto ();
			
			
			CancelInvoke("ShowAraigneeDescente");
			CancelInvoke("HideAraigneeDescente");
			CancelInvoke("ShowAraigneeRepousser");
			CancelInvoke("ShowFinalMessage");
			CancelInvoke("EndTuto");
			// A pending StartMode is cancelled before being rescheduled, so the mode is not
			// initialised twice.
			CancelInvoke("StartMode");
			
			Invoke ("StartMode", 1);
			
			Araignee.activeAraignee = false;
			araignee.ResetAraignee();
		}
	}
	#endregion

	private void StartMode ()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":End");
		// The spider is deactivated and reset again here, on both the normal path and the skip
		// path.
		Araignee.activeAraignee = false;
		araignee.ResetAraignee();
		modeJeu.Init();
	}
}
