/*
 * Tutorial spawner: at random intervals it picks an insect rule by weight from its own list and
 * spawns it through Generator_Insectes.GenerateInsecte without a bonus. Unlike Generator_Eclosion,
 * it has no unique-type filter and no preloading. It follows the main generator's pause and resume
 * events.
 */
using UnityEngine;
using System.Collections.Generic;

public class Generator_Tuto : MonoBehaviour
{
    // Instance
    private static Generator_Tuto instance = null;
    public static Generator_Tuto Instance {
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
		// Generator_Insectes.Instance must already be set by its Awake.
		_generator.OnPause += Pause;
		_generator.OnResume += Resume;
	}
	


	private void Update()
	{
		if (generationStart)
		{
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
			// Every rule is eligible, so the copy holds the full list.
			instantiableList.Add(insectRule);
		}

		// Total %
		int totalPourcent = 0;
		foreach (InsectRules insectRule in instantiableList)
		{
			totalPourcent += insectRule.pourcent;
		}
		
		// Weights 40 and 60 give a value from 0 to 99, and below 40 picks the first rule. A zero
		// total spawns nothing.
		int randomValue = Random.Range(0, totalPourcent);
		int currentPourcent = 0;
		foreach (InsectRules insectRule in instantiableList)
		{
			currentPourcent += insectRule.pourcent;
			if (randomValue < currentPourcent)
			{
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
		
		// Adding the pause length keeps the remaining wait until the next spawn.
		nextGenerationTime += _pauseDuration;
	}

	
}
