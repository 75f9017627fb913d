/*
 * Destroys its own GameObject when EndDestruction is called, which its region marks as called from
 * the Animator.
 */
using UnityEngine;

//=============================================================================//

public class Toile_Explosion : MonoBehaviour {

	#region Appelle par Animator

	public void EndDestruction(){

		Destroy( gameObject );

	}

	#endregion

}
