/*
 * Keeps a list of live bombs so that a pause or resume can reach each one. The list lives on a
 * single scene object, which is found by name or created on first use. Bombs add themselves when
 * they awake and remove themselves just before they are destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class BombManager : MonoBehaviour
{
	private static BombManager instance;
	
	private List<Bomb> bombsList = new List<Bomb>();
	
	
	
	private static BombManager GetInstance()
	{
		// Lazy lookup: an object named BombManager is reused if it exists; otherwise one is
		// created with this component.
		if(instance == null)
		{
			GameObject go = GameObject.Find("BombManager");
			if (go == null)
			{
				go = new GameObject("BombManager");
				go.AddComponent<BombManager>();
				
			}
			instance = go.GetComponent<BombManager>();
		}
		
		return instance;
	}
	
	
	
	
	
	
	
	public static void BombCreation(Bomb _newBomb)
	{
		GetInstance().bombsList.Add(_newBomb);
	}
	
	public static void BombDestruction(Bomb _destBomb)
	{
		GetInstance().bombsList.Remove(_destBomb);
	}
	
	
	
	
	
	private void Awake()
	{
		
	}
	
	
	
	
	
	/*
	 * STATIC UTILITIES
	 */
	
    
    // Pause
    public static void Pause()
    {
        foreach (Bomb _bomb in GetInstance().bombsList)
        {
            // Destroyed bombs compare equal to null in Unity and are skipped.
            if (_bomb != null)
            {
                _bomb.Pause();
            }
        }
    }


    
    public static void Resume(float pauseDuration)
    {
        foreach (Bomb _bomb in GetInstance().bombsList)
        {
            if (_bomb != null)
            {
                _bomb.Resume(pauseDuration);
            }
        }
    }
}
