/*
 * Base for insect bonuses: subclasses create their effect and apply the bonus.
 */
using UnityEngine;

public abstract class Abstract_Insecte_Bonus : MonoBehaviour
{
	public abstract void GenerateFx();
		
	public abstract void UseBonus();
	
	
}
