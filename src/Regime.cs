/*
 * Runs a timed level in which set quantities of given insect types must be eaten. The inspector
 * array insectsToEat seeds both the objective grid and a dictionary of remaining counts. Each
 * eaten insect of a listed type lowers its count, and a type that reaches zero is removed from
 * both. An empty dictionary then means victory, while running out of time means defeat. Victory
 * adds 100 points per remaining second.
 */
using System.Collections.Generic;
using UnityEngine;

public class Regime : BaseMode
{
	private static Regime instance = null;
	/// <summary>
	/// Each element's type must be distinct, because Dictionary.Add in InitUI throws on a duplicate
	/// key.
	/// </summary>
	public RegimeElement[] insectsToEat ;
	/// <summary>
	/// Only types still to be eaten are kept here; insects of any other type are ignored by
	/// EatInsect.
	/// </summary>
	private Dictionary<Insecte_Base.TypeInsect, int> quantityInsectsToEat = new Dictionary<Insecte_Base.TypeInsect, int> ();
	private int finalScore = 0;

	public static Regime Instance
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
		_ui.ShowObjectifs (LevelData.GameObjectives.Regime);
		_ui.ShowTimeParent ();
		_ui.SetTime (totalTime);
		
		_ui.OnVictoryStartPanelEnd += CalculateScoreBonus;
		_ui.endGameBonusToScore.OnEnd += OnEndCalculateScoreBonus;

		_ui.gridInsectesObjective.Show ();
		_ui.SetScoreObjective (CurrentLevel.GetScoreObjective ());
		UI_ScoreBar.instance.Init (CurrentLevel);

		foreach (RegimeElement element in insectsToEat) {

			_ui.gridInsectesObjective.AddInsectElement (element.typeInsect, element.quantity);
			quantityInsectsToEat.Add (element.typeInsect, element.quantity);
		}

		// Every insect the tongue eats is routed to EatInsect.
		Cameleon_Manager.Instance.Langue.OnEatInsecte += EatInsect;
	}

	protected override void EndTime ()
	{
		EndGame ();
		Defeat ();
	}

	private void EatInsect (Insecte_Base _insect)
	{
		// Insects whose type is unlisted or already completed change nothing.
		if (quantityInsectsToEat.ContainsKey (_insect.type)) {
			quantityInsectsToEat [_insect.type]--;
			_ui.gridInsectesObjective.UpdateInsectElement (_insect.type, quantityInsectsToEat [_insect.type]);
			
			// A type is removed, and victory checked, only when its count reaches exactly zero.
			if (quantityInsectsToEat [_insect.type] == 0) {
				quantityInsectsToEat.Remove (_insect.type);
				_ui.gridInsectesObjective.RemoveInsectElement (_insect.type);
				CheckVictory ();
			}
		}
	}

	protected override void CheckVictory ()
	{
		if (quantityInsectsToEat.Count == 0) {
			EndGame ();
			Victory ();
		}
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
		float remainingTime = GetRemainingTime ();
		// Example: a score of 800 with 4.5 s left gives 800 + 450 = 1250.
		finalScore = (int)(ScoreManager.GetScore () + remainingTime * 100);

		_ui.endGameBonusToScore.Show (TraductionManager.GetTrad ("scoreBonus_RemainingTime"), remainingTime, ScoreManager.GetScore (), finalScore);
	}

	private void OnEndCalculateScoreBonus ()
	{
		ScoreManager.SetScore (finalScore);
		_ui.ShowVictoryScorePanel (CurrentLevel, ScoreManager.GetScore ());
	}
	
	public override void Defeat ()
	{
		if (!gameEnded) {
			gameEnded = true;
			
			Dictionary<string, bool> objectives = new Dictionary<string, bool> ();
			objectives.Add (TraductionManager.GetTrad ("defeat_Regime"), false);
			_ui.ShowDefeat (CurrentLevel, objectives, true);
		}
	}

	public override void ContinueAfterDefeat ()
	{
		// Ten seconds are added. The CheckVictory call afterwards ends the game at once in victory
		// if every listed type was already completed.
		totalTime += 10;
		base.ContinueAfterDefeat ();
	
		CheckVictory ();
	}
}
