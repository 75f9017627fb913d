/*
 * Picks a localized sprite once in Awake, loading from Resources the image base name joined with
 * the current language name.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageTrad : MonoBehaviour
{
	private Image imageUI;

	public string imageBaseName;

	void Awake()
	{
		imageUI = GetComponent<Image>();

		// For example, "title" with French loads "titleFrench". The sprite does not change if the
		// language changes later.
		imageUI.sprite = Resources.Load<Sprite>(imageBaseName + TraductionManager.GetInstance().GetCurrentLanguage());
	}

}
