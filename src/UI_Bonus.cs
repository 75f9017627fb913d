/*
 * Shows one active bonus: a logo loaded from Resources by bonus type name, and a timer image whose
 * fill tracks progress.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Bonus : MonoBehaviour {

	public Image timeSprite;
	public Image bonusSprite;

	public void Init(BonusData.BonusType _bonus){
		bonusSprite.sprite = Resources.Load<Sprite>("logo_bonus_" + _bonus);
		SetAvancement(0);
	}

	public void SetAvancement(float _avancement){
		timeSprite.fillAmount = _avancement;
	}
}
