using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game counter with its icon: the lives left (Evasion, Invasion) or the shots left (Sniper).
/// Stays hidden in the modes that never call Show.
/// </summary>
public class UI_NumberElement : MonoBehaviour {

	public enum NumberElementType {
		Lifes,
		Actions
	}

	public GameObject iconLifes;
	public GameObject iconActions;
	public Text txtNbr;

	public void Show(NumberElementType _type){
		iconLifes.SetActive(_type == NumberElementType.Lifes);
		iconActions.SetActive(_type == NumberElementType.Actions);
		gameObject.SetActive(true);
	}

	public void SetNbr(int _nbr){
		txtNbr.text = _nbr.ToString();
	}
}
