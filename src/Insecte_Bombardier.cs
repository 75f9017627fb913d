/*
 * Drops itemToDrop at a random rate, between frequenceMin and frequenceMax per second, fixed at
 * Start. It skips drops while paused or frozen, and Resume shifts the last drop time by the pause
 * length so no drop is lost or rushed.
 */
using UnityEngine;

[RequireComponent(typeof(Insecte_Base))]
public class Insecte_Bombardier : MonoBehaviour {

	private Insect_Freeze freeze;
	private Insecte_Base insectBase;

	private Transform trans;

	public GameObject itemToDrop;

	public float frequenceMin;
	public float frequenceMax;
	private float currentFrequence;

	private float lastBombDropTime;
	
	private bool pause = false;

	void Awake () 
	{
		freeze = GetComponent<Insect_Freeze>();
		insectBase = GetComponent<Insecte_Base>();
		trans = transform;
	}

	void Start()
	{
		currentFrequence = Random.Range(frequenceMin, frequenceMax);
		// A random offset of 0 to 1 second staggers the first drops of different insects.
		lastBombDropTime = Time.time + Random.Range(0f,1f);
	}

	void Update () 
	{
		if (!pause)
		{
			if (freeze == null || !freeze.Frozen)
			{
				// The interval is 1/frequency. Example: 2 per second drops a bomb every 0.5 s.
				if (lastBombDropTime + 1f/currentFrequence <= Time.time)
				{
					DropBomb();
				}
			}
		}
	}

	void DropBomb()
	{
		Instantiate(itemToDrop, trans.position, Quaternion.identity); 
		lastBombDropTime = Time.time;
	}
	
	public void Pause()
	{
		pause = true;
	}
	
	public void Resume(float _pauseDuration)
	{
		pause = false;
		lastBombDropTime += _pauseDuration;
	}
}
