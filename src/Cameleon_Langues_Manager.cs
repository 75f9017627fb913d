/*
 * Pools the chameleon's tongues: it fires an idle one at a tap target, tracks which are out, and
 * shows the jaw sprite while any is out. Awake subscribes once to every tongue's events, and the
 * handlers only pass them on through this class's own delegates. A tongue returns to the idle list
 * when its OnRetractEnd fires. Bonus and speed setters apply to all tongues alike, and
 * SaveEatInsects moves the tongues' eaten counts into the player data.
 */
using UnityEngine;
using System.Collections.Generic;

//=============================================================================//

public class Cameleon_Langues_Manager : MonoBehaviour {

	#region Public Members

	public delegate void VoidDelegate();
	public VoidDelegate OnTireLangue;
	public VoidDelegate OnHitObstacle;
	public VoidDelegate OnMissInsect;

	public delegate void InsectDelegate( Insecte_Base _insect );
	public InsectDelegate OnEatInsecte;

	public delegate void LangueDelegate( Cameleon_Langue _langue );
	public LangueDelegate OnRetractEnd;

	public Cameleon_Langue[] langues;

	public SpriteRenderer machoire;

	#endregion

	//=============================================================================//

	#region Private Members

	private int nbrMaxLangues = 1;
	/// <summary>
	/// Tongues not currently out. A tongue is removed when shot and added back when it retracts.
	/// </summary>
	private List< Cameleon_Langue > usableLangues = new List< Cameleon_Langue >();

	#endregion

	//=============================================================================//

	#region Initialize

	void Awake(){

		// A copy, so removing from it leaves langues untouched.
		usableLangues = new List< Cameleon_Langue >( langues );
		InitLangues();

		machoire.enabled = false;
	}


	void InitLangues(){

		for( int i = 0 ; i < langues.Length ; i++ ){

			langues[ i ].OnRetractEnd += LangueRetractee;
			langues[ i ].OnHitObstacle += HitObstacle;
			langues[ i ].OnEatInsecte += EatInsecte;
			langues[ i ].OnMissInsect += MissInsect;

		}

	}

	#endregion

	//=============================================================================//

	#region Langues

	public void TirerLangue( Vector2 _dest ){

		// Tongues out equals langues.Length minus the idle count. With 3 tongues and a limit of 1,
		// the first shot finds 0 out and fires; a second shot finds 1 out and is ignored.
		if( langues.Length - usableLangues.Count < nbrMaxLangues ){

			// Targets at or below the first tongue's position are ignored.
			if( _dest.y > langues[ 0 ].transform.position.y ){

				machoire.enabled = true;

				usableLangues[ 0 ].TirerLangue( _dest );
				usableLangues.RemoveAt( 0 );

				if( OnTireLangue != null )
					OnTireLangue();

			}

		}

	}


	public void RentrerLangues(){

		foreach( Cameleon_Langue langue in langues ){
			langue.ForcerRentrerLangue();
		}

	}


	void LangueRetractee( Cameleon_Langue _langue ){

		// Guards against a tongue being added twice. The jaw hides only when every tongue is back.
		if( !usableLangues.Contains( _langue ) ){

			usableLangues.Add( _langue );

			if( usableLangues.Count == langues.Length )
				machoire.enabled = false;

			// On transmet l'action au cameleon manager
			if( OnRetractEnd != null )
				OnRetractEnd( _langue );

		}

	}


	void HitObstacle(){

		if( OnHitObstacle != null )
			OnHitObstacle();

	}


	void EatInsecte( Insecte_Base _insect ){

		if( OnEatInsecte != null )
			OnEatInsecte( _insect );

	}


	void MissInsect(){

		if( OnMissInsect != null )
			OnMissInsect();

	}


	public bool IsUsingSomeTongue(){

		if( usableLangues.Count < langues.Length )
			// On utilise des langues
			return true;

		return false;

	}

	#endregion

	//=============================================================================//

	#region Niveau Langues

	public void SetMaxLanguesNbr( int _nbr ){

		nbrMaxLangues = _nbr;

	}



	#endregion


	//=============================================================================//

	#region Bonus

	public void EnableSuperLangueBonus(){

		// Every tongue is updated, including those already out, so the change affects a shot in
		// flight.
		foreach( Cameleon_Langue langue in langues ){
			langue.SuperLangueBonus = true;
		}

	}


	public void DisableSuperLangueBonus(){

		foreach( Cameleon_Langue langue in langues ){
			langue.SuperLangueBonus = false;
		}

	}


	public void EnableSuperLangue(){

		foreach( Cameleon_Langue langue in langues ){
			langue.SuperLangue = true;
		}

	}


	public void DisableSuperLangue(){

		foreach( Cameleon_Langue langue in langues ){
			langue.SuperLangue = false;
		}

	}

	#endregion

	//=============================================================================//

	#region Speed


	public void SetBaseSpeed(){

		foreach( Cameleon_Langue langue in langues ){
			langue.SetBaseSpeed();
		}

	}


	/// <summary>
	/// Each tongue computes its speed from its own baseSpeed, so the multiplier is not cumulative.
	/// </summary>
	public void SetSpeedMultiplicator( float _speedMultiplicator ){

		foreach( Cameleon_Langue langue in langues ){
			langue.SetSpeedMultiplicator( _speedMultiplicator );
		}

	}


	public void SetBaseLanguesWidthScale(){

		foreach( Cameleon_Langue langue in langues ){
			langue.SetLangueBaseWidthScale();
		}

	}


	/// <summary>
	/// Each tongue multiplies its own base width, so repeated calls replace rather than stack.
	/// </summary>
	public void SetLanguesWidthScaleBonus( float _scaleBonus ){

		foreach( Cameleon_Langue langue in langues ){
			langue.SetLanguesWidthScaleBonus( _scaleBonus );
		}
	}

	#endregion


	//=============================================================================//


	public void SaveEatInsects(){

		Debug.Log( "SaveEatInsects" );

		DataManager dataManager = DataManager.GetInstance();

		// Incrémente le nombre de chaque insectes mangés
		foreach( Cameleon_Langue langue in langues ){

			// Adds what each tongue ate since the last call, then clears it, so that a Continue
			// and the win after it don't count it twice.
			foreach( Insecte_Base.TypeInsect type in langue.NbrInsectesManges.Keys ){

				dataManager.PlayerData.IncrementEatInsect( type, langue.NbrInsectesManges[ type ] );
			}
			langue.NbrInsectesManges.Clear();

		}


		// Check si on a un achievment
		dataManager.PlayerData.CheckInsectsAchievments();

	}



}
