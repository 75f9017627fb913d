using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The level scenes, one for each level record (named by its sceneName), as the scene files would hold them:
/// the camera, the coloured branches, the chameleon and its tongues, the insect generators, the level's mode,
/// the in-game UI, and in the levels that carry them the tutorial, flowers, spider, stones and blockers.
/// World layout: the camera shows x -3.6..3.6, y -6.4..6.4 (100 pixels a unit); the branch lies at y -4.6
/// (screen y 180), the chameleon stands on it at y -4.0 and shoots from its head at y -3.5 (screen y 290).
/// </summary>
public static class LevelScene
{
	const float BrancheY = -4.6f, CameleonY = -4.0f;

	/// <summary>The level that carries each tutorial (the Tuto_* of its scene, which holds back the level's mode).</summary>
	static readonly Dictionary<int, Type> tutorials = new Dictionary<int, Type>
	{
		{ 1, typeof(Tuto_Langue) }, { 2, typeof(Tuto_Deplacement) }, { 3, typeof(Tuto_SecondeCouleur) },
		{ 5, typeof(Tuto_Multiplicateur) }, { 6, typeof(Tuto_KO) }, { 9, typeof(Tuto_FleurCouleur) },
		{ 11, typeof(Tuto_FleurGel) }, { 14, typeof(Tuto_Araignee) }, { 17, typeof(Tuto_Bouclier) },
	};

	public static void Register()
	{
		using (JsonDocument data = JsonDocument.Parse(File.ReadAllText(Path.Combine(Engine.ResourcesFolder, "GameData.json"))))
			foreach (JsonElement record in data.RootElement.GetProperty("levels").EnumerateArray())
			{
				int id = record.GetProperty("levelId").GetInt32();
				Engine.RegisterScene(record.GetProperty("sceneName").GetString(), () => BuildScene(id));
			}
	}

	static void BuildScene(int id)
	{
		LevelData.GameObjectives mode = DataManager.GetInstance().GetLevelById(id).GameObjectiveType;
		Type tuto;
		tutorials.TryGetValue(id, out tuto);
		bool puzzle = mode == LevelData.GameObjectives.Puzzle;

		Camera camera = Build.Add<Camera>("Main Camera");
		camera.transform.position = new Vector3(0f, 0f, -10f);
		GameObject eventSystem = Build.Obj("EventSystem");
		eventSystem.AddComponent<EventSystem>();
		eventSystem.AddComponent<StandaloneInputModule>();
		Build.Add<BonusesManager>("BonusesManager");
		Build.Add<BombManager>("BombManager");

		Decor();
		Cameleon_Color.CameleonColors[] colors = Colors(id, mode);
		Branches(colors);
		Cameleon(puzzle ? Cameleon_Color.CameleonColors.Jaune : Cameleon_Color.CameleonColors.None);

		Generator_Insectes generator = Build.Add<Generator_Insectes>("Generator_Insectes");
		generator.insectesList = puzzle ? new List<InsectRules> { new InsectRules { insecte = LevelPrefabs.Insect(Insecte_Base.TypeInsect.Moucheron, true), pourcent = 100 } } : Insects(id, mode, colors.Length);
		generator.minInsectInterval = puzzle ? 3f : mode == LevelData.GameObjectives.Invasion ? 1.5f : 1f;
		generator.maxInsectInterval = puzzle ? 6f : mode == LevelData.GameObjectives.Invasion ? 3f : 2.5f;
		generator.bonusChancePourcent = 25f;
		Generator_Eclosion eclosion = Build.Add<Generator_Eclosion>("Generator_Eclosion");
		eclosion.insectesList = Rules(Insecte_Base.TypeInsect.Moucheron, 60, Insecte_Base.TypeInsect.Mouche, 40);
		eclosion.minInterval = 0.3f;
		eclosion.maxInterval = 0.8f;

		BaseMode baseMode = Mode(id, mode);
		Ingame();

		// Hazards and helpers of the levels that carry them (never in a Puzzle, whose insects stand still; stones
		// only where the score counts, not where the insects that escape do).
		List<GameObject> levelObjects = new List<GameObject>(), tutoObjects = new List<GameObject>();
		Araignee araignee = null;
		if (!puzzle && id >= 9)
			levelObjects.Add(FleurSpot("FleurSpot", new Vector3(1.8f, 1.5f, 0f), id == 9 ? new[] { false } : id == 11 ? new[] { true } : new[] { false, true }, id == 11 ? 3f : 8f));
		if (tuto == typeof(Tuto_FleurCouleur))
		{
			GameObject spot = FleurSpot("FleurSpot_Tuto", new Vector3(0f, 1.5f, 0f), new[] { false }, 2f);
			spot.SetActive(false);
			tutoObjects.Add(spot);
		}
		if (id == 14 || (!puzzle && id > 14 && id % 3 == 2))
			araignee = Spider(new Vector3(-1.6f, 4.8f, 0f));
		if (id >= 12 && id % 2 == 1 && (mode == LevelData.GameObjectives.TimeAttack || mode == LevelData.GameObjectives.Regime || mode == LevelData.GameObjectives.Sniper))
			Stones();

		if (tuto != null)
			Tutorial(tuto, baseMode, araignee, tutoObjects.ToArray(), levelObjects.ToArray());
	}

