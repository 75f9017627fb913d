/*
 * Shows one bonus as a toggle with its stock count: Init binds it to a BonusData and listens for
 * quantity changes until disabled, and each change redraws the count and recomputes the state. The
 * checked state is stored in PlayerPrefs under "Bonus_Active_" plus the bonus name, so it carries
 * over to later panels; UI_PanneauLevel reads BonusActive when the level starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_ToggleBonus : MonoBehaviour
{
	public Image background;
	public Image checkedImage;
	public Image plusImage;
	public Text txtQuantity;
    public Button bonusBtn;

    BonusData currentBonus;
    public BonusData CurrentBonus { get{ return currentBonus; } }
    bool bonusActive;
    public bool BonusActive { get{ return bonusActive; } }

	void OnDisable() {
		if(currentBonus != null)
			currentBonus.OnCurrentQuantityUpdate -= UpdateBonusQuantity;
	}

	public void Init(BonusData _bonus) {
        currentBonus = _bonus;
        UpdateBonusQuantity(currentBonus.CurrentQuantity);
        background.sprite = Resources.Load<Sprite>("logo_bonus_" + _bonus.Bonus);
		currentBonus.OnCurrentQuantityUpdate += UpdateBonusQuantity;
    }

	void UpdateBonusQuantity(int _quantity) {
		txtQuantity.text = _quantity.ToString();
		checkedImage.enabled = false;
		plusImage.enabled = false;
        
        UpdateAccessibility();
    }

	void UpdateAccessibility() {
		if(!currentBonus.Unlocked) {
			SetBonusInactive();
            bonusBtn.interactable = false;
		}
		else {
            bonusBtn.interactable = true;
			if(currentBonus.CurrentQuantity > 0) {
				// A missing key reads as "True", so a stocked bonus starts checked.
				if(bool.Parse(PlayerPrefs.GetString("Bonus_Active_" + currentBonus.Bonus, "True"))){
					SetBonusActive();
				}
				else{
					SetBonusInactive();
				}
			}
			else {
                SetBonusInactive();
				// Locked bonuses and stocks of 0 or less are written back as inactive, so after
				// unlocking or restocking the toggle comes back unchecked.
				if(currentBonus.CurrentQuantity == 0)
					plusImage.enabled = true;
			}
		}
	}

	public void PressButton() {
        if(currentBonus.CurrentQuantity > 0){
            if(bonusActive)
                SetBonusInactive();
            else
                SetBonusActive();
        }
        else{
            // With no stock, pressing opens the bonus shop instead of toggling.
            UI_PanneauAchatBonus.Instance.Show(currentBonus);
        }
	}

	void SetBonusActive() {
		PlayerPrefs.SetString("Bonus_Active_" + currentBonus.Bonus, "True");
		checkedImage.enabled = true;
        bonusActive = true;
	}

	void SetBonusInactive() {
		PlayerPrefs.SetString("Bonus_Active_" + currentBonus.Bonus, "False");
		checkedImage.enabled = false;
        bonusActive = false;
	}
}
