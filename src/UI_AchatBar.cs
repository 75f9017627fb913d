using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Ligne d'achat.
/// </summary>
public class UI_AchatBar : MonoBehaviour {

	private UI_PanneauAchatGold panneauGold;
    public int index;
    public string identifiant;
	public Text goldQuantity;
	public Text monneyCost;
    public Text reduction;
	public Image monneyImage;

	/// <summary>
	/// Init.
	/// </summary>
	/// <param name="_panneauGold">Panneau gold.</param>
    /// <param name="_index">Index</param>
	/// <param name="_goldQuantity">Gold quantity.</param>
	/// <param name="_monneyCost">Monney cost.</param>
    public void Init(UI_PanneauAchatGold _panneauGold, int _index, string _identifiant, string _goldQuantity, string _monneyCost, string _reduction)
	{
		panneauGold = _panneauGold;
        index = _index;
        identifiant = _identifiant;
		goldQuantity.text = _goldQuantity;
        monneyCost.text = _monneyCost;
        reduction.text = _reduction;
        // The sprite is loaded by index, so index 3 loads "achatOr_03". A missing resource leaves
        // the image with no sprite.
        monneyImage.sprite = Resources.Load<Sprite>("achatOr_" + _index.ToString("00"));
	}

	/// <summary>
	/// Clic.
	/// </summary>
	public void Buy()
	{
		// Init must have run first, or panneauGold is null.
		panneauGold.BuyGold(this);
	}
}
