/*
 * On each Bloqueur collision, advances every MovePierre in the group, each of which ignores the
 * call while its own animation is playing.
 */
using UnityEngine;
[RequireComponent (typeof (Bloqueur))]
public class MoveGroupOfPierre : MonoBehaviour {
	
	private Bloqueur bloqueur;

	public MovePierre[] pierreGroup;

	private void Awake(){
		bloqueur = GetComponent<Bloqueur>();
		bloqueur.OnCollision += Collision;
	}

	public void Collision (Collider2D colider)
	{
		Debug.Log("MoveGroupOfPierre Collision");
		MoveAll();
	}

	public void MoveAll()
	{
        for (int i = 0; i < pierreGroup.Length; i++)
        {
			pierreGroup[i].PlayNextAnim();
        }
    }

}
