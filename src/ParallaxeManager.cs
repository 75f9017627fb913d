/*
 * Each frame, moves every child Parallaxe layer opposite to the chameleon's horizontal position.
 */
using UnityEngine;

public class ParallaxeManager : MonoBehaviour
{
	private Parallaxe[] parallaxes;
	
	private Cameleon_Manager _cameleon;
	

	private void Start()
	{
		_cameleon = Cameleon_Manager.Instance;
		
		parallaxes = GetComponentsInChildren<Parallaxe>();
	}
	
	
	private void Update()
	{
		float cameleonXPos = _cameleon.transform.position.x;
		float cameleonMaxXPos = _cameleon.Move.xDestinationClamp;
		// A chameleon at x 3 with a clamp of 6 gives -0.5; Parallaxe clamps values beyond -1 to 1.
		float pourcent = -(cameleonXPos / cameleonMaxXPos);
		
		foreach (Parallaxe parallaxe in parallaxes)
		{
			parallaxe.SetCurrentPourcent(pourcent);
		}
	}
}
