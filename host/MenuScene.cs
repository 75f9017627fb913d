/*
 * Builds the main menu scene in code. Register hands BuildScene to the engine under the scene
 * name. BuildScene creates the camera, event system and canvas, then the home screen, world map,
 * options, panels, online marker and popup parent, and last the UI_MainMenu component. Each helper
 * returns what later steps need. The map comes before the lives and messages panels, which hook
 * its Lifes and Messages buttons, and the home and options screens come before the menu wires
 * their Play Games buttons. The map reads its level records from the GameData text asset and lays
 * out one page per world.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The menu scene 01_MainMenu as the scene file would hold it: home screen, world map with a button
/// per level record, the panels and counters, options, the popup parent and the main menu controller.
/// Panels that hide themselves in Awake are created active so that Awake runs, as in the scene.
/// Each button's OnClick is wired: `press NAME Click`, or `press OWNER METHOD` on the object that
/// carries the method.
/// </summary>
public static class MenuScene
{
	/// <summary>
	/// Key under which Register records the builder.
	/// </summary>
	public const string Name = "01_MainMenu";

	public static void Register()
	{
		// BuildScene is passed as a delegate, not called, so no object is created until the
		// builder is invoked.
		Engine.RegisterScene(Name, BuildScene);
	}

	/// <summary>
	/// Wires an OnClick only when a target is given. A null target leaves a labelled button with no
	/// call, such as the Play Games button, whose call BuildScene attaches once the menu component
	/// exists.
	/// </summary>
	static GameObject Button(string name, GameObject parent, string textId, Component target, string method)
	{
		GameObject go = Popups.Button(name, parent, textId);
		if (target != null)
			Popups.OnClick(go, target, method);
		return go;
	}

	static void BuildScene()
	{
		// The camera is kept so the canvas can take it as its worldCamera.
		Camera camera = Build.Add<Camera>("Main Camera");
		GameObject eventSystem = Build.Obj("EventSystem");
		eventSystem.AddComponent<EventSystem>();
		// The input module is kept for menu.standaloneInput, which is set once the menu exists.
		StandaloneInputModule input = eventSystem.AddComponent<StandaloneInputModule>();
		GameObject canvas = Build.Obj("Canvas");
		canvas.AddComponent<Canvas>().worldCamera = camera;
		// UI_MainMenu starts after the screens it shows (their Start hides them), so its component is added last.
		GameObject mainMenu = Build.Obj("MainMenu");

		// The returned components are kept so their buttons can be wired to the menu below. Map
		// must run before PanneauLifes and PanneauMessages, which find its Lifes button and read
		// map.UIMessages.
		UI_Acceuil acceuil = Acceuil(canvas);
		UI_MenuMap map = Map(canvas);
		UI_Options options = Options(canvas);
		PanneauLevel(canvas);
		PanneauLifes(canvas, map);
		PanneauAchatBonus(canvas);
		PanneauMessages(canvas, map);
		PanneauSocialLock(canvas);

		// The marker's Image sits on the same object, and the two sprites are swapped into it.
		UI_FeedBackOnline feedBack = Build.Add<UI_FeedBackOnline>("FeedBackOnline", canvas);
		feedBack.imageFeedback = feedBack.gameObject.AddComponent<Image>();
		feedBack.spriteOnline = Resources.Load<Sprite>("feedback_online");
		feedBack.spriteOffline = Resources.Load<Sprite>("feedback_offline");
		// The marker's clip plays each time it is shown and ends with its EndHide event.
		LevelPrefabs.EntryClip(feedBack.gameObject, "Show", 2f, "EndHide");

		Build.Add<PopupParent>("PopupParent", canvas);

		UI_MainMenu menu = mainMenu.AddComponent<UI_MainMenu>();
		// Rewards of levels 5 (gold), 8, 11, 14, 17, 20 and 23 (boosters).
		menu.bonusesIcons = new[] { "logo_or" }
			.Concat(new[] { "Temps", "MultiplesLangues", "SuperVitesse", "SuperLangue", "CraneDur", "Eclosion" }.Select(b => "logo_bonus_" + b))
			.Select(s => Resources.Load<Sprite>(s)).ToArray();
		menu.standaloneInput = input;
		// These calls come only now because their target is the menu component created just above.
		// The Find paths depend on the names given in Options and Map, so renaming those objects
		// breaks this wiring.
		Popups.OnClick(acceuil.BtnGooglePlayGames.gameObject, menu, "LogInGameCenter");
		Popups.OnClick(options.transform.Find("FondOptions/BtnPlayGames").gameObject, menu, "LogInGameCenter");
		Popups.OnClick(map.transform.Find("Gold").gameObject, menu, "ShowPopupGold");
	}

	/// <summary>
	/// Builds the home screen. The title holds the logo, with a translated image base name, and two
	/// animators. The Mouche animator also serves as the title's mouche transform.
	/// </summary>
	static UI_Acceuil Acceuil(GameObject canvas)
	{
		GameObject go = Build.Obj("Acceuil", canvas);
		UI_Acceuil acceuil = go.AddComponent<UI_Acceuil>();

		UI_Titre_PlayAnim titre = Build.Add<UI_Titre_PlayAnim>("Titre", go);
		Build.Image("Logo", titre.gameObject).gameObject.AddComponent<UIImageTrad>().imageBaseName = "titre_logo_";
		Animator kameleon = Build.Add<Animator>("Kameleon", titre.gameObject);
		Animator mouche = Build.Add<Animator>("Mouche", titre.gameObject);
		titre.animators = new[] { kameleon, mouche };
		titre.mouche = mouche.transform;

		acceuil.playButton = Button("BtnJouer", go, "acceuil_jouer", acceuil, "PressBtnJouer").GetComponent<Button>();
		acceuil.facebookConnectButton = Button("BtnFacebookConnect", go, "acceuil_facebookConnect", acceuil, "PressBtnFBConnect").GetComponent<Button>();
		acceuil.facebookDisconnectButton = Button("BtnFacebookDisconnect", go, "acceuil_facebookDeconnect", acceuil, "PressBtnFBDisconnect").GetComponent<Button>();
		// Play Games and Game Center get labels but no call here; BuildScene wires Play Games to
		// the menu.
		acceuil.BtnGooglePlayGames = Button("BtnGooglePlayGames", go, "acceuil_playGames", null, null).GetComponent<Button>();
		acceuil.BtnGameCenter = Button("BtnGameCenter", go, "acceuil_gameCenter", null, null).GetComponent<Button>();
		return acceuil;
	}

	/// <summary>
	/// Builds the scrolling map, its pages and level buttons, then the map's own buttons and
	/// counters, and returns the UI_MenuMap component.
	/// </summary>
	static UI_MenuMap Map(GameObject canvas)
	{
		GameObject go = Build.Obj("Map", canvas);
		// The scroll view is sized to one screen, so only one world page shows at a time.
		ScrollRect scroll = Build.Add<ScrollRect>("Scroll", go);
		((RectTransform)scroll.transform).sizeDelta = new Vector2(Engine.ScreenWidth, Engine.ScreenHeight);
		GameObject mapParent = Build.Obj("MapParent", scroll.gameObject);
		// Making MapParent the scroll content is what lets the pages scroll horizontally.
		scroll.content = (RectTransform)mapParent.transform;

		// One page of the map for each world, a button for each level record, a bridge before each
		// social-locked level. The records are read from the game data: the DataManager wakes after the scene is built.
		List<JsonElement> levels = JsonDocument.Parse(Resources.Load<TextAsset>("GameData").text).RootElement.GetProperty("levels").EnumerateArray().ToList();
		// GroupBy keeps worlds in order of first appearance, and levels in file order within each
		// world. For example, worldIds 1, 1, 2 give two worlds, and MapParent becomes two screens
		// wide.
		List<IGrouping<int, JsonElement>> worlds = levels.GroupBy(l => l.GetProperty("worldId").GetInt32()).ToList();
		((RectTransform)mapParent.transform).sizeDelta = new Vector2(Engine.ScreenWidth * worlds.Count, Engine.ScreenHeight);
		foreach (IGrouping<int, JsonElement> world in worlds)
		{
			GameObject page = Build.Obj("Monde_" + world.Key, mapParent);
			((RectTransform)page.transform).sizeDelta = new Vector2(Engine.ScreenWidth, Engine.ScreenHeight);
			List<JsonElement> worldLevels = world.ToList();
			// Each page is split into equal slots, one per level. A group is never empty, so the
			// count is at least one. With a width of 1000 and four levels, step is 250: the
			// buttons sit at slot centres 125, 375, 625 and 875, and a bridge before the second
			// level sits at its slot's left edge, 250.
			float step = Engine.ScreenWidth / (float)worldLevels.Count;
			for (int i = 0; i < worldLevels.Count; i++)
			{
				// The id is padded to four digits, so level 7 becomes 0007 and the objects are
				// named Level_0007 and Bridge_0007.
				string id = worldLevels[i].GetProperty("levelId").GetInt32().ToString("0000");
				// The bridge is created before its level, so it precedes the level among the
				// page's children.
				if (worldLevels[i].GetProperty("socialLock").GetBoolean())
					Bridge(id, page, i * step);
				Level(id, worldLevels[i].GetProperty("gameObjectiveType").GetString(), page, (i + 0.5f) * step);
			}
		}

		// The level buttons wake before the map, which reads their levels when it is enabled.
		UI_MenuMap map = go.AddComponent<UI_MenuMap>();
		map.scroll = scroll;
		map.MapParent = mapParent;

		map.btnBack = Button("BtnBack", go, "btn_retour", map, "UseBackButton");

		// The label is null because UI_Messages writes the count into the same Text.
		// PanneauMessages later hooks its Show call to map.UIMessages.
		GameObject messages = Button("Messages", go, null, null, null);
		UI_Messages uiMessages = messages.AddComponent<UI_Messages>();
		uiMessages.messagesQuantity = messages.GetComponent<Text>();
		uiMessages.buttonMessages = messages.GetComponent<Button>();
		map.UIMessages = messages;

		// The gift and offer buttons get their calls after their components exist. Each countdown
		// reuses the button's own Text.
		map.btnGift = Button("BtnGift", go, null, null, null);
		UI_Gift_Button gift = map.btnGift.AddComponent<UI_Gift_Button>();
		gift.countdown = map.btnGift.GetComponent<Text>();
		Popups.OnClick(map.btnGift, gift, "TakeGift");
		map.btnOffer = Button("BtnOffer", go, null, null, null);
		UI_Promo_Button promo = map.btnOffer.AddComponent<UI_Promo_Button>();
		promo.countdown = map.btnOffer.GetComponent<Text>();
		Popups.OnClick(map.btnOffer, promo, "ShowPromo");

		// The names Gold and Lifes are looked up by BuildScene and PanneauLifes to attach their
		// calls.
		GameObject gold = Button("Gold", go, null, null, null);
		gold.AddComponent<UI_Gold>().txtGoldNbr = gold.GetComponent<Text>();
		GameObject lifes = Button("Lifes", go, null, null, null);
		UI_Lifes uiLifes = lifes.AddComponent<UI_Lifes>();
		uiLifes.txtLifesNbr = lifes.GetComponent<Text>();
		uiLifes.txtLifesTime = Build.Text("LifesTemps", lifes);
		return map;
	}

	/// <summary>
	/// Creates one level button at x, the centre of its slot. Clicking it calls ShowLevel on its
	/// UI_Level.
	/// </summary>
	static void Level(string id, string mode, GameObject page, float x)
	{
		GameObject go = Build.Button("Level_" + id, page);
		((RectTransform)go.transform).anchoredPosition = new Vector2(x, 0f);
		UI_Level ui = go.AddComponent<UI_Level>();
		Popups.OnClick(go, ui, "ShowLevel");
		ui.levelName = go.AddComponent<Text>();
		// Three stars, each a translated child with the map_etoile id.
		ui.stars = Enumerable.Range(1, 3).Select(i => Build.Trad("Etoile_" + i, go, "map_etoile").gameObject).ToArray();
		// One sprite per GameObjectives name, in the order Enum.GetNames returns them, loaded as
		// UI_Map_IconeMode_ plus the name. The index therefore follows that order.
		ui.levelsIcons = Enum.GetNames(typeof(LevelData.GameObjectives)).Select(m => Resources.Load<Sprite>("UI_Map_IconeMode_" + m)).ToArray();
		// The mode icon and the bridge images show only while the level is open.
		ui.levelSprite = Build.Trad("Icone", go, "modeJeuNom_" + mode).gameObject.AddComponent<Image>();
		ui.pontsSprites = new[] { Build.Image("Pont", go) };
		// UI_Level names the portrait after the player or friend standing on the level.
		Image portrait = Build.Image("Portrait", go);
		ui.portrait = portrait.gameObject.AddComponent<UI_Portrait>();
		ui.portrait.imgPortrait = portrait;
	}

	/// <summary>
	/// Creates the social-lock bridge at x. It has a closed and an open picture, and clicking it
	/// calls ShowPanneau.
	/// </summary>
	static void Bridge(string id, GameObject page, float x)
	{
		GameObject go = Build.Button("Bridge_" + id, page);
		((RectTransform)go.transform).anchoredPosition = new Vector2(x, 0f);
		UI_Bridge bridge = go.AddComponent<UI_Bridge>();
		Popups.OnClick(go, bridge, "ShowPanneau");
		bridge.notCompletedGo = Build.Trad("PontFerme", go, "map_pontFerme").gameObject;
		bridge.completedGo = Build.Trad("PontOuvert", go, "map_pontOuvert").gameObject;
	}

	/// <summary>
	/// Builds the options button and its background, with sound, music, help, credits and Play
	/// Games buttons.
	/// </summary>
	static UI_Options Options(GameObject canvas)
	{
		GameObject go = Build.Obj("Options", canvas);
		UI_Options options = go.AddComponent<UI_Options>();
		options.btnOptions = Button("BtnOptions", go, "options_titre", options, "PressButtonOptions").AddComponent<Animator>();
		GameObject fond = Build.Image("FondOptions", go).gameObject;
		options.fondOptions = fond.AddComponent<Animator>();
		GameObject son = Button("BtnSon", fond, "options_son", options, "ChangeSound");
		GameObject musique = Button("BtnMusique", fond, "options_musique", options, "ChangeMusic");
		options.soundBtn = son.GetComponent<Button>();
		options.musicBtn = musique.GetComponent<Button>();
		// The Select adds an Animator to each of the five buttons. The sound and music Button
		// components are also kept separately. BtnPlayGames must stay under FondOptions, because
		// BuildScene finds it by that path.
		options.btns = new[] { son, musique, Button("BtnAide", fond, "options_aide", options, "ShowHelp"), Button("BtnCredits", fond, "options_credits", options, "ShowOthers"), Button("BtnPlayGames", fond, "options_playGames", null, null) }
			.Select(b => b.AddComponent<Animator>()).ToArray();
		return options;
	}

	/// <summary>
	/// Builds the level panel: title, best score, three stars, three objectives, mode rules,
	/// boosters, ranking list and the play and close buttons.
	/// </summary>
	static void PanneauLevel(GameObject canvas)
	{
		GameObject go = Build.Obj("PanneauLevel", canvas);
		UI_PanneauLevel panel = go.AddComponent<UI_PanneauLevel>();
		panel.txtTitle = Build.Text("Titre", go);
		panel.bestScore = Build.Text("MeilleurScore", go);
		Build.Trad("TitreObjectifs", go, "panneauLevel_objectifs");
		panel.stars = Enumerable.Range(1, 3).Select(i => Build.Image("Etoile_" + i, go)).ToArray();
		panel.objectives = Enumerable.Range(1, 3).Select(i => Build.Text("Objectif_" + i, go)).ToArray();

		panel.imageRules = Build.Image("IconeMode", go);
		panel.rulesTitle = Build.Text("NomMode", go);
		Button("BtnRegles", go, "panneauLevel_regles", panel, "ShowRules");
		panel.rulesPanel = Build.Obj("Regles", go);
		panel.rulesText = Build.Text("TexteRegles", panel.rulesPanel);
		Button("BtnFermerRegles", panel.rulesPanel, "btn_fermer", panel, "HideRules");

		Build.Trad("TitreBonus", go, "panneauLevel_bonus");
		// ToggleBonus and ClassmentElement are prefab names that Popups registers, and this panel
		// fills its grids with copies of them.
		panel.bonusTogglePrefab = Resources.Load<UI_ToggleBonus>("ToggleBonus");
		panel.bonusParent = Build.Add<GridLayoutGroup>("Bonus", go);
		Button("BtnBoosters", go, "panneauLevel_boosters", panel, "ShowBonusBoostPopup");

		Build.Trad("TitreClassement", go, "panneauLevel_classement");
		panel.classmentElementPrefab = Resources.Load<UI_ClassmentElement>("ClassmentElement");
		panel.classmentScrollRect = Build.Add<ScrollRect>("Classement", go);
		panel.classmentParent = Build.Add<GridLayoutGroup>("ClassementContenu", panel.classmentScrollRect.gameObject);
		// The ranking grid becomes the scroll content, so the list scrolls inside Classement.
		panel.classmentScrollRect.content = (RectTransform)panel.classmentParent.transform;

		Button("BtnJouerNiveau", go, "panneauLevel_jouer", panel, "PlayLevel");
		Button("BtnFermerLevel", go, "btn_fermer", panel, "Hide");
	}

	/// <summary>
	/// Builds the lives panel and makes the map's Lifes counter open it through Show.
	/// </summary>
	static void PanneauLifes(GameObject canvas, UI_MenuMap map)
	{
		GameObject go = Build.Obj("PanneauLifes", canvas);
		UI_PanneauLifes panel = go.AddComponent<UI_PanneauLifes>();
		Build.Trad("Titre", go, "panneauVies_titre");
		Button("BtnDemander", go, "panneauVies_demander", panel, "AskForLifes");
		Button("BtnEnvoyer", go, "panneauVies_envoyer", panel, "SendLifes");
		panel.btnAcheterVies = Button("BtnAcheterVies", go, "panneauVies_acheter", panel, "BuyLifes");
		// The cost text is a child of the buy button, so it shows on the button itself.
		panel.txtCoutAchat = Build.Text("Cout", panel.btnAcheterVies);
		Button("BtnFermerVies", go, "btn_fermer", panel, "Hide");
		Popups.OnClick(map.transform.Find("Lifes").gameObject, panel, "Show");
	}

	/// <summary>
	/// Builds the bonus purchase panel with three tiers. Index i in the three arrays always
	/// describes tier i plus one.
	/// </summary>
	static void PanneauAchatBonus(GameObject canvas)
	{
		GameObject go = Build.Obj("PanneauAchatBonus", canvas);
		UI_PanneauAchatBonus panel = go.AddComponent<UI_PanneauAchatBonus>();
		panel.txtName = Build.Text("Nom", go);
		panel.txtDescription = Build.Text("Description", go);
		panel.tiers = new GameObject[3];
		panel.txtTierQuantities = new Text[3];
		panel.txtTierPrices = new Text[3];
		for (int i = 0; i < 3; i++)
		{
			// i = 0 gives Tier_1, which calls BuyTier1; i = 2 gives Tier_3, which calls BuyTier3.
			panel.tiers[i] = Button("Tier_" + (i + 1), go, "panneauAchatBonus_acheter", panel, "BuyTier" + (i + 1));
			panel.txtTierQuantities[i] = Build.Text("Quantite", panel.tiers[i]);
			panel.txtTierPrices[i] = Build.Text("Prix", panel.tiers[i]);
		}
		Button("BtnFermerBonus", go, "btn_fermer", panel, "Hide");
	}

	/// <summary>
	/// Builds the messages panel. New elements are created from the MessageElement prefab under
	/// Liste.
	/// </summary>
	static void PanneauMessages(GameObject canvas, UI_MenuMap map)
	{
		GameObject go = Build.Obj("PanneauMessages", canvas);
		UI_PanneauMessages panel = go.AddComponent<UI_PanneauMessages>();
		Build.Trad("Titre", go, "panneauMessages_titre");
		panel.prefabMessage = Resources.Load<UI_MessageElement>("MessageElement");
		panel.messagesParents = Build.Obj("Liste", go).transform;
		Button("BtnFermerMessages", go, "btn_fermer", panel, "Hide");
		// The Messages button was created with no call, so this Show call is the only OnClick on
		// it.
		Popups.OnClick(map.UIMessages, panel, "Show");
	}

	/// <summary>
	/// Builds the social-lock panel with three portraits, a help request, a paid unlock with its
	/// cost text, and a close button.
	/// </summary>
	static void PanneauSocialLock(GameObject canvas)
	{
		GameObject go = Build.Obj("PanneauSocialLock", canvas);
		UI_PanneauSocialLock panel = go.AddComponent<UI_PanneauSocialLock>();
		Build.Trad("Titre", go, "panneauSocialLock_titre");
		Build.Trad("Message", go, "panneauSocialLock_message");
		panel.portraits = Enumerable.Range(1, 3).Select(i => Build.Image("Portrait_" + i, go)).ToArray();
		Button("BtnDemanderAide", go, "panneauSocialLock_demanderAide", panel, "DemandeAide");
		GameObject acheter = Button("BtnAcheterBois", go, "panneauSocialLock_payer", panel, "AcheterBois");
		panel.txtcout = Build.Text("Cout", acheter);
		Button("BtnFermerSocialLock", go, "btn_fermer", panel, "Hide");
	}
}
