/*
 * Drives one level button on the map. The level comes from the last four characters of the
 * GameObject's name. The button shows the level number, the objective icon, stars for the personal
 * score, locked or unlocked visuals and an optional portrait. UI_MenuMap reads CurrentLevel and
 * calls SetPortrait or HidePortrait. A press opens the level panel, or a waiting message for the
 * last-level button.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Level : MonoBehaviour 
{	
	private LevelData currentLevel;
	public LevelData CurrentLevel { get { return currentLevel; } }

	public Text levelName;
	
	public GameObject[] stars;

	public Sprite[] levelsIcons;
	public Image levelSprite;
	public Image[] pontsSprites;

	public UI_Portrait portrait;

	public bool lastLevel;
	
	void Awake()
	{
		// The name must end in four digits, e.g. "Level_0012" gives 12, or int.Parse throws.
		int currLevelId = int.Parse(name.Substring(name.Length - 4, 4));
		currentLevel = DataManager.GetInstance().GetLevelById(currLevelId);

		if (!lastLevel)
		{
			HidePortrait();
			levelName.text = currLevelId.ToString();
			// The objective type's integer value indexes levelsIcons, so the array order must
			// follow that enum.
			levelSprite.sprite = levelsIcons[(int)currentLevel.GameObjectiveType];
		}
		else
		{
			levelName.text = string.Empty;
		}
	}
	
	void OnEnable()
	{
		currentLevel.OnScoreChange += ScoreChange;
		// Stars are drawn once here because the event reports only later score changes.
		ScoreChange(currentLevel.PersonnalScore);

		CheckAccessibility();
	}
	void OnDisable()
	{
		currentLevel.OnScoreChange -= ScoreChange;
	}

	void ScoreChange(int _newScore)
	{
		if (currentLevel != null)
		{
			int currentStar = currentLevel.GetCurrentStars();
			for (int i = 0; i < stars.Length; i++)
			{
				// Star i shows when the star count is above i. With 2 stars and three objects, the
				// first two show.
				if (currentStar > i)
				{
					stars[i].SetActive(true);
				}
				else
				{
					stars[i].SetActive(false);
				}
			}
		}
	}

	void ChangeVisualState(bool _state)
	{
		levelSprite.gameObject.SetActive(_state);
		foreach (Image img in pontsSprites)
		{
			img.gameObject.SetActive(_state);
		}
	}
	/// <summary>
	/// A locked level hides its icon and bridge images. The check runs only on enable.
	/// </summary>
	void CheckAccessibility()
	{
		if (DataManager.GetInstance().IsLevelLocked(currentLevel))
		{
			ChangeVisualState(false);
		}
		else
		{
			ChangeVisualState(true);
		}
	}

	public void SetPortrait(string _name, string _pictureURL)
	{
		if (portrait != null)
		{
			portrait.gameObject.SetActive(true);
			portrait.name = "Portrait-" + _name;
			portrait.Init(_name, _pictureURL);
		}
	}
	public void HidePortrait()
	{
		if (portrait != null)
		{
			portrait.gameObject.SetActive(false);
		}
	}

	public void ShowLevel()
	{
		if (lastLevel)
		{
			UI_MenuMap.Instance.HideLevelsButton();
			UI_MenuMap.Instance.HideSpecialButtons();
			UI_YesPopup.Instantiate(
				TraductionManager.GetTrad("attenteNiveaux_Message"),
				TraductionManager.GetTrad("btn_valid"),
				CallbackLastLevelUI
				);
		}
		else
		{
			UI_PanneauLevel.Instance.Show(currentLevel);
		}
	}

	void CallbackLastLevelUI()
	{
		UI_MenuMap.Instance.ShowLevelsButton();
		UI_MenuMap.Instance.ShowSpecialButtons();
	}
}