	// ---------------------------------------------------------------- world

	static void Decor()
	{
		GameObject decor = Build.Obj("Decor");
		decor.AddComponent<ParallaxeManager>();
		float[] ranges = { 0.3f, 0.8f, 1.4f };
		for (int i = 0; i < ranges.Length; i++)
		{
			Parallaxe layer = Build.Add<Parallaxe>("Fond_" + (i + 1), decor);
			layer.gameObject.AddComponent<SpriteRenderer>().sprite = LevelPrefabs.Sprite("fond_" + (i + 1), 1000, 1280);
			layer.xMinLocal = -ranges[i];
			layer.xMaxLocal = ranges[i];
		}
	}

	/// <summary>
	/// One colour in the first level, in the level that brings in a mode (unless a tutorial or a Puzzle) and in the
	/// Invasion levels; two up to level 11, then three (Puzzles keep two).
	/// </summary>
	static Cameleon_Color.CameleonColors[] Colors(int id, LevelData.GameObjectives mode)
	{
		int first = 1;
		while (DataManager.GetInstance().GetLevelById(first).GameObjectiveType != mode)
			first++;
		if (id == 1 || mode == LevelData.GameObjectives.Invasion || (first == id && mode != LevelData.GameObjectives.Puzzle && !tutorials.ContainsKey(id)))
			return new[] { Cameleon_Color.CameleonColors.Vert };
		if (id < 12 || mode == LevelData.GameObjectives.Puzzle)
			return new[] { Cameleon_Color.CameleonColors.Vert, Cameleon_Color.CameleonColors.Bleu };
		return new[] { Cameleon_Color.CameleonColors.Vert, Cameleon_Color.CameleonColors.Bleu, Cameleon_Color.CameleonColors.Rouge };
	}

	/// <summary>
	/// The branch across the screen: a segment per colour on the Color layer (left to right), a Clicable
	/// collider to walk on, and the Branche-layer body the bombs hit.
	/// </summary>
	static void Branches(Cameleon_Color.CameleonColors[] colors)
	{
		GameObject branches = Build.Obj("Branches");
		branches.AddComponent<BrancheColorManager>();
		float width = 7.2f / colors.Length;
		for (int i = 0; i < colors.Length; i++)
		{
			GameObject segment = Build.Obj("Branche_" + colors[i], branches);
			segment.layer = LayerMask.NameToLayer("Color");
			segment.transform.position = new Vector3(-3.6f + width * (i + 0.5f), BrancheY, 0f);
			segment.AddComponent<SpriteRenderer>().sprite = LevelPrefabs.Sprite("branche_" + colors[i], (int)(width * 100), 40);
			LevelPrefabs.Set(segment.AddComponent<Branche_Color>(), "color", colors[i]);
			BoxCollider2D box = segment.AddComponent<BoxCollider2D>();
			box.size = new Vector2(width, 0.4f);
			box.isTrigger = true;
		}

		GameObject clicable = Build.Obj("Branche_Clicable", branches);
		clicable.layer = LayerMask.NameToLayer("Clicable");
		clicable.transform.position = new Vector3(0f, BrancheY, 0f);
		BoxCollider2D zone = clicable.AddComponent<BoxCollider2D>();
		zone.size = new Vector2(7.2f, 0.8f);
		zone.isTrigger = true;

		GameObject sol = Build.Obj("Branche", branches);
		sol.layer = LayerMask.NameToLayer("Branche");
		sol.transform.position = new Vector3(0f, BrancheY, 0f);
		sol.AddComponent<BoxCollider2D>().size = new Vector2(7.2f, 0.4f);
	}

