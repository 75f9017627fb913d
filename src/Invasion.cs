/*
 * Runs a timed survival level in which every escaping insect costs one life. Zero lives means
 * defeat, and reaching the end of the time means victory. After a victory, the end of the
 * victory-start panel triggers CalculateScoreBonus, which adds 500 points per remaining life. When
 * the bonus display ends, OnEndCalculateScoreBonus stores that total and opens the score panel.
 * Continuing after a defeat resets lives to two.
 */
using System.Collections.Generic;
using UnityEngine;

public class Invasion : BaseMode
{
	private static Invasion instance = null;
	/// <summary>
	/// Holds the bonus-inclusive score between the bonus display starting and ending.
	/// </summary>
	private int finalScore = 0;

	/// <summary>
	/// Starting lives; SetLifesNumber keeps the value within 0..100.
	/// </summary>
	public int lifes = 5;

	public static Invasion Instance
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
		_ui.ShowObjectifs (LevelData.GameObjectives.Invasion);
		_ui.ShowTimeParent ();
		_ui.SetTime (totalTime);
		
		_ui.OnVictoryStartPanelEnd += CalculateScoreBonus;
		_ui.endGameBonusToScore.OnEnd += OnEndCalculateScoreBonus;
		
		_ui.SetScoreObjective (CurrentLevel.GetScoreObjective ());
		UI_ScoreBar.instance.Init (CurrentLevel);
		
		_ui.numberElement.Show (UI_NumberElement.NumberElementType.Lifes);
		SetLifesNumber (lifes);
		
		_generator.OnInsectEvade += InsectEvade;
	}

	protected override void EndTime ()
	{
		EndGame ();
		// EndGame comes first; the gameEnded guard means an earlier defeat is not overturned here.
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
		// Example: a score of 1200 with 2 lives left gives 1200 + 1000 = 2200.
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
		// No type filter: an escape of any insect type removes a life.
		SetLifesNumber (lifes - 1);
	
		// Lives are clamped at zero, so the comparison never sees a negative count.
		if (lifes <= 0) {
			EndGame ();
			Defeat ();
		}
	}

	public override void Defeat ()
	{
		if (!gameEnded) {
			gameEnded = true;

			Dictionary<string, bool> objectives = new Dictionary<string, bool> ();
			objectives.Add (TraductionManager.GetTrad ("defeat_Invasion"), false);
			_ui.ShowDefeat (CurrentLevel, objectives, true);
		}
	}

	public override void ContinueAfterDefeat ()
	{
		// Two lives are granted, whatever the count was, before the base class resumes.
		SetLifesNumber (2);
		base.ContinueAfterDefeat ();
	}

	public void SetLifesNumber (int _lifes)
	{
		lifes = Mathf.Clamp (_lifes, 0, 100);
		_ui.numberElement.SetNbr (lifes);
	}
}
