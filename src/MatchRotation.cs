/*
 * On each LateUpdate, copies matchDest's rotation onto this object.
 */
using UnityEngine;

public class MatchRotation : MonoBehaviour {

	public Transform matchDest;
	private Transform myTrans;
	

	void Awake()
	{
		myTrans = transform;
	}

	void LateUpdate () 
	{
		myTrans.rotation = matchDest.rotation;
	}
}
