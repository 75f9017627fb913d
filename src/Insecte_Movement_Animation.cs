/*
 * Moves an insect along a path chosen by animation. Update turns animatedPosition into an offset
 * from the spawn position: the x part is scaled by 1.2 camera widths and the y part by a random
 * amplitude. Init must run first, since Update does nothing without _base; it also picks a random
 * animation, which narrows yClampedPourcent by that amplitude. The animator speed is the personal
 * speed times the global speed, and it is refreshed while enabled whenever the global speed
 * changes. Pause stops the animators and Resume restores them.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Animator))]
public class Insecte_Movement_Animation : MonoBehaviour {
	
	private Insecte_Base _base;
	private Transform _transform;
	private Animator _moveAnimator;

	private Vector3 startPos;

	public Vector2 animatedPosition;
	
	[SerializeField]
	private Vector2 yClampedPourcent;
	public Vector2 YClampedPourcent {get {return yClampedPourcent;}}

	private float amplitudeY;

	private float defaultSpeed;
	public float minSpeed = 1f;
	public float maxSpeed = 2f;
	private float personalSpeed;
	private float realSpeed;

	private bool reviewAnim;
	private bool goingRight;
	
	private bool pause;

	private List<Animator> visualAnimators = new List<Animator>();
	
	public MoveAnimationParameters[] usedAnimations;
	public MoveAnimationParameters currentAnimation;

	void OnEnable()
	{
		GlobalSpeedManager.OnGlobalSpeedChange += ApplyGlobalSpeed;
	}
	
	void OnDisable()
	{
		GlobalSpeedManager.OnGlobalSpeedChange -= ApplyGlobalSpeed;
	}

	public void Init()
	{
		_base = GetComponent<Insecte_Base>();
		_transform = transform;
		_moveAnimator = GetComponent<Animator>();

		visualAnimators = new List<Animator>(GetComponentsInChildren<Animator>());
		visualAnimators.Remove(_moveAnimator);

		SelectRandomAnimation();
	}

	void Start()
	{
		startPos = transform.position;

		// Start records the spawn point as the path origin and draws a random speed, kept as
		// defaultSpeed for ResetSpeed.
		float speed = Random.Range(minSpeed,maxSpeed);
		defaultSpeed = speed;
		SetSpeed(speed);
	}

	void Update()
	{
		if (!pause && _base != null)
		{
			// Example: with a camera 10 units wide and animatedPosition.x of 0.5, the x offset is
			// 6 units.
			Vector3 offset = new Vector3(animatedPosition.x*(_base.cameraRect.width*1.2f), animatedPosition.y*amplitudeY, 0f);

			// ReviewAnimation mirrors the path horizontally.
			if (reviewAnim)
			{
				offset.x = -offset.x;
			}
			Vector3 nextPosition = startPos + offset;

			// The insect flips only when its horizontal motion actually reverses.
			if (!goingRight)
			{
				if (nextPosition.x > transform.position.x)
				{
					SetDirection(true);
				}
			}
			else if (goingRight)
			{
				if (nextPosition.x < transform.position.x)
				{
					SetDirection(false);
				}
			}

			transform.position = nextPosition;
		}		
	}

	public void SelectRandomAnimation()
	{		
		SetAnimation(usedAnimations[Random.Range(0,usedAnimations.Length)]);
	}
	
	public void SetAnimation(MoveAnimationParameters _moveAnimation)
	{
		currentAnimation = _moveAnimation;

		_moveAnimator.SetInteger("MoveIndex", (int)_moveAnimation.moveAnim);

		// Example: a band of 10–90% on a camera 10 units high gives 8 units, which caps both
		// amplitude bounds.
		float maxYForAnim = (yClampedPourcent.y - yClampedPourcent.x) / 100f * _base.cameraRect.height;
		amplitudeY = Random.Range(Mathf.Min(currentAnimation.amplitudeYMin, maxYForAnim), Mathf.Min(currentAnimation.amplitudeYMax, maxYForAnim));

		if (currentAnimation.moveUpDownDirection == MoveAnimationParameters.MoveUpDown.Both)
		{
			// Example: an amplitude of 1 on a height of 10 is 10%. Both raises the lower bound and
			// lowers the upper bound by 10. OnlyUp lowers only the upper bound, and OnlyDown
			// raises only the lower bound.
			yClampedPourcent = new Vector2(YClampedPourcent.x+amplitudeY/_base.cameraRect.height*100f, YClampedPourcent.y-amplitudeY/_base.cameraRect.height*100f);
		}
		else if (currentAnimation.moveUpDownDirection == MoveAnimationParameters.MoveUpDown.OnlyUp)
		{
			yClampedPourcent = new Vector2(YClampedPourcent.x, YClampedPourcent.y-amplitudeY/_base.cameraRect.height*100f);
		}
		else if (currentAnimation.moveUpDownDirection == MoveAnimationParameters.MoveUpDown.OnlyDown)
		{
			yClampedPourcent = new Vector2(YClampedPourcent.x+amplitudeY/_base.cameraRect.height*100f, YClampedPourcent.y);
		}

		if (Debug.isDebugBuild && yClampedPourcent.y < yClampedPourcent.x)
		{
			Debug.LogError("Amplitude trop importante pour l'animation de "+name+" : "+currentAnimation.moveAnim+" / "+amplitudeY);
		}
	}

	public void SetSpeed(float _speed)
	{
		personalSpeed = _speed;

		ApplyGlobalSpeed(GlobalSpeedManager.GlobalSpeed);
	}

	public void ResetSpeed()
	{
		SetSpeed(defaultSpeed);
	}

	public void ReviewAnimation()
	{
		reviewAnim = true;
	}

	void SetDirection(bool _right)
	{
		Vector3 rot = _transform.rotation.eulerAngles;
		goingRight = _right;

		if (_right)
		{
			// A y rotation of 180° goes with goingRight, and 0 with moving left.
			rot.y = 180f;
		}
		else
		{
			rot.y = 0f;
		}

		_transform.rotation = Quaternion.Euler(rot);
	}

	public void ApplyGlobalSpeed(float _globalSpeed)
	{
		realSpeed = personalSpeed*_globalSpeed;
		ChangeAnimatorsSpeed(realSpeed);
	}

	public void Pause()
	{
		ChangeAnimatorsSpeed(0f);
		pause = true;
	}

	public void Resume(float _pauseDuration)
	{
		pause = false;
		ChangeAnimatorsSpeed(realSpeed);
	}

	void ChangeAnimatorsSpeed(float _speed)
	{
		// Nothing changes while paused. So Pause sets the speed to zero before setting pause, and
		// Resume clears pause before restoring realSpeed.
		if (!pause)
		{
			if (_moveAnimator != null)
			{
				_moveAnimator.speed = _speed;
			}

			foreach(Animator anim in visualAnimators)
			{
				if (anim != null)
				{
					// The visual animators either stop or run at the plain global speed; they
					// never use the personal speed.
					if (_speed == 0f)
					{
						anim.speed = 0f;
					}
					else
					{
						anim.speed = GlobalSpeedManager.GlobalSpeed;
					}
				}
			}
		}
	}
}
