/*
 * Checks the game's rules directly on the player and game data, mostly without pressing anything.
 * Each run starts from prefs set in its prepare action, and the tests read lives and timers, stars
 * and objectives, promotion state, level locks and the static game data right after start.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the game rests on: lives, stars, promotions, level locks, requests and the game data.</summary>
public class RulesTests
{
	[Fact]
	public void LivesRefillByWholeHalfHoursClampAtFiveAndAnUnfinishedLevelCostsOne()
	{
		Game g = new Game(() =>
		{
			Game.Returning();
			PlayerPrefs.SetInt("Player_Lifes", 1);
			PlayerPrefs.SetString("LastLifeUpdateTime", DateTime.Now.AddMinutes(-75).ToString());
		});
		// 75 minutes give two half-hour refills, 1 + 2 = 3, leaving 30 - 15 = 15 minutes.
		Assert.Equal(3, g.Player.CurrentLifes);
		Assert.InRange(g.Player.GetRemainingTimeBeforeLife().TotalMinutes, 14, 15.1);

		g = new Game(() =>
		{
			Game.Returning();
			PlayerPrefs.SetInt("Player_Lifes", 4);
			PlayerPrefs.SetString("LastLifeUpdateTime", DateTime.Now.AddMinutes(-200).ToString());
		});
		// 200 minutes give six refills, and 4 + 6 clamps at 5.
		Assert.Equal(5, g.Player.CurrentLifes);

		g = new Game(() =>
		{
			Game.Returning();
			PlayerPrefs.SetInt("Player_Lifes", 5);
			PlayerPrefs.SetString("LastLifeUpdateTime", DateTime.Now.AddMinutes(-120).ToString());
			// A LevelStarted key marks a level left unfinished; from 5 lives it costs one and the
			// key is removed. The timer then starts fresh at about 30 minutes, although 120 had
			// passed.
			PlayerPrefs.SetString("LevelStarted", DateTime.Now.AddMinutes(-1).ToString());
		});
		Assert.Equal(4, g.Player.CurrentLifes);
		Assert.False(PlayerPrefs.HasKey("LevelStarted"));
		Assert.InRange(g.Player.GetRemainingTimeBeforeLife().TotalMinutes, 28, 29.1);
	}

	[Fact]
	public void LosingALifeFromFullStartsTheTimerAndLaterLossesKeepIt()
	{
		Game g = new Game(() => Game.Returning());
		g.Player.DecrementLifes();
		// From full lives, the first loss starts a full 30-minute countdown.
		Assert.InRange(g.Player.GetRemainingTimeBeforeLife().TotalMinutes, 29.9, 30);
		g = new Game(() =>
		{
			Game.Returning();
			PlayerPrefs.SetInt("Player_Lifes", 3);
			PlayerPrefs.SetString("LastLifeUpdateTime", DateTime.Now.AddMinutes(-20).ToString());
		});
		// From 3 lives, 20 minutes into the countdown, a loss keeps it running: 30 - 20 = 10
		// minutes left.
		g.Player.DecrementLifes();
		Assert.Equal(2, g.Player.CurrentLifes);
		Assert.InRange(g.Player.GetRemainingTimeBeforeLife().TotalMinutes, 9.9, 10);
	}

	[Fact]
	public void StarsCountTheThresholdsReachedAndTheObjectiveIsTheNextOne()
	{
		Game g = new Game(() => Game.Returning());
		LevelData level = g.Data.GetLevelById(2);
		Assert.Equal(0, level.GetCurrentStars());
		Assert.Equal(60, level.GetScoreObjective());
		// 130 passes the first two thresholds of level 2 (60 and one at or below 130), so the
		// objective becomes the third, 180; a lower score of 70 is then ignored.
		level.UpdatePersonnalScore(130);
		Assert.Equal(2, level.GetCurrentStars());
		Assert.Equal(180, level.GetScoreObjective());
		level.UpdatePersonnalScore(70);
		Assert.Equal(130, level.PersonnalScore);
		level.UpdatePersonnalScore(180);
		Assert.Equal(3, level.GetCurrentStars());
		Assert.Equal(180, level.GetScoreObjective());
	}

	[Fact]
	public void PromotionStartsEveryFourDaysRunsAnHourAndAlternates()
	{
		Game g = new Game(() =>
		{
			Game.Returning();
			PlayerPrefs.SetString("LastPromoShownDate", DateTime.Now.AddDays(-4).AddMinutes(-1).ToString());
			PlayerPrefs.SetFloat("currentPromoId", 1);
		});
		// Over four days since the last one starts a new promotion: the call returns 2 and
		// switches the id from 1 to 2, and the next call returns 1 while it runs.
		Assert.Equal(2, g.Player.HaveToShowPromo());
		Assert.Equal(2, g.Player.CurrentPromoId);
		Assert.Equal(1, g.Player.HaveToShowPromo());

		g = new Game(() =>
		{
			Game.Returning();
			PlayerPrefs.SetString("LastPromoShownDate", DateTime.Now.AddMinutes(-61).ToString());
		});
		// 61 minutes after being shown, past the one-hour run, no promotion is due.
		Assert.Equal(0, g.Player.HaveToShowPromo());
	}

	[Fact]
	public void ALevelOpensAfterThePreviousOneAndASocialLockWaitsForItsUnlock()
	{
		Game g = new Game(() => Game.Returning(Enumerable.Range(1, 11).ToArray()));
		Assert.False(g.Data.IsLevelLocked(g.Data.GetLevelById(1)));
		Assert.True(g.Data.IsLevelLocked(g.Data.GetLevelById(13)));
		LevelData level12 = g.Data.GetLevelById(12);
		// Level 12 stays locked after 11 is played until UnlockLevel lifts its social lock; only
		// then does it count as the highest level.
		Assert.True(g.Data.IsLevelLocked(level12));
		Assert.Equal(11, g.Data.GetHigherLevel().LevelId);
		level12.UnlockLevel();
		Assert.False(g.Data.IsLevelLocked(level12));
		Assert.Equal(12, g.Data.GetHigherLevel().LevelId);
	}

	[Fact]
	public void AGivenLifeWaitsWhileLivesAreFull()
	{
		Game g = new Game(() => Game.Returning(1));
		g.Do("wait 0.2", "press BtnFacebookConnect Click", "wait 0.5", "press BtnJouer Click", "wait 0.5", "press Messages Click", "wait 0.3");
		g.Do("press BtnAccept Click", "wait 0.3");
		// Accepting a life while lives are full keeps them at 5 and leaves all six requests in
		// place.
		Assert.Equal(5, g.Player.CurrentLifes);
		Assert.Equal(6, g.Data.AppRequests.Count);
		Assert.Contains("Message: " + TraductionManager.GetTrad("panneauMessages_maximumLifes"), g.Screen);
	}

	[Fact]
	public void TheGameDataHoldsEveryLevelWithItsSceneAndRisingStars()
	{
		Game g = new Game();
		for (int id = 1; id <= 90; id++)
		{
			LevelData level = g.Data.GetLevelById(id);
			Assert.Equal("Level_" + id.ToString("0000"), level.SceneName);
			Assert.Same(level, g.Data.GetLevelBySceneName(level.SceneName));
			int[] stars = level.StarsObjectiveValues;
			// Each level's three star thresholds must rise strictly.
			Assert.True(stars[0] < stars[1] && stars[1] < stars[2], "level " + id);
		}
		Assert.Null(g.Data.GetLevelById(91));
		// The first 31 levels use six distinct objective types.
		Assert.Equal(6, Enumerable.Range(1, 31).Select(id => g.Data.GetLevelById(id).GameObjectiveType).Distinct().Count());
		foreach (BonusData.BonusType type in Enum.GetValues(typeof(BonusData.BonusType)))
			Assert.Equal(3, g.Data.GetBonus(type).Prices.Count);
		Assert.Equal(136, g.Data.GetSkuGold("product8"));
	}
}
