/*
 * Central per-frame controller for the chameleon. Each Update reads a tap and sends it to
 * movement, a balloon flower, an insect shield or a tongue shot. It then sets body, head and tail
 * animations from movement and stun state, and ticks bonus timers and the stun. Timed bonuses
 * store a start time and a duration, and Resume shifts every start time and the stun end by the
 * pause length. OnGetStun and OnGetBonus tell listeners such as Cameleon_SoundManager when a stun
 * or bonus occurs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

public class Cameleon_Manager : MonoBehaviour
{
	// Unique instance
	public static Cameleon_Manager Instance;
	private Camera _camera;
	private UI_Ingame _ui;
	private Cameleon_Movement _move;
	private Cameleon_Langues_Manager _langue;
	private Cameleon_Color _color;
	private Cameleon_Animator _animator;

	private BonusesManager bonusManager;

	public SpriteRenderer cheveux;

	private bool locked = false;
	private bool paused = false; 
	private bool stunned = false;
	/// <summary>
	/// Besides ending the stun, this also drives the cooldown: Stun compares it with antiStunDelay.
	/// </summary>
	private float stunEndTime;

	/// <summary>
	/// Seconds after a stun ends during which a new stun is ignored.
	/// </summary>
	public float antiStunDelay = 1f;

	public delegate void VoidDelegate();
	public VoidDelegate OnGetStun;
	public VoidDelegate OnGetBonus;

	// Bonuses
	private bool bonusMultiplesLanguesActive = false;
	private float bonusMultiplesLanguesStartTime;
	private float bonusMultiplesLanguesDuration;

	private bool bonusSuperLangueActive = false;
	private float bonusSuperLangueStartTime;
	private float bonusSuperLangueDuration;

	private bool bonusSuperVitesseActive = false;
	private float bonusSuperVitesseStartTime;
	private float bonusSuperVitesseDuration;

	private bool bonusCraneDurActive = false;
	private float bonusCraneDurStartTime;
	private float bonusCraneDurDuration;

	private bool bonusEclosionActive = false;
	private float bonusEclosionStartTime;
	private float bonusEclosionDuration;

	#region Properties
	public Cameleon_Movement Move
	{
		get {return _move;}
	}
	public Cameleon_Langues_Manager Langue
	{
		get {return _langue;}
	}
    public Cameleon_Color Color
	{
		get {return _color;}
	}
	public Cameleon_Animator Animator
	{
		get {return _animator;}
	}
	#endregion

	#region Init
	void Awake ()
	{
		Instance = this;
		_camera = Camera.main;

		_move = GetComponent<Cameleon_Movement>();
		_langue = GetComponent<Cameleon_Langues_Manager>();
		_color = GetComponent<Cameleon_Color>();
		_animator = GetComponent<Cameleon_Animator>();

		bonusManager = BonusesManager.GetInstance();

		_langue.OnEatInsecte += EatInsect;
		_langue.OnHitObstacle += HitObstacle;
        // Starts at normal speed; the super vitesse bonus raises it and StopBonusSuperVitesse sets
        // it back to 1.
        GlobalSpeedManager.GlobalSpeed = 1f;
    }
	void Start ()
	{
		// Taken in Start, when every Awake in the scene has already run.
		_ui = UI_Ingame.Instance;
	}
	#endregion

	#region Frame Update
	void Update ()
	{
		UpdateAction();
		UpdateBodyAnimation();
		UpdateHeadAnimation();
		UpdateQueueAnimation();
		UpdateBonus();
		UpdateStun();
	}

	void UpdateAction ()
	{
		// Needs both a Fire1 press this frame and at least one active touch; mouse input with no
		// touch does nothing.
		if (!locked && !paused && !stunned && Input.GetButtonDown("Fire1") && Input.touchCount > 0)
		{
            // Taps over a UI element are ignored, so pressing a button doesn't also move or shoot.
            if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
            {
                Vector3 viewportPos = _camera.ScreenToViewportPoint(Input.mousePosition);

                // Rejects presses outside the camera's viewport rectangle (0 to 1 on both axes).
                if (viewportPos.x >= 0 && viewportPos.x <= 1 && viewportPos.y >= 0 && viewportPos.y <= 1)
                {
                    Vector3 pos = _camera.ScreenToWorldPoint(Input.mousePosition);

                    int layerMask = 1 << LayerMask.NameToLayer("Clicable");
                    int layerMaskShield = 1 << LayerMask.NameToLayer("Shield");
                    int layerMaskBallon = 1 << LayerMask.NameToLayer("Ballon");

                    // Three separate rays of length 100 give a priority order: clickable ground
                    // moves the chameleon, then a balloon flower, then a shield, and anything else
                    // fires a tongue.
                    RaycastHit2D hitClicable = Physics2D.Raycast(pos, _camera.transform.forward, 100, layerMask);
                    RaycastHit2D hitShield = Physics2D.Raycast(pos, _camera.transform.forward, 100, layerMaskShield);
                    RaycastHit2D hitBallon = Physics2D.Raycast(pos, _camera.transform.forward, 100, layerMaskBallon);

                    if (hitClicable.transform != null)
                    {
                        _move.MoveTo(pos.x);
                    }
                    else if (hitBallon.transform != null)
                        hitBallon.transform.GetComponent<Abstract_Fleur>().HitFleur();
                    else if (hitShield.transform != null
                         && !(bonusSuperLangueActive && bonusManager.IsBonusUpgraded(BonusData.BonusType.SuperLangue)))
                    {
                        Insecte_Shield insectShield = hitShield.transform.GetComponent<Insecte_Shield>();
                        if (insectShield != null)
                            insectShield.GetHit();
                    }
                    else
                    {
                        // Only x and y of the world point are used as the tongue target.
                        _langue.TirerLangue(TwoDTools.Vector3ToVector2(pos));
                    }
                }
            }
		}
	}

	void UpdateBodyAnimation ()
	{
		// If not stunned
		if (!stunned)
		{
			// If currently moving : accelerate animation
			if (_move.CurrentMoveDirection != Cameleon_Movement.MoveDirectionEnum.None)
				_animator.SetBodyAnimationSpeed(1f * _move.GetPourcentSpeed() + 1f);

			// Chang animation depending on curent move direction
			switch (_move.CurrentMoveDirection)
			{
			case Cameleon_Movement.MoveDirectionEnum.None :
				_animator.SetBodyAnimation(Cameleon_Animator.BodyAnimations.Idle);
				break;
			case Cameleon_Movement.MoveDirectionEnum.Left :
				_animator.SetBodyAnimation(Cameleon_Animator.BodyAnimations.WalkLeft);
				break;
			case Cameleon_Movement.MoveDirectionEnum.Right :
				_animator.SetBodyAnimation(Cameleon_Animator.BodyAnimations.WalkRight);
				break;
			}
		}
		else
		{
			_animator.SetBodyAnimationSpeed(1f);
			_animator.SetBodyAnimation(Cameleon_Animator.BodyAnimations.Stunned);
		}
	}
	
	void UpdateHeadAnimation ()
	{
		if (_langue.IsUsingSomeTongue())
		{	
			if (stunned)
				_animator.SetHeadAnimation(Cameleon_Animator.HeadAnimations.Stunned);
			else
				_animator.SetHeadAnimation(Cameleon_Animator.HeadAnimations.Tongue);
			
			// The hair sprite is hidden while any tongue is out and shown again otherwise.
			cheveux.enabled = false;
		}
		else
		{
			if (stunned)
				_animator.SetHeadAnimation(Cameleon_Animator.HeadAnimations.Stunned);
			else
				_animator.SetHeadAnimation(Cameleon_Animator.HeadAnimations.Idle);
			
			cheveux.enabled = true;
		}
	}
	
	void UpdateQueueAnimation ()
	{
		if (stunned)
			_animator.SetQueueAnimation(Cameleon_Animator.QueueAnimations.Stunned);
		else
			_animator.SetQueueAnimation(Cameleon_Animator.QueueAnimations.Idle);
	}

	/// <summary>
	/// Called through the tongue manager's OnHitObstacle event, subscribed in Awake.
	/// </summary>
	void HitObstacle ()
	{
		_animator.SetHeadAnimation(Cameleon_Animator.HeadAnimations.Obstacle);
	}

    private void EatInsect(Insecte_Base _insect)
    {
        _animator.SetHeadAnimation(Cameleon_Animator.HeadAnimations.Eat);
    }
	#endregion

	public void Lock ()
	{
		locked = true;
	}
	public void Unlock ()
	{
		locked = false;
	}
	
	public void Pause ()
	{
		paused = true;
	}

	/// <summary>
	/// Pushing start times forward keeps pauses from using up bonuses. Example: a bonus started at
	/// 10 s with a 3 s pause gets start 13, so at 20 s it has run 7 s.
	/// </summary>
	public void Resume (float _pauseDuration)
	{
		paused = false;

		bonusMultiplesLanguesStartTime += _pauseDuration;
		bonusSuperLangueStartTime += _pauseDuration;
		bonusSuperVitesseStartTime += _pauseDuration;
		bonusCraneDurStartTime += _pauseDuration;
		bonusEclosionStartTime += _pauseDuration;
		stunEndTime += _pauseDuration;
	} 

	public void HitByBomb ()
	{
		Stun();
	}

	#region Stun
	void Stun ()
	{
		// With crane dur active no stun is taken. Example with antiStunDelay 1: a stun ending at 5
		// s allows a new one only once Time.time is past 6 s.
		if (!stunned && !bonusCraneDurActive && stunEndTime + antiStunDelay < Time.time)
		{
			stunned = true;

			// When touch by a bomb the cameleon is stunned for 1 second
			stunEndTime = Time.time + 1f;

			// Stop to move
			Langue.RentrerLangues();
			// Also zeroes the rigidbody velocity, so the chameleon halts at once.
			Move.StopToMove();

			if (OnGetStun != null)
				OnGetStun();
		}
	}

	/// <summary>
	/// Not evaluated while paused; Resume shifts the end time by the pause, so a stun keeps its
	/// length of play.
	/// </summary>
	void UpdateStun ()
	{
		// While the bomb effect is not end
		if (!paused && stunned)
		{
			// If end of stun
			if (stunEndTime <= Time.time)
				EndStun();
		}
	}

	void EndStun ()
	{	
		stunned = false;
	}
	#endregion
	
	#region Bonus
	/// <summary>
	/// While paused, no bonus progress is reported and none can expire.
	/// </summary>
	void UpdateBonus ()
	{
		if (!paused)
		{
			UpdateBonusMultiplesLangues();
			UpdateBonusSuperLangue();
			UpdateBonusSuperVitesse();
			UpdateBonusCraneDur();
			UpdateBonusEclosion();	
		}
	}

	#region Multiples langues

	/// <summary>
	/// _nbrLangues sets the maximum number of tongues; stopping always restores it to 1.
	/// </summary>
	public void ActiveBonusMultiplesLangues (float _duration, int _nbrLangues)
	{
		// Each activation overwrites the start time, so taking the bonus again restarts its full
		// duration.
		bonusMultiplesLanguesActive = true;
		bonusMultiplesLanguesStartTime = Time.time;
		bonusMultiplesLanguesDuration = _duration;

		// Set number of langues
		_langue.SetMaxLanguesNbr(_nbrLangues);

        if (bonusManager.IsBonusUpgraded(BonusData.BonusType.MultiplesLangues))
        {
            // The upgrade doubles tongue width; StopBonusMultiplesLangues restores the base width.
            Langue.SetLanguesWidthScaleBonus(2f);
        }

		_ui.ShowBonus(BonusData.BonusType.MultiplesLangues);

		if (OnGetBonus != null)
			OnGetBonus();
	}
	public void StopBonusMultiplesLangues ()
	{
		bonusMultiplesLanguesActive = false;
		_langue.SetMaxLanguesNbr(1);
		Langue.SetBaseLanguesWidthScale();
	}
	void UpdateBonusMultiplesLangues ()
	{
		if (bonusMultiplesLanguesActive)
		{
            // Fraction of the bonus elapsed. Example: start 10 s, duration 5 s, now 12.5 s gives
            // 0.5. On the last frame the value sent to the UI can exceed 1.
            float avancement = (Time.time - bonusMultiplesLanguesStartTime) / bonusMultiplesLanguesDuration;
            if (avancement >= 1f)
				StopBonusMultiplesLangues();

            _ui.SetBonusAvancement(BonusData.BonusType.MultiplesLangues, avancement);
		}
	}
	#endregion

	#region Super langue

	public void ActiveBonusSuperLangue (float _duration)
	{
		bonusSuperLangueActive = true;
		bonusSuperLangueStartTime = Time.time;
		bonusSuperLangueDuration = _duration;

		// Active super langue
		_langue.EnableSuperLangue();
        // Both this bonus and eclosion have to be off before StopBonusSuperLangue or
        // StopBonusEclosion disables the enhanced tongue.
        if(bonusManager.IsBonusUpgraded(BonusData.BonusType.SuperLangue))
            _langue.EnableSuperLangueBonus();

        _ui.ShowBonus(BonusData.BonusType.SuperLangue);

        if (OnGetBonus != null)
            OnGetBonus();
    }
	public void StopBonusSuperLangue ()
	{
		bonusSuperLangueActive = false;
		_langue.DisableSuperLangue();
		// The enhanced tongue stays on while hatching is active; StopBonusEclosion turns it off.
		if (!bonusEclosionActive) // La superlangue potentiellement donné par eclosion ne retourne pas à la normal ici
			_langue.DisableSuperLangueBonus();
	}
	void UpdateBonusSuperLangue ()
	{
		if (bonusSuperLangueActive)
		{
            float avancement = (Time.time - bonusSuperLangueStartTime) / bonusSuperLangueDuration;
            if (avancement >= 1f)
                StopBonusSuperLangue();

            _ui.SetBonusAvancement(BonusData.BonusType.SuperLangue, avancement);
        }
	}
	#endregion
	
	#region Super vitesse
	public void ActiveBonusSuperVitesse (float _duration, float _speed)
	{
		bonusSuperVitesseActive = true;
		bonusSuperVitesseStartTime = Time.time;
		bonusSuperVitesseDuration = _duration;

		// Active super vitesse
		GlobalSpeedManager.GlobalSpeed = _speed;
		
		if (bonusManager.IsBonusUpgraded(BonusData.BonusType.SuperVitesse))
		{
			// Doubled after being stored, so a 5 s upgraded bonus lasts 10 s; the speed itself is
			// not doubled.
			bonusSuperVitesseDuration *= 2;
		}

        _ui.ShowBonus(BonusData.BonusType.SuperVitesse);

        if (OnGetBonus != null)
            OnGetBonus();
    }
	public void StopBonusSuperVitesse ()
	{
		bonusSuperVitesseActive = false;
        GlobalSpeedManager.GlobalSpeed = 1f;
    }
	void UpdateBonusSuperVitesse ()
	{
		if (bonusSuperVitesseActive)
		{
            float avancement = (Time.time - bonusSuperVitesseStartTime) / bonusSuperVitesseDuration;
            if ( avancement >= 1 )
                StopBonusSuperVitesse();

            _ui.SetBonusAvancement(BonusData.BonusType.SuperVitesse, avancement);
        }
	}
	#endregion

	#region Crane dur

	public void ActiveBonusCraneDur (float _duration)
	{
		bonusCraneDurActive = true;
		bonusCraneDurStartTime = Time.time;
		bonusCraneDurDuration = _duration;

		if (bonusManager.IsBonusUpgraded(BonusData.BonusType.CraneDur))
		{
			// The upgrade doubles both max speed and acceleration, and the duration;
			// StopBonusCraneDur restores the base values.
			Move.SetSpeedMultiplicator(2.0f);
			// Same as the speed: a 5 s upgraded crane dur lasts 10 s.
			bonusCraneDurDuration *= 2;
		}

		_ui.ShowBonus(BonusData.BonusType.CraneDur);

        if (OnGetBonus != null)
            OnGetBonus();
    }

	public void StopBonusCraneDur ()
	{
		bonusCraneDurActive = false;
		Move.SetBaseSpeedParameters();
    }

	void UpdateBonusCraneDur ()
	{
		if (bonusCraneDurActive)
		{
            float avancement = (Time.time - bonusCraneDurStartTime) / bonusCraneDurDuration;
            if (avancement >= 1)
                StopBonusCraneDur();

            _ui.SetBonusAvancement(BonusData.BonusType.CraneDur, avancement);
        }
	}
	#endregion
	
	#region Eclosion
	public void ActiveBonusEclosion (float _duration)
	{
		bonusEclosionActive = true;
		bonusEclosionStartTime = Time.time;
		bonusEclosionDuration = _duration;
		
		Generator_Eclosion.Instance.StartGenerate();

        if (bonusManager.IsBonusUpgraded(BonusData.BonusType.Eclosion))
        {
            // The upgrade also starts multiples langues with 3 tongues for the same, undoubled
            // duration, on its own timer and UI bar.
            ActiveBonusMultiplesLangues(_duration, 3);
        }

		_ui.ShowBonus(BonusData.BonusType.Eclosion);

        if (OnGetBonus != null)
            OnGetBonus();
    }
	public void StopBonusEclosion ()
	{
		bonusEclosionActive = false;
		Generator_Eclosion.Instance.StopGenerate();
		// The enhanced tongue is left on while super langue is still running.
		if (!bonusSuperLangueActive)
			_langue.DisableSuperLangueBonus();
	}
	void UpdateBonusEclosion ()
	{
		if (bonusEclosionActive)
		{
            float avancement = (Time.time - bonusEclosionStartTime) / bonusEclosionDuration;
            if ( avancement >= 1)
                StopBonusEclosion();

            _ui.SetBonusAvancement(BonusData.BonusType.Eclosion, avancement);
        }
	}
	#endregion
	#endregion

    /// <summary>
    /// True if any of the five timed bonuses runs; the time bonus is instant and not counted.
    /// </summary>
    public bool IsBonusActive()
    {
        if (bonusCraneDurActive || bonusEclosionActive || bonusMultiplesLanguesActive || bonusSuperLangueActive || bonusSuperVitesseActive)
            return true;
        else
            return false;
    }

	public void UseBonusTemps(float _timeBonus)
	{
		// Adds the time at once through BaseMode; unlike other bonuses it has no timer.
		BaseMode.BaseInstance.AddTime(_timeBonus);
		UI_Ingame.Instance.ShowBonus(BonusData.BonusType.Temps);

        if (OnGetBonus != null)
            OnGetBonus();
	}
}
