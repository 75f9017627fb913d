/*
 * Runs a timed level with a limited number of tongue shots, in which the first star score must be
 * reached. Each firing of the tongue uses one action. The result is decided either when the tongue
 * finishes retracting with no actions left or when time runs out. In both cases CheckVictory
 * compares the score with StarsObjectiveValues[0]. Continuing after a defeat grants ten seconds
 * and five more actions.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sniper : BaseMode
{
	private static Sniper instance = null;
	/// <summary>
	/// Remaining shots; SetNombreActions stores nothing below zero.
	/// </summary>
	public int nombreActions = 20;

	public static Sniper Instance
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
		_ui.ShowObjectifs (LevelData.GameObjectives.Sniper);
		_ui.ShowTimeParent ();
		_ui.SetTime (totalTime);

		_ui.OnVictoryStartPanelEnd += ShowVictoryEndPanel;

		_ui.numberElement.Show (UI_NumberElement.NumberElementType.Actions);
		SetNombreActions (nombreActions);
		
		_ui.SetScoreObjective (CurrentLevel.GetScoreObjective ());
		UI_ScoreBar.instance.Init (CurrentLevel);
	}

	protected override void InitStartGame ()
	{
		// Tongue events are hooked at game start rather than during UI setup.
		_cameleon.Langue.OnTireLangue += TireLangue;
		_cameleon.Langue.OnRetractEnd += LangueRentre;
	}





	protected override void EndTime ()
	{
		EndGame ();
	
		CheckVictory ();
	}

	protected override void CheckVictory ()
	{
		int score = ScoreManager.GetScore ();
		
		// Example: with an objective of 1000, a score of 1000 wins and 999 loses.
		if (score >= CurrentLevel.StarsObjectiveValues[0]) {
			Victory ();
		} else {
			Defeat ();
		}
	}

	private void TireLangue ()
	{
		SetNombreActions (nombreActions - 1);
	
	}

	public void SetNombreActions (int _nbr)
	{
		// Zero or negative input is stored as 0, so the count is never negative.
		if (_nbr > 0) {
			nombreActions = _nbr;
		} else {
			nombreActions = 0;
		}
		_ui.numberElement.SetNbr (nombreActions);
	}

	private void LangueRentre (Cameleon_Langue _langue)
	{
		// The check runs on retraction rather than on firing, so the last shot can still score
		// before the result is decided.
		if (nombreActions == 0) {
			EndGame ();
	
			CheckVictory ();
	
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
			objectives.Add (string.Format (TraductionManager.GetTrad ("defeat_Score"), CurrentLevel.StarsObjectiveValues [0]), false);
			_ui.ShowDefeat (CurrentLevel, objectives, true);
		}
	}

	public override void ContinueAfterDefeat ()
	{
		totalTime += 10;
		// The time and the actions are raised before the base class resumes play.
		SetNombreActions (nombreActions + 5);
		base.ContinueAfterDefeat ();
	}
}
