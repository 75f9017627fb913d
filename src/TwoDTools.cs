/*
 * Turns a Vector3 into a Vector2 by dropping z.
 */
using UnityEngine;

public static class TwoDTools
{
	public static Vector2 Vector3ToVector2(Vector3 _vect3)
	{
		return new Vector2(_vect3.x, _vect3.y);
	}
}
