using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Controls the scrolling level map, reached through the static Instance set in Awake. Awake
/// gathers the UI_Level and UI_Bridge components under MapParent once. Panels and popups hide the
/// level and special buttons when they open and show them again when they close. While enabled, the
/// map rebuilds portraits whenever friend data arrives, putting each friend and then the player on
/// the button of their highest level. FocusOnLevel scrolls horizontally to centre a level.
/// </summary>
public class UI_MenuMap : MonoBehaviour {

	private static UI_MenuMap instance;
	public static UI_MenuMap Instance { get { return instance; } }

	private DataManager dataManager;

	public ScrollRect scroll;
	private RectTransform scrollTransform;
	public GameObject MapParent;

	public GameObject UIMessages;

	public GameObject btnBack;

	//Gestion des buttons de niveau
	private UI_Level[] levelButtons;
	private UI_Bridge[] bridgeButtons;

	public GameObject btnGift;
	public GameObject btnOffer;
	
	void Awake()
	{
		instance = this;
		
		//Recupere tous les UI_Level
		GetAllLevelButtons();
		//Recupere tous les UI_Bridge
		GetAllBridgeButtons();

		//Recupère le rect du scroll
		scrollTransform = scroll.GetComponent<RectTransform>();
		
		dataManager = DataManager.GetInstance();
	}

	void OnEnable()
	{
		dataManager.OnGetFBFriendsParse += GeneratePortraits;
		// Called directly so that portraits also appear when friend data was parsed before the map
		// was enabled.
		GeneratePortraits();

		if (dataManager.GameLoadedOnline())
		{
			UIMessages.SetActive(true);
		}
		else
		{
			UIMessages.SetActive(false);
		}
	}
	void OnDisable()
	{
		dataManager.OnGetFBFriendsParse -= GeneratePortraits;
	}

	void Start()
	{
		// Start runs after Awake and OnEnable, so the map begins hidden with its buttons and
		// portraits already gathered.
		Hide();
	}

