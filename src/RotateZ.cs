/*
 * Spins this object about its local z axis at rotationSpeed degrees per second.
 */
using UnityEngine;

public class RotateZ : MonoBehaviour
{
	public float rotationSpeed = 1.0f;
	private Transform trans;
	
	void Awake()
	{
		trans = this.transform;
	}
	
	void Update()
	{
		// Scaling by deltaTime keeps the spin rate independent of frame rate.
		trans.Rotate( new Vector3(0, 0, rotationSpeed * Time.deltaTime) );
	}
}
