/*
 * One grid cell for an insect objective: it shows the insect picto and a quantity, and tints the
 * background with validColor once the quantity reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GridInsectElement : MonoBehaviour {

	public Image imgFond;
	public Image imgInsect;
	public Text txtQuantity;
	public Color validColor;

	public void Init(Insecte_Base.TypeInsect _type, int _quantity){
		imgInsect.sprite = Resources.Load<Sprite>(_type + "_Picto");
		txtQuantity.text = _quantity.ToString();
	}

	public void SetQuantity(int _quantity){
		txtQuantity.text = _quantity.ToString();

		if(_quantity <= 0){
			imgFond.color = validColor;
		}
	}
}
