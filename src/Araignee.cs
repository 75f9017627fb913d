/*
 * Moves a spider down in random steps on a timer and sends it back up when a chameleon tongue
 * touches it. Update starts a Descendre coroutine once the shared activeAraignee flag is on, the
 * next descent time has passed and no descent or climb is running. A tongue hit stops any descent
 * and starts Monter, which climbs a set distance and then schedules the next descent. Pause and
 * Resume freeze both coroutines and the animators and shift the timer by the paused time, and
 * ResetAraignee puts the spider back at its start position.
 */
using UnityEngine;
using System.Collections;

//=============================================================================//

public class Araignee : MonoBehaviour {

	#region Variables

	public delegate void VoidDelegate();
	public VoidDelegate OnGoBack;

	public Animator[] visualAnimators;

	/// <summary>
	/// Seconds between descents and the drop per descent, each drawn at random between its min and
	/// max.
	/// </summary>
	public float frequenceDescenteMin = .5f;
	public float frequenceDescenteMax = 1f;
	public float distanceDescenteMin = .5f;
	public float distanceDescenteMax = 1f;

	/// <summary>
	/// Ceiling for a climb, and the range for the lowest point; that floor is drawn once in Start
	/// into finalPosYReal.
	/// </summary>
	public float topPositionMax = 4.8f;
	public float finalPosYMin = -1.7f;
	public float finalPosYMax = -.8f;
	private float finalPosYReal;

	public float distanceRemonte = .3f;

	public float defaultSpeed = 5f;

	/// <summary>
	/// Static, so one flag gates descents for every spider at once.
	/// </summary>
	static public bool activeAraignee = false;

	private bool pause = false;
	private float dateNextDescente;

	private float personalSpeed;
	private float realSpeed;

	private bool descenteActive = false;

	private Transform trans;
	private Vector3 startPosition;

	private bool goingUp = false;

	private IEnumerator coroutineMonter;
	private	IEnumerator coroutineDescendre;

	#endregion

	//=============================================================================//

	#region Initialize

	void Awake(){

		trans = transform;
		// Captured before any coroutine moves the spider; ResetAraignee returns the spider here.
		startPosition = trans.position;

	}


	void Start () {

		finalPosYReal = Random.Range( finalPosYMin, finalPosYMax );

		SetSpeed( defaultSpeed );

	}

	#endregion

	//=============================================================================//

	#region Speed


	public void SetSpeed( float _speed ){

		personalSpeed = _speed;

		ApplyGlobalSpeed( GlobalSpeedManager.GlobalSpeed );

	}


	public void ResetSpeed(){

		SetSpeed( defaultSpeed );

	}


	public void ApplyGlobalSpeed( float _globalSpeed ){

		realSpeed = personalSpeed * _globalSpeed;

		ChangeAnimatorsSpeed( realSpeed );

	}




	#endregion

	//=============================================================================//

	#region Pause


	public void Pause(){

		// The animators are stopped before pause is set, because ChangeAnimatorsSpeed does nothing
		// while paused.
		ChangeAnimatorsSpeed( 0f );
		pause = true;

	}


	public void Resume( float _pauseDuration ){

		// Cleared first for the same reason. Adding the pause length means a descent that was due
		// 1 s after pausing is still due 1 s after resuming.
		pause = false;
		ChangeAnimatorsSpeed( realSpeed );

		dateNextDescente += _pauseDuration;

	}


	void ChangeAnimatorsSpeed( float _speed ){

		if( !pause ){

			// A zero request stops each animator; any other value sets it to
			// GlobalSpeedManager.GlobalSpeed.
			foreach( Animator animator in visualAnimators ){
				if( animator != null )
					animator.speed = _speed == 0f ? 0f : GlobalSpeedManager.GlobalSpeed;
			}

		}

	}


	#endregion

	//=============================================================================//

	#region Descendre

	void CallDescendre(){

		coroutineDescendre = Descendre();
		StartCoroutine( coroutineDescendre );

	}


