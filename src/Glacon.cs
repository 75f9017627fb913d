/*
 * Ice block under a frozen insect: StartDestruction plays its Explosion animation, and
 * EndDestruction notifies the parent's Insect_Freeze and removes the block.
 */
using UnityEngine;

public class Glacon : MonoBehaviour
{
	private Insect_Freeze insectFreeze;
	
	private Animator _anim;
	
	
	private void Start()
	{
		insectFreeze = transform.parent.GetComponent<Insect_Freeze>();
		
		_anim = GetComponent<Animator>();
	}
	
	public void StartDestruction()
	{
		_anim.SetTrigger("Explosion");
	}
	
	public void EndDestruction()
	{
		insectFreeze.EndGlaceExplosion();
		Destroy(gameObject);
	}
}