	/// <summary>
	/// The chameleon on the Player layer, moved by its rigidbody (no gravity). Its three tongues start at the
	/// head: each `langue` is a sprite 128 px long scaled in y as the tongue goes out, with the tip (the
	/// Cameleon_Langue and its trigger) as its child at the sprite's end.
	/// </summary>
	static void Cameleon(Cameleon_Color.CameleonColors markColor)
	{
		GameObject go = Build.Obj("Cameleon");
		go.layer = LayerMask.NameToLayer("Player");
		go.transform.position = new Vector3(0f, CameleonY, 0f);
		go.AddComponent<Rigidbody2D>().gravityScale = 0f;
		go.AddComponent<BoxCollider2D>().size = new Vector2(1.1f, 0.8f);

		SpriteRenderer corps = LevelPrefabs.Renderer("Corps", go, 120, 80);
		Animator bodyAnim = corps.gameObject.AddComponent<Animator>();
		SpriteRenderer taches = LevelPrefabs.Renderer("Taches", go, 80, 40);
		GameObject queue = Build.Obj("Queue", go);
		queue.transform.localPosition = new Vector3(-0.6f, 0f, 0f);
		SpriteRenderer queueSprite = queue.AddComponent<SpriteRenderer>();
		queueSprite.sprite = LevelPrefabs.Sprite("queue", 60, 60);
		Animator queueAnim = queue.AddComponent<Animator>();
		GameObject tete = Build.Obj("Tete", go);
		tete.transform.localPosition = new Vector3(0f, 0.5f, 0f);
		SpriteRenderer teteSprite = tete.AddComponent<SpriteRenderer>();
		teteSprite.sprite = LevelPrefabs.Sprite("tete", 80, 80);
		Animator headAnim = tete.AddComponent<Animator>();
		SpriteRenderer cheveux = LevelPrefabs.Renderer("Cheveux", tete, 40, 30);
		SpriteRenderer machoire = LevelPrefabs.Renderer("Machoire", tete, 50, 30);

		Cameleon_Langue[] langues = new Cameleon_Langue[3];
		for (int i = 0; i < langues.Length; i++)
		{
			string n = (i + 1).ToString("00");
			GameObject langue = Build.Obj("LangueSprite" + n, tete);
			langue.transform.localPosition = Vector3.zero;
			SpriteRenderer langueSprite = langue.AddComponent<SpriteRenderer>();
			langueSprite.sprite = LevelPrefabs.Sprite("langue", 30, 128);
			langueSprite.enabled = false;
			GameObject bout = Build.Obj("Langue" + n, langue);
			bout.transform.localPosition = new Vector3(0f, 1.28f, 0f);
			Cameleon_Langue tongue = bout.AddComponent<Cameleon_Langue>();
			tongue.langue = langue.transform;
			tongue.positionBout = bout.transform;
			tongue.visuelElements = new[] { langueSprite };
			tongue.baseSpeed = 30f;
			BoxCollider2D tip = bout.AddComponent<BoxCollider2D>();
			tip.size = new Vector2(0.5f, 0.15f);
			tip.isTrigger = true;
			langues[i] = tongue;
		}

		Cameleon_Movement move = go.AddComponent<Cameleon_Movement>();
		move.xDestinationClamp = 2.5f;
		Cameleon_Langues_Manager langueManager = go.AddComponent<Cameleon_Langues_Manager>();
		langueManager.langues = langues;
		langueManager.machoire = machoire;
		Cameleon_Color color = go.AddComponent<Cameleon_Color>();
		color.bodySpriteRenderer = new[] { corps, teteSprite, queueSprite };
		color.markSpriteRenderer = new[] { taches };
		color.markColor = markColor;
		Cameleon_Animator animator = go.AddComponent<Cameleon_Animator>();
		animator.bodyAnim = bodyAnim;
		animator.headAnim = headAnim;
		animator.queueAnim = queueAnim;
		go.AddComponent<Cameleon_Manager>().cheveux = cheveux;
		Cameleon_SoundManager sound = go.AddComponent<Cameleon_SoundManager>();
		sound.tireLangue = new AudioClip();
		sound.gobe = new AudioClip();
		sound.miss = new AudioClip();
		sound.assome = new AudioClip();
		sound.getBonus = new AudioClip();
		sound.victory = new AudioClip();
		sound.defeat = new AudioClip();
		sound.levelMusics = new[] { new AudioClip(), new AudioClip() };
		sound.sourceMusic = go.AddComponent<AudioSource>();
		sound.sourceSound = go.AddComponent<AudioSource>();
	}

