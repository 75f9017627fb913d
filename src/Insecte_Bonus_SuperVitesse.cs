/*
 * Super-speed bonus on an insect. Start attaches its effect, and UseBonus gives the chameleon
 * duration and speed for the boost.
 */
using UnityEngine;

public class Insecte_Bonus_SuperVitesse : Abstract_Insecte_Bonus {

	public float duration = 6f;
	public float speed = 0.3f;

	void Start () {

		GenerateFx();
	}

	public override void UseBonus()
	{
		Cameleon_Manager.Instance.ActiveBonusSuperVitesse(duration, speed);
	}

	public override void GenerateFx()
	{
		GameObject createdFx = Instantiate(Resources.Load("Fx_Bonus_SuperVitesse")) as GameObject;
		createdFx.transform.parent = transform;
		createdFx.transform.position = transform.position;
	}
}
