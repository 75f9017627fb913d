using UnityEngine;

/// <summary>
/// Tongue tutorial: the player must eat one insect, then TimeAttack starts.
/// </summary>
public class Tuto_Langue : MonoBehaviour {

	#region Attributs
		#region Privés
			private UI_Ingame _ui;
			private Generator_Tuto _generatorTuto;
			private Cameleon_Manager _cameleon;
			private LevelData currentLevel;
		#endregion
		#region Public
			public TimeAttack timeAttack;
		#endregion
	#endregion

	private bool skipTuto = false;

	void Awake()
	{
		timeAttack.autoInit = false;

		currentLevel = DataManager.GetInstance().GetLevelBySceneName(Application.loadedLevelName);
	}

	void Start()
	{
		_ui = UI_Ingame.Instance;
		_generatorTuto = Generator_Tuto.Instance;
		_cameleon = Cameleon_Manager.Instance;

		if (currentLevel.PersonnalScore == 0) {
			// 1. On initialise le timer a 0
			_ui.SetTime (0f);

			// 2. On initialise le compteur de score personel a 0
			_ui.SetScoreObjective (0);
			ScoreManager.ResetScore ();
			UI_ScoreBar.instance.Init (currentLevel);

			// DEBUT DU TUTO
			GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":Start");

			// 3. On demarre l'intro
			Invoke ("ShowIntroMessage", 1f);

			_ui.OnSkipTuto += SkipTuto;
		}
		else {
			StartTimeAttack ();
		}
	}

	public void ShowIntroMessage()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowIntroMessage");

		// On debloque le perso
		_cameleon.Unlock ();

		// 1. On affiche un blabla
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoLangue_ShowIntroMessage"));

		// 2. On enregistre un délégué en cas de tire langue
		_cameleon.Langue.OnTireLangue += OnCameleonTireLangue;
	}

	void OnCameleonTireLangue()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":OnCameleonTireLangue");

		// 1. On désinscrit le délégué
		_cameleon.Langue.OnTireLangue -= OnCameleonTireLangue;

		// 2. On efface le message
		_ui.HideTuto ();

		// 3. Lancer le second message d'instruction
		Invoke ("ShowMangerMessage", 2f);
	}

	void ShowMangerMessage()
	{
		// Places the tap hint at (0, 0) for the eating step.
		UI_TapHere.instance.SetPosition (0f, 0f);
		UI_TapHere.instance.Show ();
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowMangerMessage");

		// 1. On affiche un blabla
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoLangue_ShowMangerMessage"));

		// 2. On lance la génération de bestioles
		_generatorTuto.StartGenerate ();

		// 3. On enregistre un délégué en cas de eating insecte
		_cameleon.Langue.OnEatInsecte += OnHitInsecte;
	}

	void OnHitInsecte(Insecte_Base _insecte)
	{
		UI_TapHere.instance.Hide ();

		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":OnHitInsecte");

		// 1. On désinscrit le délégué
		_cameleon.Langue.OnEatInsecte -= OnHitInsecte;

		// 2. On efface le message
		_ui.HideTuto ();

		Invoke ("ShowFinalMessage", 2f);
	}

	void ShowFinalMessage()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowFinalMessage");

		// 1. On affiche un blabla
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoLangue_ShowFinalMessage"));

		// 2. On passe a la suite
		_generatorTuto.StopGenerate ();

		// 3. On attend certains temps avant de passer a la suite
		Invoke ("EndTuto", 5f);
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
		if (!skipTuto) {
			UI_TapHere.instance.Hide ();
			GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":SkipTuto");

			// Set before cleanup so a second skip does nothing.
			skipTuto = true;

			// arreter generation
			_generatorTuto.StopGenerate ();
			Generator_Insectes.Instance.DestroyAllInsects ();

			// on se desincrit de tout
			_cameleon.Langue.OnTireLangue -= OnCameleonTireLangue;
			_cameleon.Langue.OnEatInsecte -= OnHitInsecte;

			// on efface le message
			_ui.HideTuto ();

			// on annule les invocations
			CancelInvoke ("ShowIntroMessage");
			CancelInvoke ("ShowMangerMessage");
			CancelInvoke ("ShowFinalMessage");
			CancelInvoke ("EndTuto");
			// Cancels a StartTimeAttack queued by EndTuto so the mode is initialised once.
			CancelInvoke ("StartTimeAttack");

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

		timeAttack.Init ();
	}
}
