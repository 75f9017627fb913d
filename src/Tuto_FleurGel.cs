using UnityEngine;

/// <summary>
/// Freeze-flower tutorial: waits for the static freeze-flower explosion event, then ends and starts
/// mode.
/// </summary>
public class Tuto_FleurGel : MonoBehaviour {

	#region Attributs
		#region Privés
			private UI_Ingame _ui;
			private Generator_Tuto _generatorTuto;
			private Cameleon_Manager _cameleon;
			private LevelData currentLevel;
		#endregion
		#region Public
			public BaseMode mode;
		#endregion
	#endregion

	private bool skipTuto = false;

	void Awake()
	{
		mode.autoInit = false;

		currentLevel = DataManager.GetInstance().GetLevelBySceneName(Application.loadedLevelName);

	}

	void Start()
	{
		_ui = UI_Ingame.Instance;
		_cameleon = Cameleon_Manager.Instance;
		_generatorTuto = Generator_Tuto.Instance;

		// Zero personal score means a first play; otherwise the mode starts without any tutorial.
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
			Invoke ("ShowFleurGelMessage", 1f);

			_ui.OnSkipTuto += SkipTuto;
		}
		else {
			StartTimeAttack ();
		}
	}

	public void ShowFleurGelMessage()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowFleurGelMessage");

		// On debloque le perso
		_cameleon.Unlock ();

		// 1. On affiche un blabla
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoFleurGel_ShowFleurGelMessage"));

		// On démarre la génération
		_generatorTuto.StartGenerate ();

		// 2. On enregistre un délégué en cas d'explosion de la glace
		FleurGlace.OnFreezeFlowerExplosion += FinShowFleurGelMessage;
	}

	void FinShowFleurGelMessage()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":FinShowFleurGelMessage");

		// 1. On efface le message
		_ui.HideTuto ();

		// 2. On désinscrit le délégué
		FleurGlace.OnFreezeFlowerExplosion -= FinShowFleurGelMessage;

		// 3. On arrete la generation
		_generatorTuto.StopGenerate ();

		Invoke ("ShowFinalMessage", 2f);
	}

	void ShowFinalMessage()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowFinalMessage");

		// Removes remaining insects once generation is stopped, before the closing message.
		Generator_Insectes.Instance.DestroyAllInsects ();

		// 1. On affiche un blabla
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoFleurGel_ShowFinalMessage"));

		// 2. On attend certains temps avant de passer a la suite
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
			GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":SkipTuto");

			// Prevents a second skip from queuing another StartTimeAttack.
			skipTuto = true;

			// on se desincrit de tout
			FleurGlace.OnFreezeFlowerExplosion -= FinShowFleurGelMessage;

			// arreter generation
			_generatorTuto.StopGenerate ();
			Generator_Insectes.Instance.DestroyAllInsects ();

			// on efface le message
			_ui.HideTuto ();

			// on annule les invocations
			CancelInvoke ("ShowFleurGelMessage");
			CancelInvoke ("ShowFleurDegelMessage");
			CancelInvoke ("FinShowFleurDegelMessage");
			CancelInvoke ("ShowFinalMessage");
			CancelInvoke ("EndTuto");
			// Cancels a StartTimeAttack already queued by EndTuto so Init runs once.
			CancelInvoke ("StartTimeAttack");

			Invoke ("StartTimeAttack", 1f);
		}
	}

	#endregion

	void OnDestroy()
	{
		// A level left before its flower explodes takes this tutorial off the static event.
		FleurGlace.OnFreezeFlowerExplosion -= FinShowFleurGelMessage;
	}



	/// <summary>
	/// Appellé à la fin du tuto
	/// </summary>
	void StartTimeAttack()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":End");

		mode.Init ();
	}
}
