/*
 * Bonus that shows its effect prefab on the insect at start and, when used, activates the
 * chameleon's CraneDur bonus for duration seconds.
 */
using UnityEngine;

public class Insecte_Bonus_CraneDur : Abstract_Insecte_Bonus
{
	
	public float duration = 10f;
	
	
	private void Start()
	{
		GenerateFx();
	}
	
	
	public override void GenerateFx()
	{
		GameObject emptyFx = Instantiate(Resources.Load("Fx_Bonus_CraneDur")) as GameObject;
		// Parenting makes the effect follow the insect.
		emptyFx.transform.parent = transform;
		emptyFx.transform.position = transform.position;
	}
	
	public override void UseBonus()
	{
		Cameleon_Manager.Instance.ActiveBonusCraneDur(duration);
	}
	
}
