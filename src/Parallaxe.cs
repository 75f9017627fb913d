/*
 * Places a layer along its local x range from a value between -1 and 1, which ParallaxeManager
 * sets each frame.
 */
using UnityEngine;

public class Parallaxe : MonoBehaviour
{
	
	private Transform _trans;
	
	public float xMinLocal;    // position min en local
	public float xMaxLocal;   // Position max en local
	public float currentPourcent; // en % de xMinLocal à xMaxLocal
	private float totalRange;
	
	
	private void Start()
	{
		_trans = transform;
		
		totalRange = xMaxLocal - xMinLocal;
	}
	
	public void SetCurrentPourcent(float _pourcent)
	{
		currentPourcent = Mathf.Clamp(_pourcent, -1f, 1f);
		
		UpdatePosition();
	}
	
	public void UpdatePosition()
	{
		// A value of -1 maps to xMinLocal, 0 to the middle and 1 to xMaxLocal. With xMinLocal -2
		// and xMaxLocal 4, a value of 0.5 gives -2 + 3 + 1.5 = 2.5.
		Vector3 newPos = new Vector3(xMinLocal + (totalRange/2f) + (currentPourcent * (totalRange / 2f)),
		                             _trans.localPosition.y,
		                             _trans.localPosition.z);
		_trans.localPosition = newPos;
	}
}
