/*
 * Displays one objective row: its text, plus a sprite chosen by whether the objective was
 * completed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_DefeatObjectif : MonoBehaviour {

	public Image imgChecked;
	public Text txtObjective;

	public Sprite completed;
	public Sprite notCompleted;

	public void Init(string _objectiveText, bool _completed){
		txtObjective.text = _objectiveText;

		if(_completed)
			imgChecked.sprite = completed;
		else
			imgChecked.sprite = notCompleted;
	}
}
