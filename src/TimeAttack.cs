/*
 * Runs a timed level that is judged only when the clock runs out. The player wins if the score has
 * reached StarsObjectiveValues[0] and loses otherwise. No bonus is added, so the end of the
 * victory-start panel leads straight to the score panel with the current score. Continuing after a
 * defeat adds ten seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimeAttack : BaseMode
{
	private static TimeAttack instance = null;

	public static TimeAttack Instance
	{
		get
		{
			return instance;
		}
	}

	protected override void InitAwake ()
	{
		instance = this;
	}

	protected override void InitUI ()
	{
		_ui.ShowObjectifs (LevelData.GameObjectives.TimeAttack);
		_ui.ShowTimeParent ();
		_ui.SetTime (totalTime);

		_ui.OnVictoryStartPanelEnd += ShowVictoryEndPanel;
		
		_ui.SetScoreObjective (CurrentLevel.GetScoreObjective ());
		UI_ScoreBar.instance.Init (CurrentLevel);
	}

	protected override void EndTime ()
	{
		EndGame ();
		// EndGame runs before the check; the gameEnded guards in Victory and Defeat keep only the
		// first outcome.
		CheckVictory ();
	}

	protected override void CheckVictory ()
	{
		int score = ScoreManager.GetScore ();

		// Example: with a threshold of 3000, a score of 3000 wins and 2999 loses.
		if (score >= CurrentLevel.StarsObjectiveValues[0]) {
			Victory ();
		} else {
			Defeat ();
		}
	}
	
	public override void Victory ()
	{
		if (!gameEnded) {
			gameEnded = true;
			
			_ui.ShowVictoryStartPanel ();
		}
	}

	private void ShowVictoryEndPanel ()
	{
		_ui.ShowVictoryScorePanel (CurrentLevel, ScoreManager.GetScore ());
	}

	public override void Defeat ()
	{
		if (!gameEnded) {
			gameEnded = true;
			
			Dictionary<string, bool> objectives = new Dictionary<string, bool> ();
			// The score objective text is formatted with the threshold, and it is listed as failed
			// together with the precision objective.
			objectives.Add (string.Format (TraductionManager.GetTrad ("defeat_Score"), CurrentLevel.StarsObjectiveValues [0]), false);
			objectives.Add (TraductionManager.GetTrad ("defeat_Precision"), false);
			_ui.ShowDefeat (CurrentLevel, objectives, true);
		}
	}

	public override void ContinueAfterDefeat ()
	{
		// Ten extra seconds are added before the base class resumes.
		totalTime += 10;
		base.ContinueAfterDefeat ();
	}
}
