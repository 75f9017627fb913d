/*
 * Runs one timed level. Awake stores the static instance and looks up the level data by the loaded
 * scene name. Start gathers the scene singletons and, if autoInit is set, calls Init. Init gives
 * the level's upgradable bonus rules to the generator and waits for the UI's objective-end event,
 * which calls StartGame. StartGame begins generation, unlocks the chameleon and starts the clock.
 * Update counts down and calls EndTime at zero, while Pause and Resume pass the paused duration to
 * the chameleon, generator and bombs so their timers can shift.
 */
using UnityEngine;

public class BaseMode : MonoBehaviour {
	
	private static BaseMode baseInstance;
	
	public static BaseMode BaseInstance { get { return baseInstance; } }

	protected LevelData currentLevel;
	public LevelData CurrentLevel { get { return currentLevel; } }

	protected Camera _cam;
	protected UI_Ingame _ui;
	protected Generator_Insectes _generator;
	protected Cameleon_Manager _cameleon;

	protected float startTime;
	public float totalTime = 60f; 
	/// <summary>
	/// Elapsed play time. Update advances it only while the game has started and is not paused,
	/// scaled by GlobalSpeed. The remaining time is totalTime minus this value.
	/// </summary>
	protected float realTime;

	protected bool gameStart;
	public bool GameStart { get { return gameStart; } }

	public bool autoInit = true;

	protected bool gamePaused; 
	public bool GamePaused { get { return gamePaused; } }
	protected float pauseStartTime;

	protected bool gameEnded;

	protected void Awake () 
	{
		baseInstance = this;

		currentLevel = DataManager.GetInstance().GetLevelBySceneName(Application.loadedLevelName);
		InitAwake();
	}

	protected virtual void InitAwake()
	{

	}

	void Start () 
	{
		_ui = UI_Ingame.Instance;
		_generator = Generator_Insectes.Instance;
		_cameleon = Cameleon_Manager.Instance;
		_cam = Camera.main;

		if (autoInit)
		{
			Init();
		}
	}

	public void Init()
	{
		// The level's bonus rules are copied into a new list before the generator receives them.
		System.Collections.Generic.List<BonusRules> rules = new System.Collections.Generic.List<BonusRules>(currentLevel.UpgradableBonus);
		_generator.SetUsedBonus(rules);

		// StartGame waits for the UI's OnObjectiveEnd. Calling Init twice would subscribe it
		// twice, so it would run twice.
		_ui.OnObjectiveEnd += StartGame;
		ScoreManager.ResetScore();

		InitUI();
	}

	protected virtual void InitUI()
	{
	}


	protected void StartGame()
	{
		gameStart = true;

		startTime = Time.time;

		_generator.StartGenerate();
		_cameleon.Unlock();

		InitStartGame();
	}

	protected virtual void InitStartGame()
	{

	}

	
	protected virtual void Update()
	{
		if (gameStart && !gamePaused)
		{
			realTime += Time.deltaTime*GlobalSpeedManager.GlobalSpeed;
			_ui.SetTime(totalTime-realTime);

			// EndTime is called on every unpaused frame while the remaining time is at or below
			// zero, unless a subclass pauses or stops the game.
			if (totalTime-realTime <=0f)
			{
				EndTime();
			}
		}
	}
	
	public float GetRemainingTime()
	{
		return totalTime - realTime;
	}
	
	protected virtual void EndTime()
	{
	}

	protected void EndGame()
	{
		Pause();
	}

	protected virtual void CheckVictory()
	{

	}
		
	public virtual void Pause()
	{
		gamePaused = true;
		pauseStartTime = Time.time;
		_cameleon.Pause();
		_generator.Pause();
		BombManager.Pause();
	}
	
	public virtual void Resume()
	{
		gamePaused = false;
		// Example: a pause at 30 s and a resume at 34 s gives 4 s. That is added to startTime and
		// passed on so the dependent timers skip the pause.
		float pauseDuration = Time.time - pauseStartTime;
		startTime += pauseDuration;
		_cameleon.Resume(pauseDuration);
		_generator.Resume(pauseDuration);
		BombManager.Resume(pauseDuration);
	}
	

	public void AddTime(float _duration)
	{
		// Raising totalTime extends the countdown directly, because the remaining time is
		// totalTime minus realTime.
		totalTime += _duration;
		_ui.AddBonusTime(_duration, _cameleon.transform.position);
	}

	public virtual void Victory()
	{

	}
	
	public virtual void Defeat()
	{
		
	}
	
	public virtual void ContinueAfterDefeat()
	{
		gameEnded = false;
		Resume();
	}

	public virtual bool CanQuitSafely()
	{
		if (realTime < 5f)
		{
			return true;
		}
		return false;
	}

}
