/*
 * Time bonus on an insect. Start attaches its effect, and UseBonus grants bonusTemps seconds
 * through the chameleon manager. The amount is doubled when the Temps bonus is upgraded, so the
 * default 5 becomes 10.
 */
using UnityEngine;

public class Insecte_Bonus_Temps : Abstract_Insecte_Bonus {
	
	public float bonusTemps = 5f;
	
	void Start () {
		
		GenerateFx();
	}
	
	public override void UseBonus()
	{
		float realBonus = bonusTemps;
		if (BonusesManager.GetInstance().IsBonusUpgraded(BonusData.BonusType.Temps))
		{
			realBonus = realBonus*2f;
		}
		Cameleon_Manager.Instance.UseBonusTemps(realBonus);
	}
	
	public override void GenerateFx()
	{
		GameObject createdFx = Instantiate(Resources.Load("Fx_Bonus_Temps")) as GameObject;
		createdFx.transform.parent = transform;
		createdFx.transform.position = transform.position;
	}
}
