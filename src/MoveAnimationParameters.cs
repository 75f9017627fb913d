/*
 * Serializable settings for one kind of movement: the animation index, the allowed vertical
 * directions and a random amplitude range.
 */
using UnityEngine;

[System.Serializable]
public class MoveAnimationParameters {

	/// <summary>
	/// Each value is cast to int and sent as the Animator's MoveIndex, so the numbers must stay in
	/// step with the Animator.
	/// </summary>
	public enum MoveAnimation
	{
		Linear = 0,
		Sinusoidal = 1,
		GoUp = 2,
		GoDown = 3,
		Spirale = 4,
		Zigzag = 5,
		Eight = 6
	}
	
	public enum MoveUpDown
	{
		Both = 0,
		OnlyUp = 1,
		OnlyDown = 2
	}
	
	public MoveAnimation moveAnim;
	
	public MoveUpDown moveUpDownDirection;
	public float amplitudeYMin = 0.4f;
	public float amplitudeYMax = 1f;
}
