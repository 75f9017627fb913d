/*
 * Runs one chameleon tongue as a small state machine: hidden when Retractee, growing toward a
 * target when Sort, shrinking when Rentre. The tongue's length is its sprite's Y scale, which
 * Update changes each frame by speed, and its up axis is turned toward the target. Hits come in
 * through AttrapeInsecte and ToucheObstacle. When the tongue is fully in, FinRentrerLangue scores
 * and destroys what it caught, resets through Init and raises OnRetractEnd. Counts of eaten types
 * build up in NbrInsectesManges until a caller clears them.
 */
using UnityEngine;
using System.Collections.Generic;

//=============================================================================//

public class Cameleon_Langue : MonoBehaviour {


	#region Public Members

	public delegate void VoidDelegate();
	public VoidDelegate OnHitObstacle;

	public delegate void InsectDelegate( Insecte_Base _insect );
	public InsectDelegate OnEatInsecte;

	public delegate void LangueDelegate( Cameleon_Langue _langue );
	public LangueDelegate OnRetractEnd;

	public VoidDelegate OnMissInsect;

	public Transform positionBout;

	#endregion


	//=============================================================================//

	#region Private Members

	public enum EtatLangue{ Sort, Rentre, Immobile, Retractee };
	private EtatLangue currentState = EtatLangue.Retractee;

	private Vector2 destination;

	/// <summary>
	/// World length of the tongue sprite at Y scale 1; e.g. 256 px at 100 pixels per unit gives
	/// 2.56 units.
	/// </summary>
	private float tailleInitialeLangue;
	/// <summary>
	/// Width scale read in Awake. Width bonuses always multiply this value, so they never compound.
	/// </summary>
	private float langueBaseScaleX;

	#endregion

	//=============================================================================//

	#region Visible Private Members

	public float baseSpeed = 4f;
	/// <summary>
	/// Scale units per second; Start replaces it with baseSpeed.
	/// </summary>
	private float speed = 20f;

	public Transform langue;

	#endregion

	//=============================================================================//

	#region Invisible Private Members

	public SpriteRenderer[] visuelElements;

	private List< Insecte_Base > insectesCaptures = new List< Insecte_Base >();
	private List< GameObject > matchPositionGO = new List< GameObject >();

	/// <summary>
	/// Set by the first catch or obstacle of a shot and cleared by Init. With superLangueBonus,
	/// more catches are still taken.
	/// </summary>
	private bool alreadyHitSomething = false;

	private bool superLangueBonus = false;
	private bool superLangue = false;

	private Dictionary< Insecte_Base.TypeInsect, int > nbrInsectesManges = new Dictionary< Insecte_Base.TypeInsect, int > ();

	#endregion

	//=============================================================================//

	#region Accessors

	public EtatLangue CurrentState{
		get{ return currentState; }
	}

	public bool AlreadyHitSomething{
		get{ return alreadyHitSomething; }
	}

	public bool SuperLangueBonus{
		get{ return superLangueBonus; }
		set{ superLangueBonus = value; }
	}

	public bool SuperLangue{
		get{ return superLangue; }
		set{ superLangue = value; }
	}

	public Dictionary< Insecte_Base.TypeInsect, int > NbrInsectesManges{
		get{ return nbrInsectesManges; }
	}

	#endregion

	//=============================================================================//

	#region Initialize

	void Awake(){

		langueBaseScaleX = langue.localScale.x;

	}


	void Start(){

		Init();
		SetBaseSpeed();

	}


	void Init(){

		ChangeState( EtatLangue.Retractee );

		Vector3 newScale = langue.localScale;
		newScale.y = 0f;
		langue.localScale = newScale;

		alreadyHitSomething = false;

		Sprite spr = langue.GetComponent<SpriteRenderer>().sprite;
		tailleInitialeLangue = spr.rect.height / spr.pixelsPerUnit;

		insectesCaptures = new List< Insecte_Base >();
		matchPositionGO = new List< GameObject >();

	}

	#endregion

	//=============================================================================//

	#region Public Functions

	public void TirerLangue( Vector2 _dest ){

		// A shot is accepted only from the fully retracted state; while the tongue is out, further
		// calls are ignored.
		if( currentState == EtatLangue.Retractee ){
			ChangeState( EtatLangue.Sort );
			destination = _dest;
		}

	}


	public void AttrapeInsecte( Insecte_Base _insecte ){

		// Same test as CouldCatchSomething: one catch per shot, or any number with
		// superLangueBonus, in which case the tongue keeps extending.
		if( superLangueBonus || !alreadyHitSomething ){

			alreadyHitSomething = true;

			insectesCaptures.Add( _insecte );

			GameObject matchGO = new GameObject();

			// On initialise le GO
			matchGO.transform.position = _insecte.transform.position;
			matchGO.transform.parent = transform;

			// On rajoute la position à la liste
			matchPositionGO.Add( matchGO );

			// On rajoute un match position a l'insecte
			MatchPosition match = _insecte.gameObject.AddComponent<MatchPosition>();
			match.matchDest = matchGO.transform;

			// On rentre la langue
			if( !superLangueBonus ){
				ChangeState( EtatLangue.Rentre );
			}

		}

	}


