/*
 * Main insect spawner: at random intervals it picks a rule by weight and places the insect just
 * outside the left or right camera edge at a random height. It gives the insect distinct colours
 * from the level's colours and sometimes attaches a bonus. It tracks per-type counts of spawned
 * and live insects, which Generator_Eclosion reads for unique rules, and keeps the live instances
 * so Pause and Resume reach them. Pause and Resume also shift its timers and forward to OnPause
 * and OnResume, which the secondary spawners subscribe to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Generator_Insectes : MonoBehaviour
{
    public static Generator_Insectes Instance;
    private Camera currentCam;

	[Header("Insectes")]
	public List<InsectRules> insectesList = new List<InsectRules>();
	/// <summary>
	/// Replaced by the level's colour list in InitColor; GenerateInsecte draws from a copy of it.
	/// </summary>
	private List<Cameleon_Color.CameleonColors> usedColors = new List<Cameleon_Color.CameleonColors>();
	/// <summary>
	/// Live insects for Pause, Resume and DestroyAllInsects; destroyed entries are pruned lazily.
	/// </summary>
	private List<Insecte_Base> currentInsectsList = new List<Insecte_Base>();
	
	/// <summary>
	/// Total ever spawned per type; it is never decremented.
	/// </summary>
	private Dictionary<Insecte_Base.TypeInsect, int> nbrInsectesParTypeGeneres = new Dictionary<Insecte_Base.TypeInsect, int>();
	/// <summary>
	/// Currently alive per type: incremented on spawn and decremented when an insect reports its
	/// destruction.
	/// </summary>
	private Dictionary<Insecte_Base.TypeInsect, int> nbrInsectesParTypeActuel = new Dictionary<Insecte_Base.TypeInsect, int>();
	
	private Dictionary<BonusData.BonusType, int> nbrBonusParTypeGeneres = new Dictionary<BonusData.BonusType, int>();
	
	/// <summary>
	/// At most one bonus insect is alive at a time. Set when a bonus is attached; cleared when an
	/// insect carrying an Abstract_Insecte_Bonus component is destroyed.
	/// </summary>
	private bool bonusInGame = false;
	
	public delegate void InsectDelegate(Insecte_Base _insect);
	public InsectDelegate OnInsectDestroyed;
	public InsectDelegate OnInsectEvade;
	
	public Dictionary<Insecte_Base.TypeInsect, int> NbrInsectesParTypeGeneres
	{
		get
		{
			return nbrInsectesParTypeGeneres;
		}
	}
	
	//Utilities
	private Rect cameraRect;
	private bool generationStart = false;
    private bool gamePause = false;
	private float nextGenerationTime;
	/// <summary>
	/// Earliest time another bonus may be rolled; starting at 0 allows one from the first spawn.
	/// </summary>
	private float nextBonusGenerationTime;
	
	public float minInsectInterval = 0.5f;
	public float maxInsectInterval = 3f;
	
	[Header("Bonus")]
	public float bonusChancePourcent = 15f;
	public float minBonusInterval = 4f;
	public float maxBonusInterval = 5f;
	
	
	private List<BonusRules> bonusList = new List<BonusRules>();
	
	
	void Awake()
	{
		// Set in Awake so that the secondary generators can read it in their Start.
		Instance = this;
		currentCam = Camera.main;
	}
	

	
	
	private void InitCameraRect()
	{
		Vector3 minRect = currentCam.ViewportToWorldPoint(new Vector3(0,0,0));
		Vector3 yMaxRect = currentCam.ViewportToWorldPoint(new Vector3(0,1,0));
		Vector3 maxRect = currentCam.ViewportToWorldPoint(new Vector3(1,0,0));
		// Corners come from the viewport's bottom-left, top-left and bottom-right points, and
		// width and height add the absolute edges. For example, left -8 and right 8 give width 16;
		// bottom -5 and top 5 give height 10.
		cameraRect = new Rect(minRect.x, minRect.y, Mathf.Abs(maxRect.x) + Mathf.Abs(minRect.x), Mathf.Abs(yMaxRect.y) + Mathf.Abs(minRect.y));
	}
	
	
	void Start()
	{
		// The rectangle must exist before any insect is placed, and the colours before any insect
		// is coloured.
		InitCameraRect();
		
		InitColor();
		
		StartCoroutine(PreloadInsects());
	}
	
	
	
	// Init colors Insect
	private void InitColor()
	{
		usedColors.Clear();
		
		// Get levelmap colors
		usedColors = BrancheColorManager.instance.UsedColors;
	}
	
	
	// Preload items in memory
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
	
	/// <summary>
	/// Each bonus type is attached to a copy of the first insect rule's prefab, so insectesList
	/// needs at least one entry. The copies are destroyed at the end of the frame.
	/// </summary>
	IEnumerator PreloadBonuses()
	{
		List<Insecte_Base> tempInsects = new List<Insecte_Base>();
		foreach (BonusRules bonusRule in bonusList)
		{
			Insecte_Base insect =  Instantiate(insectesList[0].insecte);
			insect.SetBonus(bonusRule.bonusType);
			tempInsects.Add(insect);
		}
		
		yield return new WaitForEndOfFrame();
		
		for (int i=0; i<tempInsects.Count; i++)
		{
            Destroy(tempInsects[i].gameObject);
		}
	}
	
	
	
	

	
	
	public void SetUsedBonus(List<BonusRules> _usedBonus)
	{
		// The rules are copied, so the weight increases below stay in this generator and leave the
		// level's rules as they are.
		bonusList = _usedBonus.ConvertAll(rule => new BonusRules(rule.bonusType, rule.pourcent));


		// Verify if evolution LevelUp
		bool evolution = false;
		foreach (BonusRules rule in bonusList)
		{
			if (BonusesManager.GetInstance().IsBonusUpgraded(rule.bonusType))
			{
				evolution = true;
				// Upgraded bonuses get 15 extra weight and raise the overall bonus chance by 2
				// once.
				rule.pourcent += 15;
			}
		}
		
		if (evolution)
		{
			bonusChancePourcent += 2f;
		}
		
		
		// Preloading runs after the list is built, so every bonus type in it gets a copy.
		StartCoroutine(PreloadBonuses());
	}
	
	
	public void StartGenerate()
	{
		generationStart = true;
        // A static flag on Araignee follows generation: it is set here and cleared in
        // StopGenerate.
        Araignee.activeAraignee = true;
	}
	
	private void Update()
	{
		if (generationStart)
		{
			if (!gamePause && nextGenerationTime <= Time.time)
			{
				GenerateRandom();
				// The first spawn happens on the first frame after StartGenerate, since
				// nextGenerationTime starts at 0.
				nextGenerationTime = Time.time + Random.Range(minInsectInterval, maxInsectInterval);
			}
		}
	}
	
	public void GenerateRandom()
	{
		List<InsectRules> instantiableList = new List<InsectRules>();
		foreach (InsectRules insectRule in insectesList)
		{
			
			// Unique verification
			if (insectRule.unique)
			{
				if (GetNbrInsectesParTypeActuel(insectRule.insecte.type) > 0) 
				{
					continue;
				}
			}
			
			instantiableList.Add(insectRule);
		}
		
		// Total %
		int totalPourcent = 0;
		foreach (InsectRules insectRule in instantiableList)
		{
			totalPourcent += insectRule.pourcent;
		}
		
		int randomValue = Random.Range(0, totalPourcent);
		int currentPourcent = 0;
		foreach (InsectRules insectRule in instantiableList)
		{
			currentPourcent += insectRule.pourcent;
			if (randomValue < currentPourcent)
			{
                // Insects from this generator may carry a bonus.
                GenerateInsecte(insectRule, true);
				return;
			}
		}
	}
	
	
	public Insecte_Base GenerateInsecte(InsectRules _insectRule, bool _canHaveBonus)
	{
		Insecte_Base insect =  Instantiate(_insectRule.insecte);
		insect.Init(cameraRect);
		Vector2 pourcentLimits = insect.GetComponent<Insecte_Movement_Animation>().YClampedPourcent;
		// The rule's height limits are percentages of the view. Limits 20 and 80 with a view 10
		// high starting at -5 give a height from -3 to 3.
		float yPos = (Random.Range(pourcentLimits.x, pourcentLimits.y) * cameraRect.height)/100f + cameraRect.yMin;
		
		// The integer Range excludes 2, so the side is 0 (left edge) or 1 (right edge) with equal
		// chance.
		int directionRandom = Random.Range(0, 2);
		float xPos = cameraRect.xMin - 0.25f;
		if (directionRandom > 0)
			xPos = cameraRect.xMax + 0.2f;
		
		insect.transform.position = new Vector3(xPos, yPos, 0f);
		insect.transform.rotation = Quaternion.identity;
		
		
		int nbrColors = insect.Color.GetColors().Length;
		Cameleon_Color.CameleonColors[] colors = new Cameleon_Color.CameleonColors[nbrColors];
		List<Cameleon_Color.CameleonColors> tempColors = new List<Cameleon_Color.CameleonColors>(usedColors);
		// Drawing from a copy without replacement gives each slot a different colour while leaving
		// usedColors itself whole.
		for (int i=0; i<nbrColors; i++)
		{
			Cameleon_Color.CameleonColors color = tempColors[Random.Range(0, tempColors.Count)];
			colors[i] = color;
			tempColors.Remove(color);
		}
		
		insect.Color.SetColors(colors);
		
		
		// Direction Left => Flip
		if (directionRandom > 0)
		{
			// Insects starting at the right edge have their animation flipped to face left.
			insect.Move.ReviewAnimation();
		}
		

		// Destruction Event
		insect.OnEvade += InsectEvade;
		// Destruction updates the live counts and the bonus flag; evasion is only forwarded to
		// listeners.
		insect.OnDestruction += InsectDestroyed;


		
		// Destroyed insects are pruned before the new one is added, as Pause and Resume do.
		CleanCurrentInsectsList();
		currentInsectsList.Add(insect);
		
		IncrementNbrInsectesParTypeGeneres(insect.type);
		IncrementNbrInsectesParTypeActuel(insect.type);
		
		
		if (!bonusInGame && _canHaveBonus)
		{
            // A bonus is considered only if the level has bonus types and the cooldown has passed.
            // A failed chance roll leaves the cooldown unchanged, so the next spawn rolls again.
            if (bonusList.Count > 0 && nextBonusGenerationTime < Time.time)
            {
				int randomPourcent = Random.Range(0, 100);
				if (randomPourcent < bonusChancePourcent)
				{
					bonusInGame = true;
					// bonusInGame is set before the choice, so no second bonus is attached until a
					// bonus carrier's destruction clears it.
					BonusData.BonusType bonusType = SelectBonus();
					AddBonusGenere(bonusType);
					insect.SetBonus(bonusType);
					
					nextBonusGenerationTime = Time.time + Random.Range(minBonusInterval, maxBonusInterval);
				}
			}
		}
		
		
        return null;
	}


	private void AddBonusGenere(BonusData.BonusType _bonus)
	{
		if (nbrBonusParTypeGeneres.ContainsKey(_bonus))
		{
			nbrBonusParTypeGeneres[_bonus] ++;
		}
		else
		{
			nbrBonusParTypeGeneres.Add(_bonus, 1);
		}
	}
	
	
	// Select 
	private BonusData.BonusType SelectBonus()
	{
		// All new bonus // Evolution
		List<BonusData.BonusType> bonusUpgraded = BonusesManager.GetInstance().BonusesUpgradedList;
		foreach (BonusData.BonusType bonusType in bonusUpgraded)
		{
			// An upgraded type that this generator has never spawned is given before any random
			// pick, in the order of BonusesManager's list.
			if (!nbrBonusParTypeGeneres.ContainsKey(bonusType))
			{
				return bonusType;
			}
		}
		
		return SelectRandomBonusType();
	}
	
	// Select random
	private BonusData.BonusType SelectRandomBonusType()
	{
		int totalPourcent = 0;
		foreach (BonusRules bonusRule in bonusList)
		{
			totalPourcent += bonusRule.pourcent;
		}
		
		// With weights 20 and 35 the value runs from 0 to 54: below 20 picks the first type, and
		// 20 to 54 the second.
		int randomValue = Random.Range(0, totalPourcent);
		int currentPourcent = 0;
		foreach (BonusRules bonusRule in bonusList)
		{
			currentPourcent += bonusRule.pourcent;
			if (randomValue < currentPourcent)
			{
				return bonusRule.bonusType;
			}
		}
		// Reached only when every weight is zero, since Range(0, 0) returns 0 and no running total
		// exceeds it.
		return bonusList[bonusList.Count-1].bonusType;
	}
	
	
	public void InsectDestroyed(Insecte_Base _insect)
	{
		DecrementNbrInsectesParTypeActuel(_insect.type);
		
		// Bonus manager
		if (_insect.GetComponent<Abstract_Insecte_Bonus>() != null)
		{
			bonusInGame = false;
		}

		
		if (OnInsectDestroyed != null)
		{
			OnInsectDestroyed(_insect);
		}
	}
	
	
	
	public void InsectEvade(Insecte_Base _insect)
	{
		if (OnInsectEvade != null)
		{
			OnInsectEvade(_insect);
		}
	}
	
	
	
	
	private void CleanCurrentInsectsList()
	{
		for (int i=0; i<currentInsectsList.Count; i++)
		{
			if (currentInsectsList[i] == null)
			{
				// Stepping back after RemoveAt checks the item that moved into this index.
				currentInsectsList.RemoveAt(i);
				i--;
			}
		}
	}
	
	
	

	
	
	
	public void Pause()
	{
		gamePause = true;
		
		// Update insects
		CleanCurrentInsectsList();
		foreach (Insecte_Base insect in currentInsectsList)
		{
			insect.Pause();
		}
		
		// Forwarded so that Generator_Eclosion and Generator_Tuto stop their own timers.
		if (OnPause != null)
		{
			OnPause();
		}
	}
	
	public void Resume(float _pauseDuration)
	{
		gamePause = false;
		
		// Timer managers
		nextGenerationTime += _pauseDuration;
		nextBonusGenerationTime += _pauseDuration;
		
		// Update insects
		CleanCurrentInsectsList();
		foreach (Insecte_Base insect in currentInsectsList)
		{
			insect.Resume(_pauseDuration);
		}
		
		if (OnResume != null)
		{
			OnResume(_pauseDuration);
		}
	}
	
	

    
    public void StopGenerate()
    {
        generationStart = false;
        Araignee.activeAraignee = false;
    }
	

	
	
	
	// Insects
	
	public void IncrementNbrInsectesParTypeGeneres(Insecte_Base.TypeInsect _type)
	{
		if (nbrInsectesParTypeGeneres.ContainsKey(_type))
		{
			nbrInsectesParTypeGeneres[_type] ++;
		}
		else
		{
			nbrInsectesParTypeGeneres.Add(_type, 1);
		}
	}
	
	
	public void IncrementNbrInsectesParTypeActuel(Insecte_Base.TypeInsect _type)
	{
		if (nbrInsectesParTypeActuel.ContainsKey(_type))
		{
			nbrInsectesParTypeActuel[_type] ++;
		}
		else
		{
			nbrInsectesParTypeActuel.Add(_type, 1);
		}
	}
	
	
	public void DecrementNbrInsectesParTypeActuel(Insecte_Base.TypeInsect _type)
	{
		if (nbrInsectesParTypeActuel.ContainsKey(_type))
		{
			nbrInsectesParTypeActuel[_type] --;
		}
		else
		{
			// Reached only if a type is destroyed without ever having been counted as spawned.
			Debug.LogError("DecrementNbrInsectesParTypeActuel => BUG");
		}
	}
	
	
	public int GetNbrInsectesParTypeActuel(Insecte_Base.TypeInsect _type)
	{
		if (nbrInsectesParTypeActuel.ContainsKey(_type))
		{
			return nbrInsectesParTypeActuel[_type];
		}
		else
		{
			// Types never spawned count as zero.
			return 0;
		}
	}
	
	public int GetNbrTotalInsectesActuels()
	{
		int nbr = 0;
		foreach (Insecte_Base.TypeInsect type in  nbrInsectesParTypeActuel.Keys)
		{
			nbr += nbrInsectesParTypeActuel[type];
		}
		return nbr;
	}
	
	
	public void DestroyAllInsects()
	{
		// Iterates without pruning; null entries are skipped instead.
		foreach (Insecte_Base insect in currentInsectsList)
		{
			if (insect != null)
			{
				insect.MapElementDestruction();
			}
		}
	}
	
	
	
	
	
	public Rect CameraRect
	{
		get
		{
			return cameraRect;
		}
	}
	
	
	
	public bool GenerationStart
	{
		get
		{
			return generationStart;
		}
	}
	

	public delegate void VoidDelegate();
	public VoidDelegate OnPause;

	public delegate void FloatDelegate(float _pauseDuration);
	public FloatDelegate OnResume;
}
