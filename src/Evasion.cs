/*
 * Runs a timed survival level in which the player loses a life each time an insect of type
 * Moustique escapes. Reaching zero lives ends the game in defeat, and reaching the end of the time
 * ends it in victory. After a victory, the end of the victory-start panel calls
 * CalculateScoreBonus. When that bonus display ends, OnEndCalculateScoreBonus commits the final
 * score and shows the score panel. InitUI also creates a projector whose MatchPosition destination
 * is the chameleon's transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class Evasion : BaseMode
{
	/// <summary>
	/// Assigned in InitAwake, so Instance returns whichever Evasion woke last.
	/// </summary>
	private static Evasion instance = null;
	public ProjectorEvasion prefabProjector;
	private ProjectorEvasion currentProjector = null;
	/// <summary>
	/// Score with the life bonus added; it is computed when the victory-start panel ends and
	/// committed only when the bonus display ends.
	/// </summary>
	private int finalScore = 0;

	/// <summary>
	/// Starting lives from the inspector; SetLifesNumber keeps the stored value within 0..100.
	/// </summary>
	public int lifes = 5; 

	public static Evasion Instance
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
		_ui.ShowObjectifs (LevelData.GameObjectives.Evasion);
		_ui.ShowTimeParent ();
		_ui.SetTime (totalTime);
		
		_ui.OnVictoryStartPanelEnd += CalculateScoreBonus;
		_ui.endGameBonusToScore.OnEnd += OnEndCalculateScoreBonus;
		
		_ui.SetScoreObjective (CurrentLevel.GetScoreObjective ());
		UI_ScoreBar.instance.Init (CurrentLevel);
		
		_ui.numberElement.Show (UI_NumberElement.NumberElementType.Lifes);
		SetLifesNumber (lifes);
		
		currentProjector = Instantiate (prefabProjector);
		currentProjector.GetComponent<MatchPosition> ().matchDest = _cameleon.transform;
		
		// Escape events from the generator are what drive life loss, through InsectEvade.
		_generator.OnInsectEvade += InsectEvade;
	}

	protected override void InitStartGame ()
	{
	}

	protected override void EndTime ()
	{
		// EndGame runs first; the gameEnded guard in Victory then keeps a game that already ended
		// in defeat as a defeat.
		EndGame ();
		Victory ();
	}

	public override void Victory ()
	{
		if (!gameEnded) {
			gameEnded = true;
			
			_ui.gridInsectesObjective.Hide ();

			_ui.ShowVictoryStartPanel ();
		}
	}

	private void CalculateScoreBonus ()
	{
		// Example: a score of 2000 with 3 lives left gives 2000 + 3 * 500 = 3500.
		finalScore = ScoreManager.GetScore () + lifes * 500;

		_ui.endGameBonusToScore.Show (TraductionManager.GetTrad ("scoreBonus_RemainingLifes"), lifes, ScoreManager.GetScore (), finalScore);
	}

	private void OnEndCalculateScoreBonus ()
	{
		ScoreManager.SetScore (finalScore);
		_ui.ShowVictoryScorePanel (CurrentLevel, ScoreManager.GetScore ());
	}

	public void InsectEvade (Insecte_Base _insect)
	{
		// Escapes of any other insect type cost nothing.
		if (_insect.type == Insecte_Base.TypeInsect.Moustique) {
			SetLifesNumber (lifes - 1);
	
			// The stored value is clamped, so this test sees zero rather than a negative count.
			if (lifes <= 0) {
				EndGame ();
				Defeat ();
			}
		}
	}

	public override void Defeat ()
	{
		if (!gameEnded) {
			gameEnded = true;

			Dictionary<string, bool> objectives = new Dictionary<string, bool> ();
			objectives.Add (TraductionManager.GetTrad ("defeat_Moustique"), false);
			_ui.ShowDefeat (CurrentLevel, objectives, true);
		}
	}

	public override void ContinueAfterDefeat ()
	{	
		// Continuing sets lives to exactly two, whatever was left, before the base class resumes
		// play.
		SetLifesNumber (2);
		base.ContinueAfterDefeat ();
	}

	public void SetLifesNumber (int _lifes)
	{
		lifes = Mathf.Clamp (_lifes, 0, 100);
		_ui.numberElement.SetNbr (_lifes);
	}

	public override void Pause ()
	{
		base.Pause ();
	}

	public override void Resume ()
	{
		base.Resume ();
	}
}
