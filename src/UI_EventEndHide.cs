/*
 * Relays each EndHide call to the OnEndHide delegate when one is set.
 */
using UnityEngine;


public class UI_EventEndHide : MonoBehaviour {

	public VoidDelegate OnEndHide ;
	public delegate void VoidDelegate();

	public void EndHide () {
		if ( OnEndHide != null ) {
			OnEndHide() ;
		}
	}
}