	static List<InsectRules> Rules(params object[] typesAndWeights)
	{
		List<InsectRules> rules = new List<InsectRules>();
		for (int i = 0; i < typesAndWeights.Length; i += 2)
			rules.Add(new InsectRules { insecte = LevelPrefabs.Insect((Insecte_Base.TypeInsect)typesAndWeights[i]), pourcent = (int)typesAndWeights[i + 1] });
		return rules;
	}

	/// <summary>The insects of a level: more kinds as the levels go on (two-coloured ones where there are two colours); mosquitoes in Evasion.</summary>
	static List<InsectRules> Insects(int id, LevelData.GameObjectives mode, int colorCount)
	{
		List<object> rules = new List<object> { Insecte_Base.TypeInsect.Mouche, 40 };
		if (id >= 2) rules.AddRange(new object[] { Insecte_Base.TypeInsect.Abeille, 25 });
		if (id >= 3 && colorCount > 1) rules.AddRange(new object[] { Insecte_Base.TypeInsect.Coccinelle, 15 });
		if (id >= 6) rules.AddRange(new object[] { Insecte_Base.TypeInsect.Fourmi, 10 });
		if (id >= 7) rules.AddRange(new object[] { Insecte_Base.TypeInsect.Scarabe, 10 });
		if (id >= 8) rules.AddRange(new object[] { Insecte_Base.TypeInsect.Moucheron, 10 });
		if (id >= 12) rules.AddRange(new object[] { Insecte_Base.TypeInsect.Libellule, 10 });
		if (id >= 15) rules.AddRange(new object[] { Insecte_Base.TypeInsect.Papillon, 10 });
		if (id >= 17) rules.AddRange(new object[] { Insecte_Base.TypeInsect.Bourdon, 10 });
		if (mode == LevelData.GameObjectives.Evasion) rules.AddRange(new object[] { Insecte_Base.TypeInsect.Moustique, 60 });
		return Rules(rules.ToArray());
	}

	// ---------------------------------------------------------------- mode

	static BaseMode Mode(int id, LevelData.GameObjectives objective)
	{
		GameObject go = Build.Obj(objective.ToString());
		switch (objective)
		{
			case LevelData.GameObjectives.Evasion:
				Evasion evasion = go.AddComponent<Evasion>();
				evasion.prefabProjector = LevelPrefabs.Projector();
				evasion.totalTime = 45f;
				return evasion;
			case LevelData.GameObjectives.Invasion:
				Invasion invasion = go.AddComponent<Invasion>();
				invasion.totalTime = 30f;
				return invasion;
			case LevelData.GameObjectives.Regime:
				Regime regime = go.AddComponent<Regime>();
				regime.insectsToEat = new[]
				{
					new RegimeElement { typeInsect = Insecte_Base.TypeInsect.Mouche, quantity = 3 },
					new RegimeElement { typeInsect = id < 12 ? Insecte_Base.TypeInsect.Abeille : Insecte_Base.TypeInsect.Coccinelle, quantity = 2 },
				};
				return regime;
			case LevelData.GameObjectives.Sniper:
				return go.AddComponent<Sniper>();
			case LevelData.GameObjectives.Puzzle:
				return Puzzle(go);
			default:
				return go.AddComponent<TimeAttack>();
		}
	}

