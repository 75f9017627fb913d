using UnityEngine;

/// <summary>
/// Two-step colour tutorial: eat any insect, then eat a ladybird, then the mode starts.
/// </summary>
public class Tuto_SecondeCouleur : MonoBehaviour {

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

		// Tutorial only when the personal score is zero; otherwise the mode starts at once.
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
			Invoke ("ShowSecondeCouleurMessage", 1f);

			_ui.OnSkipTuto += SkipTuto;
		}
		else {
			StartTimeAttack ();
		}
	}

	public void ShowSecondeCouleurMessage()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowSecondeCouleurMessage");

		// On debloque le perso
		_cameleon.Unlock ();

		// 1. On affiche un blabla
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoSecondeCouleur_ShowSecondeCouleurMessage"));

		// On démarre la génération
		_generatorTuto.StartGenerate ();

		// 2. On enregistre un délégué en cas coccinelle mangé
		_cameleon.Langue.OnEatInsecte += FinShowSecondeCouleurMessage;
	}

	/// <summary>
	/// Any eaten insect completes this first step; the type is not checked.
	/// </summary>
	void FinShowSecondeCouleurMessage(Insecte_Base _insecte)
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":FinShowSecondeCouleurMessage");

		// 1. On efface le message
		_ui.HideTuto ();

		// 2. On désinscrit le délégué
		_cameleon.Langue.OnEatInsecte -= FinShowSecondeCouleurMessage;

		// Generation keeps running into the next step so ladybirds can still appear.
		Invoke ("ShowDoubleCouleur", 2f);
	}

	void ShowDoubleCouleur()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowDoubleCouleur");

		// 1. On affiche un blabla
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoSecondeCouleur_ShowDoubleCouleur"));

		// 2. On enregistre un délégué en cas coccinelle mangé
		_cameleon.Langue.OnEatInsecte += OnHitCoccinelle;

	}

	void OnHitCoccinelle(Insecte_Base _insecte)
	{
		// Other insects are ignored and the handler stays subscribed until a ladybird is eaten.
		if (_insecte.type == Insecte_Base.TypeInsect.Coccinelle) {
			GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":OnHitCoccinelle");

			// 1. On désinscrit le délégué
			_cameleon.Langue.OnEatInsecte -= OnHitCoccinelle;

			// 2. On efface le message
			_ui.HideTuto ();

			// 3. On arrete la generation
			_generatorTuto.StopGenerate ();

			Invoke ("ShowFinalMessage", 2f);
		}
	}

	void ShowFinalMessage()
	{
		GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":ShowFinalMessage");

		// 1. On affiche un blabla
		_ui.ShowTuto (TraductionManager.GetTrad ("tutoSecondeCouleur_ShowFinalMessage"));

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
		if (!skipTuto) {
			GameAnalyticsManager.NewEvent ("Tuto:" + currentLevel.LevelId + ":SkipTuto");

			skipTuto = true;

			// arreter generation
			_generatorTuto.StopGenerate ();
			Generator_Insectes.Instance.DestroyAllInsects ();

			// on se desincrit de tout
			_cameleon.Langue.OnEatInsecte -= FinShowSecondeCouleurMessage;
			_cameleon.Langue.OnEatInsecte -= OnHitCoccinelle;

			// on efface le message
			_ui.HideTuto ();

			// on annule les invocations
			CancelInvoke ("ShowSecondeCouleurMessage");
			CancelInvoke ("ShowDoubleCouleur");
			CancelInvoke ("ShowFinalMessage");
			CancelInvoke ("EndTuto");
			// Cancels a StartTimeAttack queued by EndTuto so the mode starts once.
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

		mode.Init ();
	}
}
