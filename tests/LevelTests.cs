/*
 * Plays level scenes through Game from a prepared save and checks each mode's rules: the clock,
 * moving and eating, time attack, best score and sharing on victory, continues for gold, pause and
 * quitting, and the evasion, invasion, diet, sniper and puzzle modes. Tests type taps, presses and
 * waits in game time and read results from the screen listing, named texts, PlayerPrefs and the
 * data manager. Number reads the mode's counter text, and EatenSaved sums the saved eaten counts
 * over every insect type.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level scenes, played from the start.</summary>
public class LevelTests
{
	[Fact]
	public void TheBannerEndsTheClockRunsATapMovesAndAnInsectOfTheColourIsEaten()
	{
		Game g = Game.At(1);
		// Skip plus 4 s clears the banner; the clock must then drop by exactly 2 in 2 s, and a tap
		// at 600 on row 180 must move the chameleon right of 1.5.
		g.Do("press UI_Ingame SkipTuto", "wait 4");
		int t = g.Clock;
		g.Do("wait 2");
		Assert.Equal(t - 2, g.Clock);

		g.Do("tap 600 180", "wait 1.5");
		Assert.True(Cameleon_Manager.Instance.transform.position.x > 1.5f);

		g.EatUntil(1, 10);
		Assert.True(ScoreManager.GetScore() > 0);
		Assert.True(Cameleon_Manager.Instance.Langue.GetComponentsInChildren<Cameleon_Langue>().Sum(l => l.NbrInsectesManges.Values.Sum()) > 0);
	}

	[Fact]
	public void AnInsectOfAnotherColourIsMissed()
	{
		Game h = Game.At(3);
		h.Do("press UI_Ingame SkipTuto", "wait 5");
		Insecte_Base other = null;
		for (int i = 0; i < 20 && other == null; i++)
		{
			// Looks every half second, up to 10 s, for a visible insect whose colours the
			// chameleon lacks; tapping it must leave it alive and the score at 0.
			other = h.Insects.FirstOrDefault(x => Game.Visible(x.gameObject) && !Cameleon_Manager.Instance.Color.HaveGoodColors(x.Color.GetColors()));
			if (other == null) h.Do("wait 0.5");
		}
		Assert.NotNull(other);
		h.Tap(other.gameObject);
		h.Do("wait 1");
		Assert.True(other != null);
		Assert.Equal(0, ScoreManager.GetScore());
	}

	[Fact]
	public void TimeAttackWinsAtTheFirstStarAndLosesBelowIt()
	{
		Game g = Game.At(2);
		// Level 2 left alone for 65 s is lost with its 60-point goal shown; level 1 fed to 60
		// points and run out is won.
		g.Do("press UI_Ingame SkipTuto", "wait 65");
		Assert.Contains("Reach 60 points", g.Screen);
		Assert.Contains("BtnLeave", g.Screen);

		g = Game.At(1);
		g.Do("press UI_Ingame SkipTuto", "wait 4");
		g.EatUntil(60, 40);
		g.Do("wait 60");
		Assert.Contains("BtnNext", g.Screen);
	}

	[Fact]
	public void VictorySavesTheBestScoreSharesAndNextGoesToTheMapOnTheNextLevel()
	{
		// A returning save with no score, so Play presses Play alone; Facebook is connected first
		// so Share can post to the feed.
		Game g = new Game(() => Game.Returning());
		g.Do("wait 0.2", "press BtnFacebookConnect Click", "wait 0.5");
		g.Play(1);
		g.Do("press UI_Ingame SkipTuto", "wait 4");
		g.EatUntil(60, 40);
		Assert.True(g.WaitFor("BtnShare", 60));
		Assert.Equal(Game.Shown("TxtScore"), Game.Shown("TxtMeilleurScore"));
		g.Do("press Victory PressShare", "wait 0.2");
		Assert.Contains("[Facebook] feed post", g.Log.ToString());
		g.Do("press Victory PressNext", "wait 0.5");
		Assert.Equal("01_MainMenu", Application.loadedLevelName);
		int score = g.Data.GetLevelById(1).PersonnalScore;
		Assert.True(score >= 60);
		Assert.Equal(score, PlayerPrefs.GetInt("Level_0001_Score"));
		// Winning clears the started marker and keeps all 5 lives, and the map lists Level_0002
		// with 2.
		Assert.False(PlayerPrefs.HasKey("LevelStarted"));
		Assert.Equal(5, g.Player.CurrentLifes);
		Assert.Contains("Level_0002: 2", g.Screen);

		// A lower score leaves the best as it was.
		g = Game.At(1, () => Game.Returning(1));
		g.Do("press UI_Ingame SkipTuto", "wait 4");
		g.EatUntil(60, 40);
		Assert.True(g.WaitFor("TxtMeilleurScore", 60));
		Assert.Contains("500", Game.Shown("TxtMeilleurScore"));
		Assert.DoesNotContain("500", Game.Shown("TxtScore"));
	}

	[Fact]
	public void ContinueForGoldResumesAndLeaveSpendsTheLife()
	{
		// With 20 gold the 60-second run is lost; continuing leaves 11 gold and the counter at 2,
		// and leaving after the next defeat takes lives from 5 to 4.
		Game g = Game.At(4, () => PlayerPrefs.SetInt("Player_Gold", 20));
		g.Do("wait 60");
		Assert.Contains("BtnContinue", g.Screen);
		g.Do("press Defeat PressContinue", "wait 0.5");
		Assert.Equal(11, g.Player.CurrentGold);
		Assert.DoesNotContain("BtnContinue", g.Screen);
		Assert.Equal("2", Number());
		g.Do("wait 60", "press Defeat PressLeave", "wait 0.5");
		Assert.Equal("01_MainMenu", Application.loadedLevelName);
		Assert.Equal(4, g.Player.CurrentLifes);
	}

	[Fact]
	public void InsectsEatenAreCountedOnceHoweverManyContinuesTheLevelTakes()
	{
		// The count eaten before the first defeat must equal the saved counts after each of two
		// continues and after a restart, so continues never add it again.
		Game g = Game.At(2, () => PlayerPrefs.SetInt("Player_Gold", 20));
		g.Do("press UI_Ingame SkipTuto", "wait 4");
		g.EatUntil(1, 20);
		int eaten = Cameleon_Manager.Instance.Langue.GetComponentsInChildren<Cameleon_Langue>().Sum(l => l.NbrInsectesManges.Values.Sum());
		for (int i = 0; i < 2; i++)
		{
			Assert.True(g.WaitFor("BtnContinue", 90));
			g.Do("press Defeat PressContinue", "wait 0.5");
			Assert.Equal(eaten, EatenSaved(g));
		}
		// The counts are kept across a restart.
		Assert.Equal(eaten, EatenSaved(g.Restart()));
	}

	/// <summary>
	/// Sums the saved count over every value of the insect type enum.
	/// </summary>
	static int EatenSaved(Game g) { return Enum.GetValues(typeof(Insecte_Base.TypeInsect)).Cast<Insecte_Base.TypeInsect>().Sum(t => g.Player.GetEatInsectNbr(t)); }

	[Fact]
	public void PauseStopsTheClockAndTheInsectsAndAnEarlyQuitIsFree()
	{
		Game g = Game.At(4);
		// Paused after 7 s, three more seconds move neither clock nor the first insect, and resume
		// lets the clock fall; quitting then costs a life, while a quit after 2 s keeps all 5.
		g.Do("wait 7", "press UI_Ingame Pause");
		int t = g.Clock;
		Insecte_Base insect = g.Insects.First();
		Vector3 p = insect.transform.position;
		g.Do("wait 3");
		Assert.Equal(t, g.Clock);
		Assert.Equal(p, insect.transform.position);
		Assert.Contains("BtnResume", g.Screen);
		g.Do("press Pause PressResume", "wait 2");
		Assert.True(g.Clock < t);
		g.Do("press UI_Ingame Pause", "press Pause PressQuit", "wait 0.5");
		Assert.Equal(4, g.Player.CurrentLifes);

		g = Game.At(4);
		g.Do("wait 2", "press UI_Ingame Pause", "press Pause PressQuit", "wait 0.5");
		Assert.Equal("01_MainMenu", Application.loadedLevelName);
		Assert.Equal(5, g.Player.CurrentLifes);
	}

	static string Number() { return Game.Shown("TxtNombre"); }

	[Fact]
	public void EvasionLosesWhenEveryLifeEscapesAndWinsWithTheLivesLeftAsBonus()
	{
		Game g = Game.At(4);
		// Untouched for 60 s the counter falls to 0 and the level is lost; eating instead leaves
		// lives, shown as a bonus, and the stored score must be at least the final score minus
		// one.
		g.Do("wait 60");
		Assert.Equal("0", Number());
		Assert.Contains("Let no mosquito escape", g.Screen);

		g = Game.At(4);
		g.Do("wait 3");
		g.EatUntil(int.MaxValue, 40);
		Assert.True(int.Parse(Number()) > 0);
		Assert.True(g.WaitFor("TxtTitre: Lives left", 60));
		Assert.True(g.WaitFor("BtnNext", 10));
		Assert.True(g.Data.GetLevelById(4).PersonnalScore >= ScoreManager.GetScore() - 1);
	}

	[Fact]
	public void InvasionLosesALifeForEachEscapeAndWinsWhenTheClockEnds()
	{
		Game g = Game.At(8);
		g.Do("wait 40");
		Assert.Contains("Let no insect escape", g.Screen);

		g = Game.At(8);
		g.Do("wait 3");
		g.EatUntil(int.MaxValue, 90);
		Assert.True(g.WaitFor("BtnNext", 10));
	}

	[Fact]
	public void RegimeWinsOnceTheListIsEatenAndLosesWhenTheClockEnds()
	{
		Game g = Game.At(6);
		g.Do("press UI_Ingame SkipTuto", "wait 70");
		Assert.Contains("Eat the insects of your diet", g.Screen);

		g = Game.At(6);
		g.Do("press UI_Ingame SkipTuto", "wait 4");
		Assert.Contains("TxtQuantity: 3", g.Screen);
		// A type eaten in full leaves the list.
		for (int i = 0; i < 60 && g.Screen.Split('\n').Count(l => l.Contains("TxtQuantity")) == 2 && !g.Screen.Contains("TxtQuantity: 0"); i++)
			g.EatUntil(ScoreManager.GetScore() + 1, 1);
		Assert.DoesNotContain("TxtQuantity: 0", g.Screen);
		g.EatUntil(int.MaxValue, 50);
		g.Do("wait 5");
		Assert.Contains("BtnNext", g.Screen);
	}

	[Fact]
	public void SniperEndsWhenTheShotsAreSpentAndTheScoreDecides()
	{
		Game g = Game.At(7);
		g.Do("wait 4");
		// Each tap spends one shot: with 10 shots the first leaves 9 and the loop eight more leave
		// 1, which three tongues at once must still bring to 0.
		string shots = Number();
		g.Do("tap 700 1200", "wait 1");
		Assert.Equal(int.Parse(shots) - 1, int.Parse(Number()));
		for (int i = 2; i < int.Parse(shots); i++) g.Do("tap 700 1200", "wait 0.6");

		// Three tongues fired on the last shot still end the count at 0.
		Cameleon_Manager.Instance.ActiveBonusMultiplesLangues(10f, 3);
		g.Do("tap 700 1200", "tap 600 1200", "tap 500 1200", "wait 2");
		Assert.Equal("0", Number());
		Assert.Contains("Reach 100 points", g.Screen);
	}

	[Fact]
	public void PuzzleWinsWhenEveryInsectIsEatenAndStopsWhenNoneLeftCanBe()
	{
		// The last insect, eaten in the last seconds, still wins.
		Game g = Game.At(10);
		// A fixed tap route eats the insects in turn, and the last waits until the clock reads 1
		// so a meal in the final second still wins; the second route leaves out the tap at 540
		// 840, after which no moves remain and the level is lost.
		g.Do("wait 4", "tap 600 180", "wait 2", "tap 540 840", "wait 1", "tap 330 1020", "wait 1", "tap 120 180", "wait 2.5");
		while (g.Clock > 1) g.Do("wait 0.25");
		g.Do("tap 180 840", "wait 8");
		Assert.Contains("BtnNext", g.Screen);

		g = Game.At(10);
		g.Do("wait 4", "tap 600 180", "wait 2", "tap 330 1020", "wait 1", "tap 120 180", "wait 2.5", "tap 180 840", "wait 3");
		Assert.Contains("No more moves!", g.Screen);
		g.Do("wait 5");
		Assert.Contains("Eat every insect", g.Screen);
	}
}