	/// <summary>
	/// The Puzzle's insects stand in the scene (gnats carrying the bonuses fly across the top); the chameleon
	/// starts with a yellow mark. The ladybird (yellow and blue) can only be eaten while the mark is yellow, and
	/// eating the green or the blue fly changes the mark: eat the ladybird first (from the blue branch, right),
	/// or the level is blocked.
	/// </summary>
	static Puzzle Puzzle(GameObject go)
	{
		Puzzle puzzle = go.AddComponent<Puzzle>();
		Puzzle.InsectGroupColor group = new Puzzle.InsectGroupColor
		{
			insects = new List<Insecte_Base>
			{
				LevelPrefabs.PlacedInsect(Insecte_Base.TypeInsect.Coccinelle, "Puzzle_Coccinelle", new Vector3(1.8f, 2f, 0f), Cameleon_Color.CameleonColors.Jaune, Cameleon_Color.CameleonColors.Bleu),
				LevelPrefabs.PlacedInsect(Insecte_Base.TypeInsect.Mouche, "Puzzle_MoucheVerte", new Vector3(-1.8f, 2f, 0f), Cameleon_Color.CameleonColors.Vert),
				LevelPrefabs.PlacedInsect(Insecte_Base.TypeInsect.Mouche, "Puzzle_MoucheBleue", new Vector3(-0.3f, 3.8f, 0f), Cameleon_Color.CameleonColors.Bleu),
			},
			colors = new List<Cameleon_Color.CameleonColors> { Cameleon_Color.CameleonColors.Vert, Cameleon_Color.CameleonColors.Bleu },
		};
		foreach (Insecte_Base insect in group.insects)
			LevelPrefabs.Set(insect, "scoreValue", 50);
		puzzle.groups = new List<Puzzle.InsectGroupColor> { group };
		return puzzle;
	}

	// ---------------------------------------------------------------- UI

	static GameObject Label(string name, GameObject parent, string textId)
	{
		return Build.Trad(name, parent, textId).gameObject;
	}

	/// <summary>A labelled button whose OnClick calls method on target (also reached by `press` on the target's object).</summary>
	static GameObject Button(string name, GameObject parent, string textId, Component target, string method)
	{
		GameObject go = Popups.Button(name, parent, textId);
		Popups.OnClick(go, target, method);
		return go;
	}

	/// <summary>A panel whose entry clip calls EndHide when it has played (UI_EventEndHide).</summary>
	static UI_EventEndHide EndHidePanel(string name, GameObject parent, float length)
	{
		GameObject go = Build.Hidden(name, parent);
		UI_EventEndHide panel = go.AddComponent<UI_EventEndHide>();
		LevelPrefabs.EntryClip(go, "Show", length, "EndHide");
		return panel;
	}

