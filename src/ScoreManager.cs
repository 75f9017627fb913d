using UnityEngine;

/// <summary>
/// Gère le score dans la partie
/// </summary>
public static class ScoreManager {

	/// <summary>
	/// Pour les events qui prennent un param score en int.
	/// </summary>
	/// <param name="_score">La valeur du score.</param>
	public delegate void IntDelegate(int _score);

	/// <summary>
	/// Pour les events sans paramètres.
	/// </summary>
	public delegate void VoidDelegate();


	// SCORE
	private static int score = 0;

	// CONSECUTIVES HIT
	private static int consecutivesHit = 0;

	/// <summary>
	/// Quand le score augmente, en envoyant en param la valeur du score.
	/// </summary>
	public static IntDelegate OnScoreIncrease;

	/// <summary>
	/// Quand le score diminue, en envoyant en param la valeur du score.
	/// </summary>
	public static IntDelegate OnScoreDecrease;

	/// <summary>
	/// Quand le score est modifié d'une manière ou d'une autre.
	/// </summary>
	public static IntDelegate OnScoreChange;

	/// <summary>
	/// Lorsque le score est reseted à 0.
	/// </summary>
	public static VoidDelegate OnReset;


	/// <summary>
	/// Permet de modifier le score. Cette methode déclenche OnScoreChange.
	/// </summary>
	public static void SetScore(int _score){
		// Every path that changes the score goes through here, so OnScoreChange fires before
		// OnScoreIncrease or OnScoreDecrease.
		score = _score;
		
		if(OnScoreChange != null)
			OnScoreChange(score);
	}

	/// <summary>
	/// Incrémente le score de _value.
	/// Cette methode déclenche OnScoreChange puis OnScoreIncrease.
	/// </summary>
	/// <param name="_value">_value.</param>
	public static int IncreaseScore(int _value){
		// The multiplier applies only to increases, and the product is truncated toward zero: 10
		// points at x1.6 adds 16, 3 points at x1.3 adds 3.
		SetScore(score + (int)(_value * GetConsectivesHitScoreMultiplicator() ));

		if(OnScoreIncrease != null)
			OnScoreIncrease(score);

		return score;
	}

	/// <summary>
	/// Décrémente le score de _value.
	/// Cette methode déclenche OnScoreChange puis OnScoreDecrease.
	/// </summary>
	/// <param name="_value">_value.</param>
	public static int DecreaseScore(int _value){
		// No multiplier and no lower bound, so the score can go negative.
		SetScore(score - _value);
		
		if(OnScoreDecrease != null)
			OnScoreDecrease(score);

		return score;
	}

	public static void ResetScore(){
		// The score goes to 0 and fires OnScoreChange before the streak is cleared and OnReset
		// fires.
		SetScore(0);
		ResetConsecutivesHit();

		if(OnReset != null)
			OnReset();
	}

	public static int GetScore(){
		return score;
	}


	public static void IncrementConsecutivesHit(){
		// Nothing here resets the streak on a miss; callers must call ResetConsecutivesHit.
		consecutivesHit ++;
	}

	public static void ResetConsecutivesHit(){
		consecutivesHit = 0;
	}

	/// <summary>
	/// Revoie le multiplicateur de score basé sur consecutivesHit.
	/// </summary>
	public static float GetConsectivesHitScoreMultiplicator(){
		// Multiplier is 0.4 + 0.3 per consecutive hit, clamped to [1, 5]: 0 to 2 hits give 1, 4
		// hits give 1.6, 16 or more give 5.
		return Mathf.Clamp(0.4f + consecutivesHit * 0.3f, 1, 5);
	}
}
