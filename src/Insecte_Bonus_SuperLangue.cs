/*
 * Super-tongue bonus on an insect. Start attaches its effect, and UseBonus turns on the
 * chameleon's super tongue for duration seconds.
 */
using UnityEngine;

public class Insecte_Bonus_SuperLangue : Abstract_Insecte_Bonus {

	public float duration = 6f;


	void Start () {

		GenerateFx();
	}

	public override void UseBonus()
	{
		Cameleon_Manager.Instance.ActiveBonusSuperLangue(duration);
	}

	public override void GenerateFx()
	{
		GameObject createdFx = Instantiate(Resources.Load("Fx_Bonus_SuperLangue")) as GameObject;
		createdFx.transform.parent = transform;
		createdFx.transform.position = transform.position;
	}
}