	static void Ingame()
	{
		GameObject go = Build.Obj("UI_Ingame");
		UI_Ingame ui = go.AddComponent<UI_Ingame>();
		GameObject back = Build.Obj("CanvasBackward", go);
		ui.backwardCanvas = back.AddComponent<Canvas>();
		GameObject front = Build.Obj("CanvasForward", go);
		ui.forwardCanvas = front.AddComponent<Canvas>();

		// Top bar: time, score bar with its stars and the score to reach, combo, counters.
		ui.timeParent = Build.Hidden("TimeParent", back);
		Label("TitreTemps", ui.timeParent, "ingame_temps");
		ui.txtTime = Build.Text("TxtTime", ui.timeParent);
		Button("BtnPause", back, "ingame_pause", ui, "Pause");

		GameObject scoreBarGo = Build.Obj("ScoreBar", back);
		UI_ScoreBar scoreBar = scoreBarGo.AddComponent<UI_ScoreBar>();
		scoreBar.fond = Build.Image("Fond", scoreBarGo);
		scoreBar.fond.rectTransform.sizeDelta = new Vector2(400f, 40f);
		scoreBar.fill = Build.Image("Remplissage", scoreBarGo);
		scoreBar.fill.sprite = Resources.Load<Sprite>("UI_Ingame_Barre");
		scoreBar.star1 = Build.Image("Etoile1", scoreBarGo);
		scoreBar.star2 = Build.Image("Etoile2", scoreBarGo);
		scoreBar.star3 = Build.Image("Etoile3", scoreBarGo);
		scoreBar.portrait = Build.Image("Portrait", scoreBarGo);
		foreach (Image marker in new[] { scoreBar.star1, scoreBar.star2, scoreBar.star3, scoreBar.portrait })
			marker.gameObject.AddComponent<Animator>();
		scoreBar.etoile_on = Resources.Load<Sprite>("UI_Ingame_Etoile_On");
		scoreBar.etoile_off = Resources.Load<Sprite>("UI_Ingame_Etoile_Off");
		Label("TitreObjectifScore", scoreBarGo, "ingame_objectifScore");
		ui.txtScoreObjective = Build.Text("TxtScoreObjective", scoreBarGo);

		GameObject multiplicateurGo = Build.Obj("Multiplicateur", front);
		multiplicateurGo.AddComponent<Animator>();
		Text multiplicateurText = Build.Text("TxtMultiplicateur", multiplicateurGo);
		multiplicateurGo.AddComponent<UI_Multiplicateur>().multiplicateur = multiplicateurText;

		UI_NumberElement number = Build.Hidden("NumberElement", back).AddComponent<UI_NumberElement>();
		number.iconLifes = Label("IconVies", number.gameObject, "ingame_vies");
		number.iconActions = Label("IconTirs", number.gameObject, "ingame_tirs");
		number.txtNbr = Build.Text("TxtNombre", number.gameObject);
		ui.numberElement = number;

		ui.gridInsectesObjective = Build.Hidden("GridInsects", back).AddComponent<UI_GridInsects>();
		ui.gridInsectesObjective.gridElementPrefab = LevelPrefabs.GridInsectElement();

		// Bonuses: the banner of a bonus taken, the bars of the bonuses running, the extra time flying to the clock.
		ui.middleTextParent = EndHidePanel("BonusCentre", front, 2f);
		ui.imgMiddleBonus = Build.Image("ImgBonus", ui.middleTextParent.gameObject);
		ui.txtMiddleBonus = Build.Text("TxtBonus", ui.middleTextParent.gameObject);
		ui.bonusParent = Build.Obj("Bonus", back);
		ui.prefabBonus = LevelPrefabs.Bonus();
		ui.timeBonusPrefab = LevelPrefabs.TimeBonus();

		// Objectives banner: its clip's EndHide starts the clock.
		ui.objectifs = EndHidePanel("Objectifs", front, 3f);
		Label("TitreObjectifs", ui.objectifs.gameObject, "ingame_objectifs");
		ui.objectifsLogo = Build.Image("ImgMode", ui.objectifs.gameObject);
		ui.objectifsText = Build.Text("TxtObjectifs", ui.objectifs.gameObject);

		// End of level: the banner, then the bonus counted into the score, then the victory panel; or the defeat.
		ui.niveauTermine = EndHidePanel("NiveauTermine", front, 2f);
		Label("TxtNiveauTermine", ui.niveauTermine.gameObject, "ingame_niveauTermine");

		UI_EndGameBonusToScore bonusToScore = Build.Hidden("EndGameBonus", front).AddComponent<UI_EndGameBonusToScore>();
		bonusToScore.txtTitle = Build.Text("TxtTitre", bonusToScore.gameObject);
		bonusToScore.txtValue = Build.Text("TxtValeur", bonusToScore.gameObject);
		bonusToScore.txtScore = Build.Text("TxtScore", bonusToScore.gameObject);
		ui.endGameBonusToScore = bonusToScore;

		UI_Victory victory = Build.Hidden("Victory", front).AddComponent<UI_Victory>();
		GameObject v = victory.gameObject;
		victory.txtTitle = Build.Text("TxtTitre", v);
		Label("TitreScore", v, "victoire_score");
		victory.currentScore = Build.Text("TxtScore", v);
		Label("TitreMeilleurScore", v, "victoire_meilleurScore");
		victory.bestScore = Build.Text("TxtMeilleurScore", v);
		victory.stars = new[] { Build.Image("Etoile1", v), Build.Image("Etoile2", v), Build.Image("Etoile3", v) };
		foreach (Image star in victory.stars)
			star.sprite = Resources.Load<Sprite>("UI_Victoire_Etoile");
		victory.objectives = new[] { Build.Text("TxtObjectif1", v), Build.Text("TxtObjectif2", v), Build.Text("TxtObjectif3", v) };
		victory.btnFBShare = Button("BtnShare", v, "victoire_partager", victory, "PressShare").GetComponent<Button>();
		Button("BtnNext", v, "victoire_suivant", victory, "PressNext");
		ui.victory = victory;

		UI_Defeat defeat = Build.Hidden("Defeat", front).AddComponent<UI_Defeat>();
		GameObject d = defeat.gameObject;
		Label("TitreDefaite", d, "defaite_titre");
		defeat.prefabObjectives = LevelPrefabs.DefeatObjectif();
		defeat.parentObjectives = Build.Add<GridLayoutGroup>("Objectifs", d);
		defeat.btnContinue = Button("BtnContinue", d, "defaite_continuer", defeat, "PressContinue");
		defeat.txtContinuePrice = Build.Text("TxtPrix", defeat.btnContinue);
		Button("BtnLeave", d, "defaite_quitter", defeat, "PressLeave");
		ui.defeat = defeat;

		ui.bloque = EndHidePanel("Bloque", front, 2f);
		Label("TxtBloque", ui.bloque.gameObject, "ingame_bloque");

		UI_Pause pause = Build.Hidden("Pause", front).AddComponent<UI_Pause>();
		Label("TitrePause", pause.gameObject, "pause_titre");
		pause.txtTitle = Build.Text("TxtTitre", pause.gameObject);
		pause.txtRules = Build.Text("TxtRegles", pause.gameObject);
		Button("BtnResume", pause.gameObject, "pause_reprendre", pause, "PressResume");
		Button("BtnQuit", pause.gameObject, "pause_quitter", pause, "PressQuit");
		ui.uiPause = pause;

		// Tutorial: the message box (Show/Hide clips, Hide ends with EndHide) with its skip button, and the tap hint.
		GameObject tutoGo = Build.Hidden("Tuto", front);
		UI_Tuto tuto = tutoGo.AddComponent<UI_Tuto>();
		tuto.animator = tutoGo.AddComponent<Animator>();
		tuto.animator.AddClip("Show", 0.5f);
		tuto.animator.AddClip("Hide", 0.5f, "EndHide");
		tuto.tutoText = Build.Text("TxtTuto", tutoGo);
		Button("BtnSkip", tutoGo, "ingame_passerTuto", ui, "SkipTuto");
		LevelPrefabs.Set(ui, "tuto", tuto);
		Build.Trad("TapHere", front, "ingame_tapHere").gameObject.AddComponent<UI_TapHere>();
	}