	//Gestion des touches
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			UseBackButton();
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);

		ShowSpecialButtons();
	}
	public void Hide()
	{
		gameObject.SetActive(false);

		HideSpecialButtons();
	}

	public void ShowLevelsButton()
	{
		foreach (UI_Level lvl in levelButtons)
		{
			lvl.gameObject.SetActive(true);
		}
		foreach (UI_Bridge bridge in bridgeButtons)
		{
			bridge.gameObject.SetActive(true);
		}
	}
	public void HideLevelsButton()
	{
		foreach (UI_Level lvl in levelButtons)
		{
			lvl.gameObject.SetActive(false);
		}
		foreach (UI_Bridge bridge in bridgeButtons)
		{
			bridge.gameObject.SetActive(false);
		}
	}

	public void ShowSpecialButtons()
	{
		// UIMessages is only switched on here. HideSpecialButtons leaves it as it is.
		if (dataManager.GameLoadedOnline())
		{
			UIMessages.SetActive(true);
		}
		btnGift.SetActive(true);
		btnOffer.SetActive(true);
	}
	public void HideSpecialButtons()
	{
		btnGift.SetActive(false);
		btnOffer.SetActive(false);
	}

	void GetAllLevelButtons()
	{
		levelButtons = MapParent.GetComponentsInChildren<UI_Level>();
	}
	void GetAllBridgeButtons()
	{
		bridgeButtons = MapParent.GetComponentsInChildren<UI_Bridge>();
	}

	public void UseBackButton()
	{
		// Each panel sets its static open flag in OnEnable and clears it in OnDisable. A popup
		// counts as open while the popup parent has any child.
		if (
			!UI_PanneauLevel.open
			&& !UI_PanneauLifes.open
			&& !UI_PanneauMessages.open
			&& !UI_PanneauSocialLock.open
			&& PopupParent.GetPopupParent().childCount == 0
			)
		{
			Hide();
			UI_Acceuil.Instance.Show(false);
		}
	}

	public void UseLevelButton(UI_Level _btnlevel)
	{
		UI_PanneauLevel.Instance.Show(_btnlevel.CurrentLevel);
	}

	public void FocusOnLevel(LevelData _level)
	{
		//Recupère le button du level
		GameObject levelGo = GameObject.Find("Level_" + _level.LevelId.ToString("0000"));
		// The button is found by name, e.g. level 7 gives "Level_0007", so button names need
		// four-digit ids.
		RectTransform levelTransform = levelGo.GetComponent<RectTransform>();
		RectTransform levelParentTransform = levelTransform.parent.GetComponent<RectTransform>();
		// The section's X is its sibling index over the content's child count times the map width,
		// which treats all sections as equally wide. For example, section 2 of 4 on a 4000-wide
		// map starts at 2000.
		RectTransform mapTransform = MapParent.GetComponent<RectTransform>();

		//Position X du parent
		float posParentX = levelParentTransform.transform.GetSiblingIndex() / (float)scroll.content.transform.childCount * mapTransform.rect.width;
		//Position X du niveau dans le parent
		float posInParentX = levelTransform.anchoredPosition.x;
		//Position totale pour le level
		float posX = posParentX + posInParentX;

		//Position finale du scroll en cours en fonction du level
		float centerPosX = (posX - scrollTransform.rect.width / 2) / (mapTransform.rect.width - scrollTransform.rect.width);
		// Example: a map 4000 wide, a view 1000 wide and posX 2500 give (2500-500)/3000 ≈ 0.67.
		// Levels near either edge fall outside 0..1 and are clamped.
		centerPosX = Mathf.Clamp01(centerPosX);

		scroll.horizontalNormalizedPosition = centerPosX;
	}

	void GeneratePortraits()
	{
		//On nettoie les potentiels anciens
		HidePortraits();

		//On crée les portraits
		GenerateFriendsPortraits();
		// The player goes last, so on a button shared with a friend the player's portrait replaces
		// the friend's, since each button has one portrait.
		GeneratePlayerPortrait();
	}
	void GeneratePlayerPortrait()
	{
		//Verify c'est jouant online
		if (dataManager.GameLoadedOnline())
		{
			//On trouve le bouton à modifier
			LevelData higherLevel = DataManager.GetInstance().GetHigherLevel();
			// Matched by LevelData reference, while GetLevelButtonWithId matches by LevelId.
			UI_Level levelBtn = levelButtons.Where(l => l.CurrentLevel == higherLevel).FirstOrDefault();

			if (levelBtn != null)
			{
				//on change le portrait du bouton
				levelBtn.SetPortrait(dataManager.PlayerData.Name, dataManager.PlayerData.PictureURL);
			}
			else
			{
				Debug.LogError("GeneratePlayerPortrait => No button found with id " + higherLevel.LevelId);
			}
		}
	}
	void GenerateFriendsPortraits()
	{
		if (dataManager.GameLoadedOnline())
		{
			List<FriendData> friends = dataManager.Friends;
			foreach (FriendData friend in friends)
			{
				//On trouve le bouton à modifier
				int lvlId = friend.GetHigherLevelId();
				UI_Level levelBtn = GetLevelButtonWithId(lvlId);

				if (levelBtn != null)
				{
					//on change le portrait du bouton
					levelBtn.SetPortrait(friend.name, friend.pictureUrl);
				}
				else
				{
					Debug.LogError("GenerateFriendsPortraits => No button found with id " + lvlId);
				}
			}
		}
	}
	UI_Level GetLevelButtonWithId(int _id)
	{
		// Returns the first button with that id, or null when none matches, which the caller logs.
		List<UI_Level> levels = levelButtons.Where(l => l.CurrentLevel.LevelId == _id).ToList();

		if (levels.Count > 0)
			return levels.First();
		else
			return null;
	}

	//Enleve tous les portraits
	void HidePortraits()
	{
		foreach (UI_Level lvl in levelButtons)
		{
			lvl.HidePortrait();
		}
	}
}
