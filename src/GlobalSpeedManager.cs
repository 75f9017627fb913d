/*
 * Static game-speed value whose setter notifies OnGlobalSpeedChange listeners every time it is
 * assigned, even with an unchanged value.
 */
using UnityEngine;

public static class GlobalSpeedManager
{
	public delegate	void FloatDelegate(float _speed);
	
	
	private static float globalSpeed = 1f;
	
	public static FloatDelegate OnGlobalSpeedChange;
	
	
	public static float GlobalSpeed
	{
		get
		{
			return globalSpeed;
		}
		set
		{
			globalSpeed = value;
			if (OnGlobalSpeedChange != null)
			{
				OnGlobalSpeedChange(globalSpeed);
			}
		}
	}
	
	
}