	// ---------------------------------------------------------------- hazards, helpers, tutorials

	/// <summary>A spot that keeps one flower growing (colour flower, ice flower, or either at random).</summary>
	static GameObject FleurSpot(string name, Vector3 position, bool[] glace, float duree)
	{
		FleurSpot spot = Build.Add<FleurSpot>(name);
		spot.transform.position = position;
		spot.ballons = glace.Select(g => LevelPrefabs.Fleur(g)).ToArray();
		spot.dureeApparition = duree;
		spot.spriteEditorBallon = LevelPrefabs.Renderer("EditorBallon", spot.gameObject, 120, 160);
		return spot.gameObject;
	}

	/// <summary>The spider hanging from the top: its trigger takes the tongue, its mouth's trigger eats the insects.</summary>
	static Araignee Spider(Vector3 position)
	{
		GameObject go = Build.Obj("Araignee");
		go.transform.position = position;
		Araignee araignee = go.AddComponent<Araignee>();
		CircleCollider2D body = go.AddComponent<CircleCollider2D>();
		body.radius = 0.45f;
		body.isTrigger = true;
		GameObject visuel = Build.Obj("Visuel", go);
		visuel.transform.localPosition = Vector3.zero;
		visuel.AddComponent<SpriteRenderer>().sprite = LevelPrefabs.Sprite("araignee", 100, 100);
		araignee.visualAnimators = new[] { visuel.AddComponent<Animator>() };
		LevelPrefabs.Renderer("Fil", go, 4, 600);

		GameObject bouche = Build.Obj("Bouche", go);
		bouche.transform.localPosition = new Vector3(0f, -0.3f, 0f);
		Araignee_InsectesDestruction destruction = bouche.AddComponent<Araignee_InsectesDestruction>();
		destruction._araignee = araignee;
		destruction.fxDisparitionInsecte = LevelPrefabs.ToileExplosion();
		CircleCollider2D mouth = bouche.AddComponent<CircleCollider2D>();
		mouth.radius = 0.35f;
		mouth.isTrigger = true;
		return araignee;
	}

