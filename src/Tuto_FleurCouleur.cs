using UnityEngine;

/// <summary>
/// Same flow as the movement tutorial, but the scene swaps tutoObjects in and levelObjects out
/// while it runs.
/// </summary>
public class Tuto_FleurCouleur : MonoBehaviour {

	#region Attributs
			private UI_Ingame _ui;
			private Generator_Tuto _generatorTuto;
			private Cameleon_Manager _cameleon;
			private LevelData currentLevel;
		#region Public
		public BaseMode mode;
		public GameObject[] tutoObjects;
		public GameObject[] levelObjects;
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

		// On a replay this block is skipped, so the arrays keep their scene state until
		// StartTimeAttack sets them.
		if (currentLevel.PersonnalScore == 0) {
			for(var i=0; i<levelObjects.Length; i++)
				levelObjects [i].SetActive (false);
			for(var j=0; j<tutoObjects.Length; j++)
				tutoObjects [j].SetActive (true);

			// 1. On initialise le timer a 0
			_ui.SetTime (0f);

			// 2. On initialise le compteur de score personel a 0
			_ui.SetScoreObjective (0);
			ScoreManager.ResetScore ();
			UI_ScoreBar.instance.Init (currentLevel);

			// DEBUT DU TUTO
			GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":Start");

			// 3. On demarre l'intro
			Invoke ("ShowFleurCouleurMessage", 1f);

			// Subscribed only on first play; replays never see the skip handler.
			_ui.OnSkipTuto += SkipTuto;
		}
		else {
			StartTimeAttack ();
		}
	}

	public void ShowFleurCouleurMessage()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowFleurCouleurMessage");

		// On debloque le perso
		_cameleon.Unlock ();

		// 1. On affiche un blabla
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoFleurCouleur_ShowFleurCouleurMessage"));

		// On démarre la génération
		_generatorTuto.StartGenerate ();

		// 2. On enregistre un délégué en cas de activation de la fleur
		FleurCouleur.OnColorFlowerExplosion += FinShowFleurCouleurMessage;
	}

	void FinShowFleurCouleurMessage()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":FinShowFleurCouleurMessage");

		// 1. On efface le message
		_ui.HideTuto ();

		// 2. On désinscrit le délégué
		FleurCouleur.OnColorFlowerExplosion -= FinShowFleurCouleurMessage;

		// 3. On arrete la generation
		_generatorTuto.StopGenerate ();

		Invoke ("ShowFinalMessage", 2f);
	}

	void ShowFinalMessage()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowFinalMessage");

		// Clears insects left over from the tutorial before the final message, since generation
		// was already stopped.
		Generator_Insectes.Instance.DestroyAllInsects ();

		// 1. On affiche un blabla
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoFleurCouleur_ShowFinalMessage"));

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

			// Set before cleanup so a repeated skip event does nothing.
			skipTuto = true;

			// on se desincrit de tout
			FleurCouleur.OnColorFlowerExplosion -= FinShowFleurCouleurMessage;

			// arreter generation
			_generatorTuto.StopGenerate ();
			Generator_Insectes.Instance.DestroyAllInsects ();

			// on efface le message
			_ui.HideTuto ();

			// on annule les invocations
			CancelInvoke ("ShowFleurCouleurMessage");
			CancelInvoke ("FinShowFleurCouleurMessage");
			CancelInvoke ("ShowFinalMessage");
			CancelInvoke ("EndTuto");
			CancelInvoke ("StartTimeAttack");

			Invoke ("StartTimeAttack", 1f);
		}
	}

	#endregion

	void OnDestroy()
	{
		// A level left before its flower explodes takes this tutorial off the static event.
		FleurCouleur.OnColorFlowerExplosion -= FinShowFleurCouleurMessage;
	}



	/// <summary>
	/// Appellé à la fin du tuto
	/// </summary>
	void StartTimeAttack()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":End");

		// Restores the level objects and hides the tutorial ones before the mode starts, on both
		// the replay and the tutorial path.
		for(var i=0; i<levelObjects.Length; i++)
			levelObjects [i].SetActive (true);
		for(var j=0; j<tutoObjects.Length; j++)
			tutoObjects [j].SetActive (false);

		mode.Init ();
	}
}