	IEnumerator Descendre(){

		descenteActive = true;

		Vector3 curPos = trans.position;
		// E.g. from y -0.5 a 0.8 drop gives -1.3; with a floor of -1.2 it is clamped to -1.2. Once
		// the spider is at the floor, the loop below never runs.
		float destY = curPos.y - Random.Range( distanceDescenteMin, distanceDescenteMax );

		if( destY < finalPosYReal )
			destY = finalPosYReal;

		while( curPos.y > destY + .01f ){

			if( !pause ){
				// Each frame moves a smoothed fraction of the remaining gap. At 60 fps and speed
				// 5, t is about 0.083 and SmoothStep covers about 2% of the gap, until the spider
				// is within 0.01 of the target.
				curPos.y = Mathf.SmoothStep( curPos.y, destY, Time.deltaTime * personalSpeed );
				trans.position = curPos;
			}

			yield return new WaitForEndOfFrame();

		}

		descenteActive = false;

	}

	#endregion

	//=============================================================================//

	#region Monter

	void CallMonter(){

		// The descent is stopped so it can't keep pulling the spider down against the climb.
		if( coroutineDescendre != null )
			StopCoroutine( coroutineDescendre );

		descenteActive = false;
		coroutineMonter = Monter();
		StartCoroutine( coroutineMonter );

		if( OnGoBack != null )
			OnGoBack();
	}


	IEnumerator Monter(){

		goingUp = true;
		SetAnimatorMonte( true );

		Vector3 curPos = trans.position;
		float destY = curPos.y + distanceRemonte;

		if( destY > topPositionMax )
			destY = topPositionMax;

		while( curPos.y < destY - .01f ){

			if( !pause ){
				// Twice the descent rate, toward a target already capped at topPositionMax.
				curPos.y = Mathf.SmoothStep( curPos.y, destY, Time.deltaTime * personalSpeed * 2f );
				trans.position = curPos;
			}

			yield return new WaitForEndOfFrame();

		}

		// This overwrites the time set when the descent started, so a touched spider waits at
		// least frequenceDescenteMin after its climb before dropping again.
		dateNextDescente = Time.time + Random.Range( frequenceDescenteMin , frequenceDescenteMax );
		goingUp = false;
		descenteActive = false;
		SetAnimatorMonte( false );

	}


	void SetAnimatorMonte( bool _monte ){

		foreach( Animator animator in visualAnimators ){
			if( animator != null )
				animator.SetBool( "monte", _monte );
		}

	}


	#endregion

	//=============================================================================//

	void Update(){

		// The next time is counted from the start of this descent. If a descent outlasts it, the
		// next one starts as soon as descenteActive clears.
		if( !pause && activeAraignee && dateNextDescente <= Time.time && !descenteActive && !goingUp ){
			CallDescendre();
			dateNextDescente = Time.time + Random.Range( frequenceDescenteMin , frequenceDescenteMax );
		}

	}

	//=============================================================================//

	void OnTriggerEnter2D( Collider2D other ){

		Cameleon_Langue langue = other.transform.GetComponent<Cameleon_Langue>();

		// Checked before ToucheObstacle, which marks the tongue as having hit something. The
		// spider is counted as eaten but is never added to the tongue's captures.
		if( langue != null && langue.CouldCatchSomething() ){

			// Skipped while climbing, so a second touch doesn't start a second Monter coroutine.
			if( !goingUp )
				CallMonter();

			langue.ToucheObstacle();
			langue.IncrementNbrInsectesManges( Insecte_Base.TypeInsect.Araignee );

		}

	}

	//=============================================================================//

	public void ResetAraignee(){

		// Both coroutines are stopped before the spider is moved back to its start position, so
		// neither overwrites that position afterwards; their flags are cleared, since the stopped
		// coroutines never reach their own ends.
		if( coroutineDescendre != null )
			StopCoroutine( coroutineDescendre );
		if( coroutineMonter != null )
			StopCoroutine( coroutineMonter );
		descenteActive = false;
		goingUp = false;

		SetAnimatorMonte( false );
		trans.position = startPosition;
	}


}
