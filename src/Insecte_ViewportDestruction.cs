/*
 * After a grace period of waitingTime seconds from Start, this reports the insect as evaded once
 * its position is more than 10% outside the viewport on any side. The check repeats every frame,
 * and Insecte_Base makes the repeats harmless.
 */
using UnityEngine;

public class Insecte_ViewportDestruction : MonoBehaviour {

	private Insecte_Base _base;
	
	private Camera _camera;
	protected Transform _transform;

	public float waitingTime = 2f;
	
	private float startTime;

	void Awake()
	{
		_camera = Camera.main;
		_transform = transform;
		_base = GetComponent<Insecte_Base>();
	}

	void Start () 
	{
		startTime = Time.time;
	}
	
	void Update () 
	{
		if (Time.time >= startTime+waitingTime)
		{
			Vector3 viewPos = _camera.WorldToViewportPoint(_transform.position);
			
			if (viewPos.x < -0.1f || viewPos.y < -0.1f || viewPos.x > 1.1f || viewPos.y > 1.1f)
			{
				_base.EvadeDestruction();
			}
		}
	}
}
