using UnityEngine;

/// <summary>
/// Drives the first-play tutorial for this level and hands over to modeJeu when it ends or is
/// skipped; each step waits for a player action or a timer before the next.
/// </summary>
public class Tuto_Deplacement : MonoBehaviour {

	#region Attributs
		#region Privés
			private UI_Ingame _ui;
			private Generator_Tuto _generatorTuto;
			private Cameleon_Manager _cameleon;
			private LevelData currentLevel;
		#endregion
		#region Public
			public BaseMode modeJeu;
		#endregion
	#endregion

	private bool skipTuto = false;

	void Awake()
	{
		// Turned off in Awake so the mode does not start by itself before this script decides
		// between tutorial and game.
		modeJeu.autoInit = false;

		currentLevel = DataManager.GetInstance().GetLevelBySceneName(Application.loadedLevelName);
	}

	void Start()
	{
		_ui = UI_Ingame.Instance;
		_cameleon = Cameleon_Manager.Instance;
		_generatorTuto = Generator_Tuto.Instance;

		// A personal score of zero is taken as a first play, so only then is the tutorial shown;
		// otherwise the game mode starts at once.
		if (currentLevel.PersonnalScore == 0) {
			// 1. On initialise le timer a 0
			_ui.SetTime (0f);

			// 2. On initialise le compteur de score personel a 0
			_ui.SetScoreObjective (0);
			ScoreManager.ResetScore ();
			UI_ScoreBar.instance.Init (currentLevel);

			// DEBUT DU TUTO
			GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":Start");

			// 3. On demarre l'intro, et a la fois le generateur de bestiole
			Invoke ("ShowStartMessage", 1f);

			// The skip handler is only subscribed when the tutorial actually runs.
			_ui.OnSkipTuto += SkipTuto;
		}
		else {
			StartTimeAttack ();
		}
	}

	public void ShowStartMessage()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowStartMessage");

		// On debloque le perso
		_cameleon.Unlock ();

		// On démarre la génération
		_generatorTuto.StartGenerate ();

		UI_TapHere.instance.Show ();

		// 1. On affiche un blabla
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoDeplacement_ShowStartMessage"));

		// 2. On enregistre un délégué en cas de tire langue
		_cameleon.Langue.OnTireLangue += OnCameleonTireLangue;
	}

	void OnCameleonTireLangue()
	{
		UI_TapHere.instance.Hide ();

		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":OnCameleonTireLangue");

		// 1. On désinscrit le délégué
		_cameleon.Langue.OnTireLangue -= OnCameleonTireLangue;

		// 2. On efface le message
		_ui.HideTuto ();

		// 3. Lancer le second message d'instruction
		Invoke ("ShowMouvementMessage", 2f);
	}

	public void ShowMouvementMessage()
	{
		// Moves the tap hint from the spot used for the first message to the one for the movement
		// step.
		UI_TapHere.instance.SetPosition (142f, -374f);
		UI_TapHere.instance.Show ();

		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowMouvementMessage");

		// 1. On affiche un blabla
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoDeplacement_ShowMouvementMessage"));

		// 2. On enregistre un délégué en cas de movement
		_cameleon.Move.OnMove += OnCameleonMouvement;

	}

	/// <summary>
	/// The destination is ignored; any move completes this step.
	/// </summary>
	void OnCameleonMouvement(float _destX)
	{
		UI_TapHere.instance.Hide ();

		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":OnCameleonMouvement");

		// 1. On désinscrit le délégué
		_cameleon.Move.OnMove -= OnCameleonMouvement;

		// 2. On efface le message
		_ui.HideTuto ();

		// 3. Lancer le troisieme message d'instruction
		Invoke ("ShowEatAbeille", 2f);
	}

	void ShowEatAbeille()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowEatAbeille");

		// 1. On affiche un blabla
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoDeplacement_ShowColorMessage"));

		// 2. On enregistre un délégué en cas d'eating insecte
		_cameleon.Langue.OnEatInsecte+= OnHitInsecte;

	}

	void OnHitInsecte(Insecte_Base _insecte)
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":OnHitInsecte");

		// 2. On désinscrit le délégué
		_cameleon.Langue.OnEatInsecte -= OnHitInsecte;

		// 3. On efface le message
		_ui.HideTuto ();


		// 4. On arrete la generation
		_generatorTuto.StopGenerate ();

		// Insect generation is stopped here, so the next steps run with no new insects spawning.
		Invoke ("ShowFinalMessage", 2f);
	}

	void ShowFinalMessage()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowFinalMessage");

		// 1. On affiche un blabla
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoDeplacement_ShowFinalMessage"));

		// 2. On attend certains temps avant de passer a la suite
		Invoke ("EndTuto", 2f);
	}

	void EndTuto()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":EndTuto");

		// 1. On efface le message
		_ui.HideTuto ();

		// 2. On commence le mode de base
		Invoke("StartTimeAttack", 1f);
	}

	#region SkipTuto

	void SkipTuto()
	{
		// Guards against a second skip press scheduling StartTimeAttack twice.
		if (!skipTuto) {
			UI_TapHere.instance.Hide ();

			GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":SkipTuto");

			skipTuto = true;

			// on se desincrit de tout
			_cameleon.Move.OnMove -= OnCameleonMouvement;
			// Removing a handler that was never added is harmless, so every step's handler is
			// removed whatever step was reached.
			_cameleon.Langue.OnTireLangue -= OnCameleonTireLangue;
			_cameleon.Langue.OnEatInsecte -= OnHitInsecte;

			// arreter generation
			_generatorTuto.StopGenerate ();
			Generator_Insectes.Instance.DestroyAllInsects ();

			// on efface le message
			_ui.HideTuto ();

			// on annule les invocations
			CancelInvoke ("ShowStartMessage");
			CancelInvoke ("ShowMouvementMessage");
			CancelInvoke ("ShowColorMessage");
			CancelInvoke ("ShowEatAbeille");
			CancelInvoke ("ShowFinalMessage");
			CancelInvoke ("EndTuto");
			// A StartTimeAttack already queued by EndTuto is cancelled so the mode is initialised
			// only once, by the Invoke below.
			CancelInvoke ("StartTimeAttack");

			// Skipping still waits one second before the game mode starts, as the normal end does.
			Invoke ("StartTimeAttack", 1f);
		}
	}

	#endregion





	/// <summary>
	/// Appellé à la fin du tuto
	/// </summary>
	void StartTimeAttack()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":End");

		modeJeu.Init ();
	}
}
