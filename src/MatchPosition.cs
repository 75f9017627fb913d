/*
 * On each LateUpdate, moves this object to matchDest's position plus offset, after the target has
 * moved in Update.
 */
using UnityEngine;

public class MatchPosition : MonoBehaviour {

	public Transform matchDest;
	private Transform myTrans;
	public Vector3 offset;

	void Awake()
	{
		myTrans = transform;
	}

	void LateUpdate () 
	{
		myTrans.position = matchDest.position + offset;
	}
}
