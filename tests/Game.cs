using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started as `dotnet run --project host` starts it, on a save folder of its own, driven with the
/// start's typed commands.
/// </summary>
public class Game
{
	public readonly string Folder;
	public readonly StringWriter Log = new StringWriter();

	/// <summary>prepare writes the save (PlayerPrefs) the program then finds, as an earlier run would have left it.</summary>
	public Game(Action prepare = null, string folder = null)
	{
		Folder = folder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Engine.SaveFolder = Folder;
		Engine.Output = Log;
		foreach (string key in new[] { "ShowLevelOnMap", "Victory" }.Concat(Enumerable.Range(0, 6).Select(i => "BonusActive_" + i)))
			SceneLoader.DeleteParameter(key);
		Engine.Reset();
		UnityEngine.Random.InitState(7);
		if (prepare != null)
		{
			prepare();
			PlayerPrefs.Save();
		}
		Host.Setup();
	}

	/// <summary>A save past the first run, the Google Play Games question answered.</summary>
	public static void Returning(params int[] scoredLevels)
	{
		PlayerPrefs.SetInt("Player_SaveId", 1);
		PlayerPrefs.SetString("AskForGameCenter", "true");
		foreach (int id in scoredLevels)
			PlayerPrefs.SetInt("Level_" + id.ToString("0000") + "_Score", 500);
	}

	/// <summary>Quits and starts the program again on the same save.</summary>
	public Game Restart(Action prepare = null)
	{
		Do("quit");
		PlayerPrefs.Save();
		return new Game(prepare, Folder);
	}

	/// <summary>Runs the commands, one a line, and returns what the last one printed.</summary>
	public string Do(params string[] commands)
	{
		string last = "";
		foreach (string c in commands)
		{
			last = Host.Command(c);
			Assert.DoesNotContain("error:", last);
			Assert.DoesNotContain(Engine.Errors, e => e.Contains("Exception:"));
		}
		return last;
	}

	public string Screen { get { return Host.Screen(); } }
	public DataManager Data { get { return DataManager.GetInstance(); } }
	public PlayerData Player { get { return Data.PlayerData; } }

	/// <summary>The level started from the map, every level before it won and the first bridge lifted.</summary>
	public static Game At(int level, Action prepare = null)
	{
		Game g = new Game(() =>
		{
			Returning(Enumerable.Range(1, level - 1).ToArray());
			PlayerPrefs.SetString("Level_0012_Unlocked", "True");
			if (prepare != null) prepare();
		});
		g.Play(level);
		return g;
	}

	/// <summary>The level's clock as it shows.</summary>
	public int Clock { get { return int.Parse(Shown("TxtTime")); } }

	/// <summary>The text the object of that name shows.</summary>
	public static string Shown(string name)
	{
		return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
	}

	/// <summary>From the home screen: the map, the level's panel, its Play (Play alone while level 1 has no score).</summary>
	public void Play(int level)
	{
		if (Data.GetLevelById(1).PersonnalScore == 0)
			Do("wait 0.2", "press BtnJouer Click", "wait 0.2");
		else
			Do("wait 0.2", "press BtnJouer Click", "wait 0.3", "press Level_" + level.ToString("0000") + " Click", "wait 0.2", "press BtnJouerNiveau Click", "wait 0.2");
		Assert.Equal("Level_" + level.ToString("0000"), Application.loadedLevelName);
	}

	public Insecte_Base[] Insects
	{
		get { return Engine.SceneObjects.Select(o => o.GetComponent<Insecte_Base>()).Where(i => i != null && i.gameObject.activeInHierarchy && i.enabled).ToArray(); }
	}

	/// <summary>A tap where the object shows on screen.</summary>
	public void Tap(GameObject target)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(target.transform.position);
		Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "tap {0:0} {1:0}", p.x, p.y));
	}

	/// <summary>Taps insects the chameleon can eat until the score reaches the target, the level ends or the time given runs out.</summary>
	public void EatUntil(int score, float seconds)
	{
		for (float t = 0f; t < seconds && ScoreManager.GetScore() < score && GameObject.Find("Victory") == null && GameObject.Find("Defeat") == null; t += 0.5f)
		{
			Insecte_Base prey = Insects.FirstOrDefault(i => Visible(i.gameObject) && Cameleon_Manager.Instance.Color.HaveGoodColors(i.Color.GetColors()));
			if (prey != null) Tap(prey.gameObject);
			Do("wait 0.5");
		}
	}

	/// <summary>Waits, half a second at a time, until the screen shows the text; false if it never does.</summary>
	public bool WaitFor(string text, float seconds)
	{
		for (float t = 0f; t < seconds; t += 0.5f)
		{
			if (Screen.Contains(text)) return true;
			Do("wait 0.5");
		}
		return Screen.Contains(text);
	}

	public static bool Visible(GameObject go)
	{
		Vector3 v = Camera.main.WorldToViewportPoint(go.transform.position);
		return v.x > 0.05f && v.x < 0.95f && v.y > 0.3f && v.y < 0.95f;
	}
}
