/*
 * Flower that, when hit while ready, freezes every insect within its radius that has an
 * Insect_Freeze component. Insects are reached directly or through their shield, and a static
 * event is raised afterwards.
 */
using UnityEngine;

public class FleurGlace : Abstract_Fleur
{
	public delegate void VoidDelegate();
	public static VoidDelegate OnFreezeFlowerExplosion;
	
	public float radius = 2f;
	
	
	
	
	public override void HitFleur()
	{
		if (IsReady)
		{
            StartExplosion();
		}
	}
	

	
	public override void UsePower()
	{
		int layerMask = 1 << LayerMask.NameToLayer("Insecte");
		RaycastHit2D[] hitInfoList = Physics2D.CircleCastAll((Vector2)transform.position, radius, new Vector2(0, 0), 1f, layerMask);
		foreach (RaycastHit2D hitInfo in hitInfoList)
		{
			// Insects without Insect_Freeze are left untouched.
			Insect_Freeze insecteFreeze = hitInfo.transform.GetComponent<Insect_Freeze>();
			if (insecteFreeze != null)
			{
				insecteFreeze.Freeze();
			}
		}
		layerMask = 1 << LayerMask.NameToLayer("Shield");
		RaycastHit2D[] hitInfoListShield = Physics2D.CircleCastAll((Vector2)transform.position, radius, new Vector2(0, 0), 1f, layerMask);
		foreach (RaycastHit2D hitInfo in hitInfoListShield)
		{
			// Shield colliders belong to a child of the insect, hence the lookup on the parent.
			Transform parentTransform = hitInfo.transform.parent;
			if (parentTransform != null)
			{
				Insect_Freeze insecteFreeze = parentTransform.GetComponent<Insect_Freeze>();
				if (insecteFreeze != null)
				{
					insecteFreeze.Freeze();
				}
			}
		}
		
		if (OnFreezeFlowerExplosion != null)
		{
			OnFreezeFlowerExplosion();
		}
	}
	
	
}
