using UnityEngine;

/// <summary>
/// Timed tutorial with no required player action: ants spawn for a fixed time, then the Regime mode
/// starts.
/// </summary>
public class Tuto_KO : MonoBehaviour {

	#region Attributs
		#region Privés
			private UI_Ingame _ui;
			private Generator_Tuto _generatorTuto;
			private Cameleon_Manager _cameleon;
			private LevelData currentLevel;
		#endregion
		#region Public
			public Regime regime;
		#endregion
	#endregion

	private bool skipTuto = false;

	void Awake()
	{
		// Keeps Regime from starting by itself while the tutorial may run.
		regime.autoInit = false;

		currentLevel = DataManager.GetInstance().GetLevelBySceneName(Application.loadedLevelName);
	}

	void Start()
	{
		_ui = UI_Ingame.Instance;
		_cameleon = Cameleon_Manager.Instance;
		_generatorTuto = Generator_Tuto.Instance;

		if (currentLevel.PersonnalScore == 0) {
			// 1. On initialise le timer a 0
			_ui.SetTime (0f);

			// 2. On initialise le compteur de score personel a 0
			_ui.SetScoreObjective (0);
			ScoreManager.ResetScore ();
			UI_ScoreBar.instance.Init (currentLevel);

			GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":Start");

			// 3. On demarre l'intro
			Invoke ("ShowFourmis", 1f);

			_ui.OnSkipTuto += SkipTuto;
		}
		else {
			StartRegime ();
		}
	}

	public void ShowFourmis()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowFourmis");

		// On debloque le perso
		_cameleon.Unlock ();

		// 1. On affiche un blabla
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoKO_ShowFourmis"));

		// 2. Invoquer prime time
		Invoke("StartFourmiGenerator", 5f);
	}

	void StartFourmiGenerator()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":StartFourmiGenerator");

		// On démarre la génération
		_generatorTuto.StartGenerate ();

		// 3. On attend certains temps avant de passer a la suite
		Invoke ("FinShowFourmis", 10f);
	}

	void FinShowFourmis()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":FinShowFourmis");

		// 1. On efface le message
		_ui.HideTuto ();

		// 2. On arrete la generation
		_generatorTuto.StopGenerate ();

		Invoke ("ShowFinalMessage", 2f);
	}

	void ShowFinalMessage()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowFinalMessage");

		// 1. On affiche un blabla
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoKO_ShowFinalMessage"));

		// 2. On attend certains temps avant de passer a la suite
		Invoke ("EndTuto", 5f);
	}

	void EndTuto()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":EndTuto");

		// 1. On efface le message
		_ui.HideTuto ();

		// 2. On commence le regime
		Invoke("StartRegime", 1f);
	}

	#region SkipTuto

	void SkipTuto()
	{
		if (!skipTuto) {
			GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":SkipTuto");

			// Set first so repeated skip events are ignored.
			skipTuto = true;

			// arreter generation
			_generatorTuto.StopGenerate ();

			Generator_Insectes.Instance.DestroyAllInsects ();

			// on efface le message
			_ui.HideTuto ();

			// on annule les invocations
			CancelInvoke ("ShowFourmis");
			CancelInvoke ("StartFourmiGenerator");
			CancelInvoke ("FinShowFourmis");
			CancelInvoke ("ShowFinalMessage");
			CancelInvoke ("EndTuto");
			// Cancels a StartRegime already queued by EndTuto so Init is not called twice.
			CancelInvoke ("StartRegime");

			Invoke ("StartRegime", 1f);
		}
	}

	#endregion





	/// <summary>
	/// Appellé à la fin du tuto
	/// </summary>
	void StartRegime()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":End");

		regime.Init ();
	}
}
