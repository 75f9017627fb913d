/*
 * Runs a level in which every placed insect must be eaten before the time runs out. Each group of
 * insects comes with the colours that may be used against it. Each eaten insect is removed from a
 * flat list, and two seconds later CheckEndGame runs. It declares victory when the list is empty.
 * Otherwise, if no unshielded insect matches a group colour paired with the chameleon's mark
 * colour, it shows the blocked screen, and the end of that screen leads to BloqueEnd's defeat
 * panel. Victory adds ten points per remaining second, and continuing after a defeat adds thirty
 * seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Puzzle : BaseMode
{
	/// <summary>
	/// Serializable so that groups can be filled in the inspector; each group pairs its insects
	/// with the colours usable against them.
	/// </summary>
	[System.Serializable]
	public class InsectGroupColor
	{
		public List<Insecte_Base> insects ;
		public List<Cameleon_Color.CameleonColors> colors ;
	}
	
	private static Puzzle instance = null;
	/// <summary>
	/// Flat copy of every group's insects built in InitUI; eaten insects are removed, so its count
	/// is the number still to eat.
	/// </summary>
	private List<Insecte_Base> allInsects; 
	public List<InsectGroupColor> groups = new List<InsectGroupColor>();
	private int finalScore = 0;
	

	public static Puzzle Instance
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
		_ui.ShowObjectifs (LevelData.GameObjectives.Puzzle);
		_ui.ShowTimeParent ();
		_ui.SetTime (totalTime);

		allInsects = new List<Insecte_Base>();
		// The group lists themselves are never changed, so CouldEatInsect can still meet eaten
		// insects there and relies on its null check for destroyed ones.
		foreach (InsectGroupColor group in groups) {
			allInsects.AddRange (group.insects);
		}

		_cameleon.Langue.OnEatInsecte += EatInsect;
		_ui.OnBloqueEnd += BloqueEnd;
		_ui.OnVictoryStartPanelEnd += CalculateScoreBonus;
		_ui.endGameBonusToScore.OnEnd += OnEndCalculateScoreBonus;

		_ui.SetScoreObjective (CurrentLevel.GetScoreObjective ());
		UI_ScoreBar.instance.Init (CurrentLevel);
	}



	private void EatInsect (Insecte_Base _insect)
	{
		// An insect eaten while paused stays in the list and so still counts as remaining.
		if (!gamePaused) {
			allInsects.Remove (_insect);
			// Each eaten insect schedules its own check, so several checks can be pending at once.
			Invoke ("CheckEndGame", 2.0f);
		}
	}

	private void CheckEndGame ()
	{
		if (allInsects.Count == 0) {
			EndGame ();
			Victory ();
		} else if (!CouldEatInsect ()) {
			EndGame ();
			_ui.ShowBloque ();
		}
	}

	private bool CouldEatInsect ()
	{
		foreach (InsectGroupColor group in groups) {
			
			// Each usable pair is one group colour plus the current mark colour; for example,
			// group colours A and B with mark colour M give the pairs (A, M) and (B, M).
			List<Cameleon_Color.CameleonColors[]> usableColors = new List<Cameleon_Color.CameleonColors[]>();
			foreach (Cameleon_Color.CameleonColors _color in group.colors) {
				usableColors.Add (new Cameleon_Color.CameleonColors[] {
					_color,
					_cameleon.Color.markColor
				});
			}

			foreach (Insecte_Base insect in group.insects) {
				
				// Shielded insects are treated as not eatable for this check.
				if (insect != null && insect.Shield == null) {

					Cameleon_Color.CameleonColors[] colorsInsect = insect.Color.GetColors ();
					foreach (Cameleon_Color.CameleonColors[] usableColor in usableColors) {
						if (HaveGoodColors (usableColor, colorsInsect))
						{
							// A single matching insect is enough to keep the game going.
							return true;
						}
					}

				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// An insect matches when each of its colours is either None or one of the two usable
	/// colours.
	/// </summary>
	private bool HaveGoodColors(Cameleon_Color.CameleonColors[] _usable, Cameleon_Color.CameleonColors[] _insectColors)
	{
		foreach (Cameleon_Color.CameleonColors	_couleurInsect in _insectColors) {
			// Example: the usable pair (A, M) accepts an insect coloured {A, None} but rejects one
			// coloured {A, C}.
			if (_couleurInsect != Cameleon_Color.CameleonColors.None && _couleurInsect != _usable [0] && _couleurInsect != _usable [1]) {
				return false;
			}
		}
		
		return true;
	}

	protected override void EndTime ()
	{
		EndGame ();
		// A board cleared within the 2 seconds before its check wins.
		if (allInsects.Count == 0)
			Victory ();
		else
			Defeat ();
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
		// Example: a score of 1500 with 12.7 s left gives (int)(1500 + 127.0) = 1627; the cast
		// truncates after the addition.
		finalScore = (int)(ScoreManager.GetScore () + remainingTime * 10);

		_ui.endGameBonusToScore.Show (TraductionManager.GetTrad ("scoreBonus_RemainingTime"), remainingTime, ScoreManager.GetScore (), finalScore);
	}

	private void OnEndCalculateScoreBonus ()
	{
		ScoreManager.SetScore (finalScore);
		_ui.ShowVictoryScorePanel (CurrentLevel, ScoreManager.GetScore ());
	}
	
	private void BloqueEnd ()
	{
		// Unlike Defeat, this marks the time objective as met and passes false as the last
		// argument.
		Dictionary<string, bool> objectives = new Dictionary<string, bool> ();
		objectives.Add (TraductionManager.GetTrad ("defeat_Puzzle"), false);
		objectives.Add (TraductionManager.GetTrad ("defeat_Temps"), true);
		_ui.ShowDefeat (CurrentLevel, objectives, false);
	}

	public override void Defeat ()
	{
		if (!gameEnded) {
			gameEnded = true;
			
			Dictionary<string, bool> objectives = new Dictionary<string, bool> ();
			objectives.Add (TraductionManager.GetTrad ("defeat_Puzzle"), false);
			objectives.Add (TraductionManager.GetTrad ("defeat_Temps"), false);
			_ui.ShowDefeat (CurrentLevel, objectives, true);
		}
	}

	public override void ContinueAfterDefeat ()
	{
		// Thirty extra seconds are added before the base class resumes.
		totalTime += 30;
		base.ContinueAfterDefeat ();
	}
}
