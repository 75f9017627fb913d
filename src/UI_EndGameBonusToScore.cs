using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// End of level bonus line (remaining lives or time): the score counts up to the final score,
/// then OnEnd tells the mode to show the victory panel.
/// </summary>
public class UI_EndGameBonusToScore : MonoBehaviour {

	public Text txtTitle;
	public Text txtValue;
	public Text txtScore;

	/// <summary>
	/// Seconds taken to count the score up, and the pause before OnEnd.
	/// </summary>
	public float countDuration = 1.5f;
	public float endDelay = 1f;

	public delegate void VoidDelegate();
	public VoidDelegate OnEnd;

	/// <summary>
	/// _value is a number of lives or of seconds; seconds are rounded as the timer shows them.
	/// </summary>
	public void Show(string _title, float _value, int _currentScore, int _finalScore){
		txtTitle.text = _title;
		txtValue.text = _value.ToString("0");
		txtScore.text = _currentScore.ToString();

		gameObject.SetActive(true);
		StartCoroutine(CountScore(_currentScore, _finalScore));
	}

	IEnumerator CountScore(int _currentScore, int _finalScore){
		float time = 0f;
		while(time < countDuration){
			yield return null;
			time += Time.deltaTime;
			txtScore.text = (_currentScore + (int)((_finalScore - _currentScore) * Mathf.Clamp01(time / countDuration))).ToString();
		}
		txtScore.text = _finalScore.ToString();

		yield return new WaitForSeconds(endDelay);

		// OnEnd runs before the hide, while the coroutine is still alive.
		if(OnEnd != null)
			OnEnd();

		gameObject.SetActive(false);
	}
}
