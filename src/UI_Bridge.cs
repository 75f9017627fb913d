using UnityEngine;

/// <summary>
/// Bridge between level N-1 and level N; the object name must end in the four-digit id of N.
/// </summary>
public class UI_Bridge : MonoBehaviour {

	private DataManager dataManager;

	private LevelData previousLevel;
	private LevelData nextLevel;

	public GameObject notCompletedGo;
	public GameObject completedGo;

	void Awake()
	{
		dataManager = DataManager.GetInstance();

		//Le pont se situe entre 2 levels
		//On recupere le previous et le next level
		int currLevelId = int.Parse(name.Substring(name.Length - 4, 4));
		// Level N-1 decides whether the bridge shows at all; level N decides whether it is open.
		previousLevel = DataManager.GetInstance().GetLevelById(currLevelId - 1);
		nextLevel = DataManager.GetInstance().GetLevelById(currLevelId);

		notCompletedGo.SetActive(false);
		completedGo.SetActive(false);
	}

	void OnEnable()
	{
		CheckAccessibility();
		// Refreshes when the next level unlocks, by friends or by gold, while the bridge is
		// visible.
		nextLevel.OnUnlockLevel += CheckAccessibility;
	}
	void OnDisable()
	{
		nextLevel.OnUnlockLevel -= CheckAccessibility;
	}

	void CheckAccessibility()
	{
		//Si il n'a pas fini son level le pont le bloque
		if (previousLevel.PersonnalScore > 0)
		{
			//Bloque si le niveau est locké
			if (dataManager.IsLevelLocked(nextLevel))
			{
				notCompletedGo.SetActive(true);
				completedGo.SetActive(false);
			}
			else 
			{
				notCompletedGo.SetActive(false);
				completedGo.SetActive(true);
			}
		}
	}

	public void ShowPanneau()
	{
		UI_PanneauSocialLock.Instance.Show(nextLevel);
	}
}
