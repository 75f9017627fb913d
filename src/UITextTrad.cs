/*
 * Sets the Text component once in Awake to the translation of textId; unknown keys show "No
 * traduction".
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextTrad : MonoBehaviour
{
	public string textId;

	private Text textUI;

	void Awake()
	{
		textUI = GetComponent<Text>();

		textUI.text = TraductionManager.GetTrad(textId);
	}

}
