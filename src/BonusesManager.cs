/*
 * Holds the bonuses active for the current session, read at startup from SceneLoader parameters,
 * and answers queries on them. GetInstance finds or creates the object named BonusesManager, and
 * Awake fills the list. At the end, DecreaseUsedBonuses takes one unit of each listed bonus from
 * the player's data.
 */
using UnityEngine;
using System.Collections.Generic;

//=============================================================================//

public class BonusesManager : MonoBehaviour {

	#region Members

	static BonusesManager instance;

	List<BonusData.BonusType> bonusesUpgradedList = new List<BonusData.BonusType>();

	#endregion

	//=============================================================================//

	#region Singleton

	static public BonusesManager GetInstance(){

		if( instance == null ){

			GameObject gm = GameObject.Find( "BonusesManager" );
			if( gm == null ){
				// AddComponent runs Awake at once on this new active object, so the list is filled
				// before GetInstance returns.
				gm = new GameObject( "BonusesManager" );
				gm.AddComponent<BonusesManager>();
			}

			instance = gm.GetComponent<BonusesManager>();

		}

		return instance;

	}

	#endregion

	//=============================================================================//

	#region Accessors

	public List< BonusData.BonusType > BonusesUpgradedList{
		get{ return bonusesUpgradedList; }
	}


	#endregion

	//=============================================================================//

	#region Initialize


	void Awake(){

		InitBonusesUpgradedList();

	}


	void InitBonusesUpgradedList(){

		// Récupére les bonus upgradé présent dans le SceneLoader.parameter

		int index = 0;
		bool isEnd = false;
		while( !isEnd ){

			// Keys run BonusActive_0, BonusActive_1 and so on, and reading stops at the first
			// empty one: with _0 and _2 set, only _0 is read. Enum.Parse throws on a name that
			// isn't a BonusType member.
			string bonus = SceneLoader.GetParameter( "BonusActive_" + index );

			if( string.IsNullOrEmpty( bonus ) )
				break;

			bonusesUpgradedList.Add( (BonusData.BonusType)System.Enum.Parse( typeof(BonusData.BonusType), bonus ) );
			// Each key is deleted once read, so a later read doesn't find the same bonuses again.
			SceneLoader.DeleteParameter( "BonusActive_" + index );

			index++;

		}


	}


	#endregion

	//=============================================================================//

	#region Use Bonus at End


	public void DecreaseUsedBonuses(){

		// Il faut decrementer de 1 dans le PlayerData le quantité de Bonus utilisés

		DataManager dataManager = DataManager.GetInstance();

		// A type listed twice is decremented twice.
		foreach( BonusData.BonusType bonusType in bonusesUpgradedList ){

			dataManager.GetBonus( bonusType ).IncreaseCurrentQuantity( -1 );

		}

	}

	#endregion

	//=============================================================================//

	#region IsBonusUpgraded

	public bool IsBonusUpgraded( BonusData.BonusType _bonus ){

		if( bonusesUpgradedList.Contains( _bonus ) )
			return true;

		return false;

	}

	#endregion

	//=============================================================================//

	#region Stats

	public string GetUsedBonusesForStats(){

		string bonuses = string.Empty;

		// Joins names with ", ": two entries give "first, second", and an empty list gives an
		// empty string.
		for( int i = 0 ; i < bonusesUpgradedList.Count ; i++ ){

			if( i != 0 )
				bonuses += ", ";

			bonuses += bonusesUpgradedList[ i ].ToString();

		}

		return bonuses;

	}

	#endregion

	//=============================================================================//

}
