/*
 * Freezes an insect. Freeze sets its movement speed to zero and attaches a scaled-down ice object,
 * and Update ends the freeze after frozenDestructionTime seconds. Speed comes back only when
 * EndGlaceExplosion is called while the insect is not frozen.
 */
using UnityEngine;

[RequireComponent(typeof(Insecte_Base))]
public class Insect_Freeze : MonoBehaviour {

	private Insecte_Base baseInsect;

	public Glacon icePrefab;
	private Glacon currentIce;

	public float frozenDestructionTime = 6f;
	private float freezeStartTime;
	private bool frozen;

	public bool Frozen
	{
		get {return frozen;}
	}


	void Start()
	{
		baseInsect = GetComponent<Insecte_Base>();
	}

	public void Freeze()
	{
		// Repeated calls while frozen neither restart the timer nor add more ice.
		if (!frozen)
		{
			frozen = true;
			freezeStartTime = Time.time;
			baseInsect.Move.SetSpeed(0f);
			currentIce = Instantiate(icePrefab, transform.position, Quaternion.identity);
			currentIce.transform.localScale = new Vector3(0.3f,0.3f,0.3f);
			currentIce.transform.parent = transform;
		}
	}

	public void EndFreeze()
	{
		frozen = false;
		currentIce.StartDestruction();
	}

	/// <summary>
	/// An insect frozen again while the old ice was breaking stays still.
	/// </summary>
	public void EndGlaceExplosion()
	{
		if (!frozen)
			baseInsect.Move.ResetSpeed();
	}

	void Update()
	{
		if (frozen)
		{
			if (freezeStartTime + frozenDestructionTime <= Time.time)
			{
				EndFreeze();
			}
		}
	}
}