	/// <summary>
	/// Stones in the sky that stop the tongue: two that move on each hit (MovePierre), a rock that moves the
	/// group (MoveGroupOfPierre), and a leaf pushed by the tongue (ImpulseBloquer).
	/// </summary>
	static void Stones()
	{
		MovePierre[] pierres = new MovePierre[2];
		for (int i = 0; i < pierres.Length; i++)
		{
			GameObject go = Blocker("Pierre_0" + (i + 1), new Vector3(i == 0 ? -1.6f : 1.2f, 0.4f, 0f));
			Animator anim = go.AddComponent<Animator>();
			for (int k = 0; k <= 2; k++)
				anim.AddClip(k.ToString(), 1f, "EndAnimation");
			MovePierre pierre = go.AddComponent<MovePierre>();
			pierre.animator = anim;
			pierre.maxIndex = 2;
			pierres[i] = pierre;
		}
		Blocker("Rocher", new Vector3(-0.2f, 3.2f, 0f)).AddComponent<MoveGroupOfPierre>().pierreGroup = pierres;
		GameObject feuille = Blocker("Feuille", new Vector3(2.6f, 2.4f, 0f));
		Rigidbody2D body = feuille.AddComponent<Rigidbody2D>();
		body.gravityScale = 0f;
		body.drag = 10f;
		feuille.AddComponent<ImpulseBloquer>();
	}

	static GameObject Blocker(string name, Vector3 position)
	{
		GameObject go = Build.Obj(name);
		go.transform.position = position;
		go.AddComponent<SpriteRenderer>().sprite = LevelPrefabs.Sprite(name, 80, 50);
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(0.8f, 0.5f);
		box.isTrigger = true;
		go.AddComponent<Bloqueur>();
		return go;
	}

	/// <summary>The level's tutorial (Tuto_*), which holds back its mode, with the generator of its insects.</summary>
	static void Tutorial(Type type, BaseMode mode, Araignee araignee, GameObject[] tutoObjects, GameObject[] levelObjects)
	{
		Generator_Tuto generator = Build.Add<Generator_Tuto>("Generator_Tuto");
		generator.minInterval = 1f;
		generator.maxInterval = 2f;
		generator.insectesList = Rules(Insecte_Base.TypeInsect.Mouche, 100);

		GameObject go = Build.Obj(type.Name);
		Component tuto = go.AddComponent(type);
		if (type == typeof(Tuto_Langue)) ((Tuto_Langue)tuto).timeAttack = (TimeAttack)mode;
		else if (type == typeof(Tuto_Deplacement))
		{
			((Tuto_Deplacement)tuto).modeJeu = mode;
			generator.insectesList = Rules(Insecte_Base.TypeInsect.Mouche, 50, Insecte_Base.TypeInsect.Abeille, 50);
		}
		else if (type == typeof(Tuto_SecondeCouleur))
		{
			((Tuto_SecondeCouleur)tuto).mode = mode;
			generator.insectesList = Rules(Insecte_Base.TypeInsect.Mouche, 40, Insecte_Base.TypeInsect.Coccinelle, 60);
		}
		else if (type == typeof(Tuto_Multiplicateur))
		{
			((Tuto_Multiplicateur)tuto).timeAttack = (TimeAttack)mode;
			generator.minInterval = 0.4f;
			generator.maxInterval = 0.8f;
		}
		else if (type == typeof(Tuto_KO))
		{
			((Tuto_KO)tuto).regime = (Regime)mode;
			generator.insectesList = Rules(Insecte_Base.TypeInsect.Fourmi, 100);
		}
		else if (type == typeof(Tuto_FleurCouleur))
		{
			Tuto_FleurCouleur fleur = (Tuto_FleurCouleur)tuto;
			fleur.mode = mode;
			fleur.tutoObjects = tutoObjects;
			fleur.levelObjects = levelObjects;
		}
		else if (type == typeof(Tuto_FleurGel)) ((Tuto_FleurGel)tuto).mode = mode;
		else if (type == typeof(Tuto_Araignee))
		{
			((Tuto_Araignee)tuto).modeJeu = mode;
			((Tuto_Araignee)tuto).araignee = araignee;
		}
		else if (type == typeof(Tuto_Bouclier))
		{
			((Tuto_Bouclier)tuto).timeAttack = (TimeAttack)mode;
			generator.insectesList = Rules(Insecte_Base.TypeInsect.Bourdon, 100);
		}
	}
}
