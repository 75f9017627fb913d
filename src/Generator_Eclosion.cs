/*
 * Secondary spawner that picks insects by weight at random intervals and hands them to
 * Generator_Insectes.GenerateInsecte without bonuses. It follows the main generator's pause and
 * resume events, so Generator_Insectes.Instance must be set before its Start runs. Generation runs
 * only between StartGenerate and StopGenerate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Generator_Eclosion : MonoBehaviour
{
    // Instance
    private static Generator_Eclosion instance = null;
    public static Generator_Eclosion Instance {
		get {
			return instance;
		}
	}
	
	// Générateur Insectes
	private Generator_Insectes _generator;
	
	//Utilities
	private bool generationStart = false;
	private bool gamePause = false;
	private float nextGenerationTime;
	
	public List<InsectRules> insectesList = new List<InsectRules>();
	
	public float minInterval = 0.5f;
	public float maxInterval = 3f;
	
	
	private void Awake()
	{
		// The last instance to awake becomes the static instance.
		instance = this;
	}
	
	
	
	private void Start()
	{
		_generator = Generator_Insectes.Instance;
		// Subscribing here lets the main generator's Pause and Resume drive this timer too.
		_generator.OnPause += Pause;
		_generator.OnResume += Resume;
		
		StartCoroutine(PreloadInsects());
	}
	
	
	/// <summary>
	/// Each rule's prefab is created once, and the copies are destroyed at the end of the same
	/// frame.
	/// </summary>
	IEnumerator PreloadInsects()
	{
		List<Insecte_Base> tempInsects = new List<Insecte_Base>();
		foreach (InsectRules insectRule in insectesList)
		{
			Insecte_Base insect =  Instantiate(insectRule.insecte);
			tempInsects.Add(insect);
		}
		
		yield return new WaitForEndOfFrame();
		
		for (int i=0; i<tempInsects.Count; i++)
		{
			Destroy(tempInsects[i].gameObject);
		}
	}
	
	
	
	
	private void Update()
	{
		if (generationStart)
		{
			// nextGenerationTime starts at 0, so the first insect spawns on the first frame after
			// StartGenerate. Later ones wait a random minInterval to maxInterval seconds.
			if (!gamePause && nextGenerationTime <= Time.time)
			{
				GenerateRandom();
				nextGenerationTime = Time.time + Random.Range(minInterval, maxInterval);
			}
		}
	}
	
	
	public void GenerateRandom()
	{
		List<InsectRules> instantiableList = new List<InsectRules>();
		foreach (InsectRules insectRule in insectesList)
		{
			// A unique rule is skipped while an insect of its type is alive, as counted by the
			// main generator.
			if (insectRule.unique && _generator.GetNbrInsectesParTypeActuel(insectRule.insecte.type) > 0)
			{
				continue;
			}
			instantiableList.Add(insectRule);
		}

		// Total %
		int totalPourcent = 0;
		foreach (InsectRules insectRule in instantiableList)
		{
			totalPourcent += insectRule.pourcent;
		}
		
		// Weighted pick; e.g. weights 30 and 70 give values 0..99 and 0..29 selects the first, so
		// it gets 30 of 100 draws. With no rules or a zero total nothing is spawned.
		int randomValue = Random.Range(0, totalPourcent);
		int currentPourcent = 0;
		foreach (InsectRules insectRule in instantiableList)
		{
			currentPourcent += insectRule.pourcent;
			if (randomValue < currentPourcent)
			{
				// false keeps bonuses off insects spawned here.
				_generator.GenerateInsecte(insectRule, false);
				return;
			}
		}
	}

	
	
	
	
	

	
	
	public void StartGenerate()
	{
		generationStart = true;
	}
	
	
	public void StopGenerate()
	{
		generationStart = false;
	}
	

	
	public void Pause()
	{
		gamePause = true;
		
	}
	
	public void Resume(float _pauseDuration)
	{
		gamePause = false;
		
		// Shifting the due time by the pause length keeps the remaining wait. An insect due at 12,
		// paused at 10 for 5 seconds, becomes due at 17, still 2 seconds after resuming.
		nextGenerationTime += _pauseDuration;
	}

	
}


[System.Serializable]
public class InsectRules
{
	public Insecte_Base insecte;
	public bool unique = false;
	/// <summary>
	/// Weight relative to the other rules, not a true percentage.
	/// </summary>
	public int pourcent;
}


[System.Serializable]
public class BonusRules
{
	public BonusData.BonusType bonusType;
	/// <summary>
	/// Weight used by Generator_Insectes when drawing a bonus type.
	/// </summary>
	public int pourcent;
	
	public BonusRules(BonusData.BonusType _bonusType, int _pourcent)
	{
		bonusType = _bonusType;
		pourcent = _pourcent;
	}
}
