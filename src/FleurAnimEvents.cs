/*
 * Relays animation events to the parent flower's grow-end, power and explosion-end methods.
 */
using UnityEngine;

public class FleurAnimEvents : MonoBehaviour {

	public Abstract_Fleur fleurParent;

	public void EndGrowEvent()
	{
		fleurParent.EndGrow();
	}
	public void UsePowerEvent()
	{
		fleurParent.UsePower();
	}
	public void EndExplosionEvent()
	{
		fleurParent.EndExplosion();
	}
}
