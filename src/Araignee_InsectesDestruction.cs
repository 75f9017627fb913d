/*
 * Removes every Insecte_Base whose collider enters this trigger: it calls the insect's
 * MapElementDestruction and spawns fxDisparitionInsecte at the insect's position. On Awake it also
 * spawns that effect once at its own position, guarded by a static flag that all instances share.
 */
using UnityEngine;

//=============================================================================//

public class Araignee_InsectesDestruction : MonoBehaviour {

	#region Members

	/// <summary>
	/// Static, so it stays true for later instances and later scenes until the domain reloads. It
	/// is set even when no effect is assigned.
	/// </summary>
	public static bool defaultFxGenerated = false;

	public Araignee _araignee;
	public GameObject fxDisparitionInsecte;

	#endregion

	//=============================================================================//

	#region Initialize


	void Awake(){

		GenerateDefaultFx();

	}

	#endregion

	//=============================================================================//

	#region Collision

	void OnTriggerEnter2D( Collider2D other ){

		Insecte_Base insecte = other.GetComponent<Insecte_Base>();

		if( insecte != null )
			EatInsect( insecte );

	}


	void EatInsect( Insecte_Base _insect ){

		_insect.MapElementDestruction();

		if( fxDisparitionInsecte != null )
			Instantiate( fxDisparitionInsecte, _insect.transform.position, Quaternion.identity );

	}

	#endregion


	//=============================================================================//

	#region Set Up

	public void GenerateDefaultFx(){

		if( !defaultFxGenerated ){

			if( fxDisparitionInsecte != null )
				Instantiate( fxDisparitionInsecte, transform.position, Quaternion.identity );

			defaultFxGenerated = true;

		}

	}


	#endregion

	//=============================================================================//

}
