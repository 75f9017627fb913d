/*
 * When this insect raises OnDestruction, the shield of each target insect is destroyed. This is
 * how one insect's death can strip the protection from others.
 */
using UnityEngine;

[RequireComponent(typeof(Insecte_Base))]
public class Insecte_DestroyShieldOnDeath : MonoBehaviour {
	
	public Insecte_Base[] targets;
	
	private Insecte_Base baseInsect;
	
	void Awake()
	{
		baseInsect = GetComponent<Insecte_Base>();
		baseInsect.OnDestruction += OnDestruction;
	}
	
	void OnDestruction(Insecte_Base _insect)
	{
		foreach(Insecte_Base target in targets)
		{
			target.Shield.DestroyShield();
		}
	}
}