	public void ToucheObstacle(){

		// Ignored after a catch and always ignored with superLangueBonus, so only the first thing
		// touched decides the shot.
		if( !alreadyHitSomething && !superLangueBonus ){

			alreadyHitSomething = true;

			ChangeState( EtatLangue.Rentre );

			// On prévient le cameleon_manager
			if( OnHitObstacle != null )
				OnHitObstacle();

		}


	}

	#endregion

	//=============================================================================//

	#region Functions

	void Update(){

		switch( currentState ){
		case EtatLangue.Immobile : break;
		case EtatLangue.Rentre : RentrerLangue(); break;
		case EtatLangue.Retractee : break;
		case EtatLangue.Sort : SortirLangue(); break;
		}

	}


	void ChangeState( EtatLangue _newState ){

		currentState = _newState;

		switch( currentState ){
		case EtatLangue.Sort : ShowVisual(); break;
		case EtatLangue.Rentre : break;
		case EtatLangue.Immobile : break;
		case EtatLangue.Retractee : HideVisual(); break;
		}

	}


	void SortirLangue(){

		Vector2 positionLangue = TwoDTools.Vector3ToVector2( langue.position );

		// E.g. a target 5.12 units away with a 2.56-unit sprite needs Y scale 2. At speed 4 that
		// takes about half a second, and the last frame can overshoot by one step.
		float destScaleY = Vector2.Distance( positionLangue, destination ) / tailleInitialeLangue;
		Vector2 dir = destination - positionLangue;

		Vector3 newScale = langue.localScale;
		newScale.y += speed * Time.deltaTime;
		langue.localScale = newScale;
		langue.up = new Vector3( dir.x, dir.y, 0f );

		// Reaching full length turns the tongue back even when nothing was hit.
		if( newScale.y >= destScaleY ){
			ChangeState( EtatLangue.Rentre );
		}

	}


	public void ForcerRentrerLangue(){

		if( currentState == EtatLangue.Sort ){
			ChangeState( EtatLangue.Rentre );
		}

	}



	void RentrerLangue(){

		Vector2 positionLangue = TwoDTools.Vector3ToVector2( langue.position );

		Vector2 dir = destination - positionLangue;
		dir = dir.normalized;

		Vector3 newScale = langue.localScale;
		newScale.y -= speed * Time.deltaTime;
		langue.localScale = newScale;
		langue.up = new Vector3( dir.x, dir.y, 0 );

		if( newScale.y <= 0f ){
			FinRentrerLangue();
		}

	}


	void FinRentrerLangue(){

		// On supprime les insectes

		foreach( Insecte_Base insecte in insectesCaptures ){

			// Each captured insect sets the mark color to its first color in turn, so the last one
			// wins.
			Cameleon_Manager.Instance.Color.SetMarkColor( insecte.Color.GetColors()[ 0 ] );

			// Utilise le bonus présent sur l'insecte
			if( insecte.Bonus != null ){

				insecte.Bonus.UseBonus();

			}


			insecte.PlayerDestruction();


			// On incrémente le nombre d'insectes mangés de ce type
			IncrementNbrInsectesManges( insecte.type );


			ScoreManager.IncrementConsecutivesHit();
			ScoreManager.IncreaseScore( insecte.ScoreValue );

			// On prévient le cameleon_manager
			if( OnEatInsecte != null )
				OnEatInsecte( insecte );

		}

		// Si on a rien mangé et qu'on avait pas un bonus actif
		if( insectesCaptures.Count == 0 && !Cameleon_Manager.Instance.IsBonusActive() ){

			if( OnMissInsect != null )
				OnMissInsect();

			ScoreManager.ResetConsecutivesHit();

		}


		// On supprime les matches positions
		foreach( GameObject go in matchPositionGO ){
			Destroy( go );
		}


		// On reset
		Init();

		// OnRetractEnd comes after Init, so listeners see the tongue back in Retractee and may
		// shoot it again right away.
		if( OnRetractEnd != null )
			OnRetractEnd( this );

	}


	void ShowVisual(){

		foreach( SpriteRenderer sprite in visuelElements ){
			sprite.enabled = true;
		}
	}


	void HideVisual(){

		foreach( SpriteRenderer sprite in visuelElements ){
			sprite.enabled = false;
		}

	}

	public void IncrementNbrInsectesManges( Insecte_Base.TypeInsect _type ){

		// The first catch of a type adds it with 1 and each later one adds 1, so two of one type
		// give 2.
		if( nbrInsectesManges.ContainsKey( _type ) ){
			nbrInsectesManges[ _type ]++;
		}else{
			nbrInsectesManges.Add( _type, 1 );
		}

	}


	public bool CouldCatchSomething(){

		if( !alreadyHitSomething || superLangueBonus )
			return true;

		return false;

	}


	#endregion


	//=============================================================================//

	#region Speed


	public void SetBaseSpeed(){

		speed = baseSpeed;
	}


	public void SetSpeedMultiplicator( float _speedMultiplicator ){

		// Not cumulative: base 4 times 1.5 gives 6, whatever the current speed.
		speed = baseSpeed * _speedMultiplicator;

	}


	public void SetLangueBaseWidthScale(){

		langue.localScale = new Vector3( langueBaseScaleX, langue.localScale.y, langue.localScale.z );

	}


	public void SetLanguesWidthScaleBonus( float _xScaleBonus ){

		langue.localScale = new Vector3( langueBaseScaleX * _xScaleBonus, langue.localScale.y, langue.localScale.z );

	}

	#endregion




}
