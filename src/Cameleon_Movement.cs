/*
 * Moves the chameleon sideways toward a target x by setting Rigidbody2D velocity. MoveTo clamps
 * the target, picks a direction and resets speed when the direction changes. FixedUpdate then
 * accelerates up to maxSpeed and stops once the position reaches or passes the target. Bonuses can
 * multiply the speed limits, and SetBaseSpeedParameters restores them.
 */
using UnityEngine;

public class Cameleon_Movement : MonoBehaviour
{
	public enum MoveDirectionEnum {None, Left, Right};
	private Transform _transform;
	private Rigidbody2D _rigid;

	public float xDestinationClamp = 2.5f;
	private float xDestination;

	public float baseAcceleration = 4f;
	private float acceleration = 1f;
	public float baseMaxSpeed = 3f;
	private float maxSpeed = 2f;
	private float currentSpeed;

	private MoveDirectionEnum currentMoveDirection;

	public delegate void FloatDelegate (float _destX);
	public FloatDelegate OnMove;


	#region Propreties
	public float CurrentSpeed
	{
		get { return currentSpeed;}
	}
	public MoveDirectionEnum CurrentMoveDirection
	{
		get { return currentMoveDirection;}
	}
	#endregion
	void Start ()
	{
		_transform = transform;
		_rigid = GetComponent<Rigidbody2D>();

		// Destination starts at the current position, so nothing moves before the first MoveTo.
		xDestination = transform.position.x;
		SetBaseSpeedParameters();
	}

	#region Move
	void FixedUpdate ()
	{
		// If the cameleon is not move : return
		if (CurrentMoveDirection == MoveDirectionEnum.None)
			return;

		// Current speed update
		currentSpeed += Time.deltaTime * acceleration;

		// Clamp speed to max speed
		if (currentSpeed > maxSpeed)
			currentSpeed = maxSpeed;
		
		// Set velocity on rigidbody
		float x = 1f;
		if (CurrentMoveDirection == MoveDirectionEnum.Left)
			x = -1f;
		
		// Vertical velocity is kept. Example: acceleration 4 and max speed 3 reach full speed
		// after 0.75 s.
		_rigid.velocity = new Vector2(x * currentSpeed, _rigid.velocity.y);
		
		// Test if the cameleon have to stop to move
		if (CurrentMoveDirection == MoveDirectionEnum.Right)
		{
			// Uses >= and <= so a frame that overshoots the target still stops the movement.
			if (_transform.position.x >= xDestination)
				StopToMove();
			
		}
		if (CurrentMoveDirection == MoveDirectionEnum.Left)
		{
			if (_transform.position.x <= xDestination)
				StopToMove();
		}
	}

	public void MoveTo (float _xDest)
	{
		// Clamp destination buffer
		xDestination = Mathf.Clamp(_xDest, -xDestinationClamp, xDestinationClamp);

		MoveDirectionEnum newDir = MoveDirectionEnum.None;
		if (xDestination > _transform.position.x)
		{
			newDir = MoveDirectionEnum.Right;
		}
		else if (xDestination < _transform.position.x)
		{
			newDir = MoveDirectionEnum.Left;
		}

		// Si on change de sens on remet la vitesse à zero
		if (currentMoveDirection != newDir)
			currentSpeed = 0;
	
		currentMoveDirection = newDir;

		if (OnMove != null)
			OnMove(_xDest);
	}
	
	public void StopToMove ()
	{	
		currentMoveDirection = MoveDirectionEnum.None;
		_rigid.velocity = Vector2.zero;
	}
	#endregion

	#region Speed getter/setter
	public float GetPourcentSpeed ()
	{
		// Fraction of max speed, from 0 to 1, used by Cameleon_Manager to scale the walk
		// animation.
		return currentSpeed / maxSpeed;
	}

	public void SetBaseSpeedParameters ()
	{
		acceleration = baseAcceleration;
		maxSpeed = baseMaxSpeed;
	}

	public void SetSpeedMultiplicator (float _speedMultiplicator)
	{
		// Example with multiplier 2 and defaults: max speed 6 and acceleration 8.
		maxSpeed = baseMaxSpeed * _speedMultiplicator;
		acceleration = baseAcceleration * _speedMultiplicator;
	}
	#endregion
}
