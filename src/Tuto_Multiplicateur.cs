using UnityEngine;

/// <summary>
/// Time-only multiplier tutorial: no player action is awaited and the character is never unlocked
/// here.
/// </summary>
public class Tuto_Multiplicateur : MonoBehaviour {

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
			Invoke ("ShowMultiplicateurMessage", 1f);

			_ui.OnSkipTuto += SkipTuto;
		}
		else {
			StartTimeAttack ();
		}
	}

	void ShowMultiplicateurMessage()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowMultiplicateurMessage");

		// 1. On affiche un blabla
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoMultiplicateur_ShowMultiplicateurMessage"));

		// 3. On lance la génération de bestioles
		_generatorTuto.StartGenerate ();

		// 4. on affiche un nouveau message dans 6s
		Invoke ("EndMultiplicateurMessage", 6f);
	}

	void EndMultiplicateurMessage()
	{
		// 5. On efface le message
		_ui.HideTuto ();

		Invoke("ShowFinalMessage", 1f);

	}

	void ShowFinalMessage()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowFinalMessage");

		// 1. On affiche un blabla
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoMultiplicateur_ShowFinalMessage"));

		// 2. on laisse trainer le message
		Invoke ("EndTuto", 6f);
	}

	void EndTuto()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":EndTuto");

		// 1. On efface le message
		_ui.HideTuto ();

		// 2. on arrete la génération
		_generatorTuto.StopGenerate ();

		// 3. on détruit toutes les insectes
		Generator_Insectes.Instance.DestroyAllInsects ();

		// 4. On commence le mode de base
		Invoke("StartTimeAttack", 1f);
	}

	#region SkipTuto

	void SkipTuto()
	{
		if (!skipTuto) {
			GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":SkipTuto");

			// Guards against scheduling StartTimeAttack twice.
			skipTuto = true;

			// arreter generation
			_generatorTuto.StopGenerate ();
			Generator_Insectes.Instance.DestroyAllInsects ();

			// on efface le message
			_ui.HideTuto ();

			// on annule les invocations
			CancelInvoke ("ShowMultiplicateurMessage");
			CancelInvoke ("EndMultiplicateurMessage");
			CancelInvoke ("ShowFinalMessage");
			CancelInvoke ("EndTuto");
			// Removes a StartTimeAttack already queued by EndTuto before scheduling the single one
			// below.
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
