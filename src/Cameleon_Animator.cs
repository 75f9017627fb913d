/*
 * Drives the body, head and queue animators of the chameleon through three enum states. Each
 * setter caches the last state and writes Animator parameters only when the state changes, so
 * calling it every frame with the same value re-fires no trigger. Awake sets the body to Idle.
 */
using UnityEngine;

//=============================================================================//

public class Cameleon_Animator : MonoBehaviour {


	#region Public Members

	public Animator bodyAnim;
	public Animator headAnim;
	public Animator queueAnim;

	#endregion

	//=============================================================================//

	#region Enums

	public enum BodyAnimations{ None, Idle, WalkLeft, WalkRight, Stunned }
	public enum HeadAnimations{ None, Idle, Tongue, Eat, Obstacle, Stunned }
	public enum QueueAnimations{ None, Idle, Stunned }


	#endregion


	//=============================================================================//

	#region Private Members

	BodyAnimations currentBodyAnim;
	/// <summary>
	/// All three start at None, the first member, so Awake's first Idle request for the body is
	/// still applied.
	/// </summary>
	HeadAnimations currentHeadAnim;
	QueueAnimations currentQueueAnim;

	#endregion

	//=============================================================================//


	#region Initialization

	void Awake(){

		SetBodyAnimation( BodyAnimations.Idle );

	}

	#endregion

	//=============================================================================//

	#region Setters

	public void SetBodyAnimation( BodyAnimations _anim ){

		if( _anim != currentBodyAnim ){

			currentBodyAnim = _anim;

			switch( _anim ){

			// Each state leaves exactly one of WalkLeft, WalkRight and KO true, or none for Idle.
			// None only updates the cache.
			case BodyAnimations.Idle : bodyAnim.SetBool( "WalkLeft", false ); bodyAnim.SetBool( "WalkRight", false ); bodyAnim.SetBool( "KO", false ); break;
			case BodyAnimations.WalkLeft : bodyAnim.SetBool( "WalkLeft", true ); bodyAnim.SetBool( "WalkRight", false ); bodyAnim.SetBool( "KO", false ); break;
			case BodyAnimations.WalkRight : bodyAnim.SetBool( "WalkLeft", false ); bodyAnim.SetBool( "WalkRight", true ); bodyAnim.SetBool( "KO", false ); break;
			case BodyAnimations.Stunned : bodyAnim.SetBool( "WalkLeft", false ); bodyAnim.SetBool( "WalkRight", false ); bodyAnim.SetBool( "KO", true ); break;

			default : break;

			}

		}

	}

	public void SetBodyAnimationSpeed( float _speed ){

		bodyAnim.speed = _speed;

	}

	public void SetHeadAnimation( HeadAnimations _anim ){

		if( _anim != currentHeadAnim ){

			currentHeadAnim = _anim;

			switch( _anim ){

			case HeadAnimations.None : break;
			case HeadAnimations.Idle : headAnim.SetBool( "Stunned", false ); headAnim.SetBool( "Tongue", false ); break;
			case HeadAnimations.Tongue : headAnim.SetBool( "Tongue", true ); break;
			// Because of the cache, two Eat requests in a row fire the trigger only once; another
			// state must come between them. Eat and Stunned also drop Tongue, while Obstacle only
			// fires its trigger.
			case HeadAnimations.Eat : headAnim.SetTrigger( "Eat" ); headAnim.SetBool( "Tongue", false ); break;
			case HeadAnimations.Obstacle : headAnim.SetTrigger( "Obstacle" ); break;
			case HeadAnimations.Stunned : headAnim.SetBool( "Tongue", false ); headAnim.SetBool( "Stunned", true ); break;

			default : break;

			}

		}

	}

	public void SetQueueAnimation( QueueAnimations _anim ){

		if( _anim != currentQueueAnim ){

			currentQueueAnim = _anim;

			switch( _anim ){

			case QueueAnimations.None : break;
			case QueueAnimations.Idle : queueAnim.SetBool( "KO", false ); break;
			case QueueAnimations.Stunned : queueAnim.SetBool( "KO", true ); break;

			default : break;

			}

		}

	}

	#endregion

}
