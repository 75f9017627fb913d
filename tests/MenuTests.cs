/*
 * Drives the main menu scene through a Game harness. Each test sets PlayerPrefs in a prepare
 * action before the game starts, then sends timed presses and waits through Do. It then checks the
 * rendered Screen text, the player and game data, the Log, or the loaded level name. Restart
 * begins a new run over the same stored prefs, which is how saving and reloading are checked.
 * OnMap and BackFromLevel build the usual starting points: a returning player already on the level
 * map, or one just back from a level with the map and victory parameters set before the menu
 * starts.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The menu scene, played from the start.</summary>
public class MenuTests
{
	[Fact]
	public void FirstRunShowsHomeAndAsksForPlayGamesOnce()
	{
		// A run with no preparation stands for a first launch: the test expects five lives, no
		// gold and the Play Games question shown through BtnOui.
		Game g = new Game();
		g.Do("wait 0.2");
		string s = g.Screen;
		Assert.Contains("scene 01_MainMenu", s);
		Assert.Contains("BtnJouer: Play", s);
		Assert.Contains("BtnFacebookConnect:", s);
		Assert.DoesNotContain("BtnFacebookDisconnect", s);
		Assert.Contains("BtnOui", s);
		Assert.Equal(5, g.Player.CurrentLifes);
		Assert.Equal(0, g.Player.CurrentGold);
		// Declining here is what must keep the question from coming back on the next run.
		g.Do("press BtnNon Click");

		g = g.Restart();
		g.Do("wait 0.2");
		Assert.DoesNotContain("BtnOui", g.Screen);
		Assert.Contains("BtnJouer: Play", g.Screen);
	}

	[Fact]
	public void SecondRunReadsBackWhatTheFirstSaved()
	{
		// The stored 40 gold is read at start, so adding 5 later gives the 45 expected after the
		// restart.
		Game g = new Game(() => { Game.Returning(1, 2); PlayerPrefs.SetInt("Player_Gold", 40); });
		g.Do("wait 0.2");
		g.Data.GetBonus(BonusData.BonusType.Temps).UnlockBonus();
		g.Data.GetBonus(BonusData.BonusType.Temps).IncreaseCurrentQuantity(3);
		g.Data.GetLevelById(3).UpdatePersonnalScore(777);
		g.Player.IncreaseCurrentGold(5);
		g.Player.DecrementLifes();
		// The test expects everything written by SaveData to survive Restart: lives dropping from
		// 5 to 4, the 777 score and three Temps boosters.
		g.Data.SaveData();

		g = g.Restart();
		g.Do("wait 0.2");
		Assert.Equal(45, g.Player.CurrentGold);
		Assert.Equal(4, g.Player.CurrentLifes);
		Assert.Equal(777, g.Data.GetLevelById(3).PersonnalScore);
		// Level 1 is expected to keep the 500 it held from Returning beside the new 777 on level
		// 3, so saving must not reset untouched scores.
		Assert.Equal(500, g.Data.GetLevelById(1).PersonnalScore);
		Assert.True(g.Data.GetBonus(BonusData.BonusType.Temps).Unlocked);
		Assert.Equal(3, g.Data.GetBonus(BonusData.BonusType.Temps).CurrentQuantity);
	}

	[Fact]
	public void PlayStartsLevelOneWhileItHasNoScore()
	{
		// With no level played, level 1 has no score, and Play is expected to skip the map and
		// load Level_0001 directly.
		Game g = new Game(() => Game.Returning());
		g.Do("wait 0.2", "press BtnJouer Click", "wait 0.2");
		Assert.Equal("Level_0001", Application.loadedLevelName);
	}

	[Fact]
	public void MapAndLevelPanelShowTheLevel()
	{
		Game g = new Game(() => Game.Returning(1));
		g.Do("wait 0.2", "press BtnJouer Click", "wait 0.5");
		string map = g.Screen;
		Assert.Contains("Level_0001: 1", map);
		Assert.Contains("Level_0090: 90", map);
		Assert.Contains("[Bridge_0012]", map);
		// With only level 1 played, level 2 is open and level 3 is still locked.
		Assert.False(g.Data.IsLevelLocked(g.Data.GetLevelById(2)));
		Assert.True(g.Data.IsLevelLocked(g.Data.GetLevelById(3)));

		g.Do("press Level_0002 Click", "wait 0.2");
		string panel = g.Screen;
		Assert.Contains("Titre: Level 2", panel);
		Assert.Contains("Objectif_1: 60", panel);
		Assert.Contains("Objectif_3: 180", panel);
		Assert.Contains("NomMode: Time Attack", panel);
		Assert.Contains("image logo_bonus_Temps", panel);
	}

	[Fact]
	public void PlayInPanelLoadsTheLevelWithTheChosenBooster()
	{
		Game g = new Game(() =>
		{
			Game.Returning(1);
			PlayerPrefs.SetString("Bonus_Unlocked_Temps", "True");
			PlayerPrefs.SetInt("Bonus_Quantity_Temps", 2);
		});
		g.Do("wait 0.2", "press BtnJouer Click", "wait 0.3", "press Level_0002 Click", "wait 0.2");
		// Two Temps boosters in stock are expected to be applied when the level loads, and
		// LevelStarted is written, which a later run uses to charge an unfinished level.
		g.Do("press BtnJouerNiveau Click", "wait 0.2");
		Assert.Equal("Level_0002", Application.loadedLevelName);
		Assert.True(PlayerPrefs.HasKey("LevelStarted"));
		Assert.True(BonusesManager.GetInstance().IsBonusUpgraded(BonusData.BonusType.Temps));
	}

	[Fact]
	public void WithNoLifeLeftTheLivesPanelOpens()
	{
		Game g = new Game(() =>
		{
			Game.Returning(1);
			PlayerPrefs.SetInt("Player_Lifes", 0);
			// The refill clock is set to now so no life comes back before the check; with zero
			// lives the level must not load and the lives shop opens instead.
			PlayerPrefs.SetString("LastLifeUpdateTime", DateTime.Now.ToString());
		});
		g.Do("wait 0.2", "press BtnJouer Click", "wait 0.3", "press Level_0002 Click", "wait 0.2", "press BtnJouerNiveau Click", "wait 0.2");
		Assert.Equal("01_MainMenu", Application.loadedLevelName);
		Assert.Contains("BtnAcheterVies", g.Screen);
	}

	[Fact]
	public void LivesComeBackEveryThirtyMinutesAndShowWithTheirTimer()
	{
		Game g = new Game(() =>
		{
			Game.Returning(1);
			PlayerPrefs.SetInt("Player_Lifes", 1);
			// 65 minutes at one life per 30 gives two refills, 1 + 2 = 3, and leaves 30 - 5 = 25
			// minutes on the timer, matching the LifesTemps: 2x pattern.
			PlayerPrefs.SetString("LastLifeUpdateTime", DateTime.Now.AddMinutes(-65).ToString());
		});
		g.Do("wait 0.2", "press BtnJouer Click", "wait 1.2");
		Assert.Equal(3, g.Player.CurrentLifes);
		string s = g.Screen;
		Assert.Contains("Lifes: 3", s);
		Assert.Matches("LifesTemps: 2\\d", s);
	}

	[Fact]
	public void ALevelLeftUnfinishedCostsOneLifeAtTheNextStartOfflineAndOnline()
	{
		// The refills earned before the level are kept, and the cost stays after a further start.
		Game g = Game.At(2, () => { PlayerPrefs.SetInt("Player_Lifes", 1); PlayerPrefs.SetString("LastLifeUpdateTime", DateTime.Now.AddMinutes(-200).ToString()); });
		// Trace: 200 / 30 gives 6 refills, which clamp 1 life to 5, and the unfinished level then
		// takes one, giving 4.
		g = g.Restart();
		Assert.Equal(4, g.Player.CurrentLifes);
		g = g.Restart();
		Assert.Equal(4, g.Player.CurrentLifes);

		// Below full, the countdown goes on as when the level is quit from the pause.
		g = Game.At(2, () => { PlayerPrefs.SetInt("Player_Lifes", 3); PlayerPrefs.SetString("LastLifeUpdateTime", DateTime.Now.AddMinutes(-25).ToString()); });
		// 25 minutes give no refill, so 3 - 1 = 2, and the countdown keeps its start: 30 - 25 = 5
		// minutes left.
		g = g.Restart();
		Assert.Equal(2, g.Player.CurrentLifes);
		Assert.InRange(g.Player.GetRemainingTimeBeforeLife().TotalMinutes, 4, 5.1);

		// Online, the online save pays it too.
		g = new Game(() => Game.Returning(1));
		g.Do("wait 0.2", "press BtnFacebookConnect Click", "wait 0.5");
		// Play(2) leaves level 2 started while connected, so each restart must load the online
		// save and still show 5 - 1 = 4 lives.
		g.Play(2);
		for (int i = 0; i < 2; i++)
		{
			g = g.Restart();
			g.Do("wait 0.5");
			Assert.True(g.Data.GameLoadedOnline());
			Assert.Equal(4, g.Player.CurrentLifes);
		}
	}

	/// <summary>
	/// Returning(1) runs before prepare, so a prepare that sets the same keys or calls Returning
	/// again decides the starting state.
	/// </summary>
	static Game OnMap(Action prepare = null)
	{
		Game g = new Game(() => { Game.Returning(1); if (prepare != null) prepare(); });
		g.Do("wait 0.2", "press BtnJouer Click", "wait 0.5");
		return g;
	}

	[Fact]
	public void GoldShopListsProductsRefusesUnpaidPurchaseAndTheAdAddsItsReward()
	{
		// Starting from two lives makes the ad reward visible later as 2 to 4.
		Game g = OnMap(() => PlayerPrefs.SetInt("Player_Lifes", 2));
		g.Do("press Gold Click", "wait 0.3");
		string s = g.Screen;
		// Eight product rows are expected; the 136 gold line matches product8 in the rules tests.
		Assert.Equal(8, s.Split('\n').Count(l => l.Contains("[AchatBar(Clone)]")));
		Assert.Contains("MonneyCost: 0,99 €", s);
		Assert.Contains("GoldQuantity: 136", s);

		// Without an approved purchase the store step fails and no gold is added.
		g.Do("press AchatBar(Clone)#2 Click", "wait 0.1");
		Assert.Contains("Message: The purchase failed", g.Screen);
		Assert.Equal(0, g.Player.CurrentGold);

		g.Do("press BtnOk Click", "press BtnPub Click", "wait 0.2");
		Assert.Equal(4, g.Player.CurrentLifes);
		Assert.Equal(1, g.Player.AdsVideoSeenNbr);
	}

	[Fact]
	public void APaidPurchaseAddsTheProductsGoldAndIsRecorded()
	{
		Game g = OnMap();
		g.Do("press Gold Click", "wait 0.3");
		// Approval is armed before the press so the purchase it starts succeeds; the second row is
		// product2, worth 22 gold, which must reach both the player and Player_Gold.
		Billing.BillingService.ApproveNextPurchase();
		g.Do("press AchatBar(Clone)#2 Click", "wait 0.1");
		Assert.Equal(22, g.Player.CurrentGold);
		Assert.Equal(1, g.Player.PurchasesNbr);
		Assert.Contains("[UnityAnalytics] transaction product2", g.Log.ToString());
		Assert.Equal(22, PlayerPrefs.GetInt("Player_Gold"));
	}

	[Fact]
	public void BoosterShopSellsTiersForGoldAndRefusesWithoutIt()
	{
		Game g = OnMap(() => { PlayerPrefs.SetInt("Player_Gold", 10); PlayerPrefs.SetString("Bonus_Unlocked_Temps", "True"); PlayerPrefs.SetString("Bonus_Unlocked_MultiplesLangues", "True"); });
		g.Do("press Level_0002 Click", "wait 0.2");
		Assert.Contains("[ToggleBonus(Clone)] (off)", g.Screen);
		// Do returns the outcome of the press; the third toggle is expected to be refused and to
		// leave the purchase panel closed.
		Assert.StartsWith("refused", g.Do("press ToggleBonus(Clone)#3 Click"));
		Assert.False(UI_PanneauAchatBonus.open);
		g.Do("press ToggleBonus(Clone) Click", "wait 0.1");
		Assert.True(UI_PanneauAchatBonus.open);
		BonusData temps = g.Data.GetBonus(BonusData.BonusType.Temps);
		g.Do("press Tier_2 Click");
		Assert.Equal(3, temps.CurrentQuantity);
		Assert.True(temps.Unlocked);
		// Tier_2 costs Prices[1].price; the later check of 2 gold left shows that price is 8 here,
		// as 10 - 8 = 2.
		Assert.Equal(10 - temps.Prices[1].price, g.Player.CurrentGold);

		// With 2 gold, Tier_1 of MultiplesLangues cannot be paid: nothing is added, gold stays at
		// 2 and the gold shop opens instead.
		g.Do("press ToggleBonus(Clone)#2 Click", "press Tier_1 Click", "wait 0.2");
		Assert.Equal(0, g.Data.GetBonus(BonusData.BonusType.MultiplesLangues).CurrentQuantity);
		Assert.Equal(2, g.Player.CurrentGold);
		Assert.Contains("[AchatBar(Clone)]", g.Screen);
	}

	[Fact]
	public void GiftEverySixHoursAddsABooster()
	{
		// The last gift was seven hours ago, past the six-hour wait, so the gift button is live.
		Game g = OnMap(() => PlayerPrefs.SetString("LastGiftObtainedDate", DateTime.Now.AddHours(-7).ToString()));
		Assert.Contains("BtnGift: Gift!", g.Screen);
		g.Do("press BtnGift Click", "wait 0.2");
		// Summing every booster type checks that exactly one booster was added, whichever type the
		// gift picked.
		int boosters = Enum.GetValues(typeof(BonusData.BonusType)).Cast<BonusData.BonusType>().Sum(b => g.Data.GetBonus(b).CurrentQuantity);
		Assert.Equal(1, boosters);
		g.Do("press BtnPrendreCadeau Click", "wait 1.1");
		// After taking it the wait restarts at six hours, shown as 05 : 59 once a second has
		// passed.
		Assert.True(g.Player.GetRemainingTimeBeforeGift().TotalMinutes > 359);
		Assert.Contains("05 : 59", g.Screen);
	}

	[Fact]
	public void PromotionShowsEveryFourDaysWithItsStorePriceAndIsRefused()
	{
		// Five days since the last promotion passes the four-day gap, so it shows on the map;
		// refusing the unpaid store purchase leaves gold unchanged and the promotion still
		// running.
		Game g = OnMap(() => PlayerPrefs.SetString("LastPromoShownDate", DateTime.Now.AddDays(-5).ToString()));
		g.Do("wait 0.3");
		string s = g.Screen;
		Assert.Contains("BtnAcheterPromo:", s);
		Assert.Contains("€", s.Split('\n').First(l => l.Contains("BtnAcheterPromo")));
		int gold = g.Player.CurrentGold;
		g.Do("press BtnAcheterPromo Click", "wait 0.1");
		Assert.Contains("Message: The purchase failed", g.Screen);
		Assert.Equal(gold, g.Player.CurrentGold);
		Assert.Equal(1, g.Player.HaveToShowPromo());
	}

	[Fact]
	public void OptionsSwitchSoundAndMusicAndOpenHelpAndCredits()
	{
		Game g = OnMap();
		// One press each is expected to store False for both Sound and Music.
		g.Do("press BtnOptions Click", "press BtnSon Click", "press BtnMusique Click");
		Assert.Equal("False", PlayerPrefs.GetString("Sound"));
		Assert.Equal("False", PlayerPrefs.GetString("Music"));
		g.Do("press BtnAide Click", "wait 0.2");
		Assert.Contains("BtnFermerAide", g.Screen);
		g.Do("press BtnFermerAide Click", "press BtnCredits Click", "wait 0.2");
		Assert.Contains("BtnFermerCredits", g.Screen);
	}

	[Fact]
	public void PlayGamesSignsInShowsAchievementsReportsEachChapterAndTheBestScore()
	{
		// Returning(30, 60) runs after OnMap's Returning(1); the test expects two chapter
		// achievements at 100% and not a third.
		Game g = OnMap(() => Game.Returning(30, 60));
		g.Do("press BtnOptions Click", "press BtnPlayGames Click", "wait 0.2");
		Assert.True(SocialManager.Logged);
		Assert.Equal("true", PlayerPrefs.GetString("GameCenterAutoLog"));
		string log = g.Log.ToString();
		Assert.Contains("[PlayGames] achievements shown", log);
		Assert.Contains("achievement CgkIqsfSgP4HEAIQAQ at 100%", log);
		Assert.Contains("achievement CgkIqsfSgP4HEAIQAw at 100%", log);
		Assert.DoesNotContain("achievement CgkIqsfSgP4HEAIQBA", log);

		// Starting level 1 is expected to send the best score to the leaderboard.
		g.Do("press Level_0001 Click", "wait 0.2", "press BtnJouerNiveau Click", "wait 0.2");
		Assert.Contains("[PlayGames] score 1500 to leaderboard 'CgkIjrCD0-8OEAIQAQ'", g.Log.ToString());
	}

	[Fact]
	public void EveryTextShownComesFromTheLanguageFile()
	{
		Game g = OnMap(() => PlayerPrefs.SetString("LastGiftObtainedDate", DateTime.Now.AddHours(-7).ToString()));
		// No translation fallback text may appear on any panel opened here.
		g.Do("press Level_0002 Click", "wait 0.2", "press BtnRegles Click");
		Assert.DoesNotContain("No traduction", g.Screen);
		Assert.Contains("Titre: Level 2", g.Screen);
	}

	/// <summary>
	/// Levels 1 to level are marked played, and the map and victory parameters are set after
	/// prepare and before the menu starts, so the menu behaves as if just back from that level.
	/// </summary>
	static Game BackFromLevel(int level, int victory, Action prepare = null)
	{
		return new Game(() =>
		{
			Game.Returning(Enumerable.Range(1, level).ToArray());
			if (prepare != null) prepare();
			SceneLoader.SetParameter("ShowLevelOnMap", level);
			SceneLoader.SetParameter("Victory", victory);
		});
	}

	[Fact]
	public void FirstWinsOnMilestoneLevelsGrantTheirReward()
	{
		// Victory 2 on level 5 gives 30 gold from zero; the other milestones give three Temps
		// boosters at level 8, a Facebook prompt at 10 and a rating prompt at 31.
		Game g = BackFromLevel(5, 2);
		g.Do("wait 0.3");
		Assert.Equal(30, g.Player.CurrentGold);
		Assert.Contains("BtnMerci", g.Screen);

		g = BackFromLevel(8, 2);
		g.Do("wait 0.3");
		BonusData reward = g.Data.GetBonus(BonusData.BonusType.Temps);
		Assert.True(reward.Unlocked);
		Assert.Equal(3, reward.CurrentQuantity);

		g = BackFromLevel(10, 2);
		g.Do("wait 0.3");
		Assert.Contains("BtnConnectFacebook", g.Screen);

		g = BackFromLevel(31, 2);
		g.Do("wait 0.3");
		Assert.Contains("BtnOui: " + TraductionManager.GetTrad("noter"), g.Screen);
	}

	[Fact]
	public void AfterALossTheRewardedAdIsOffered()
	{
		// After a loss (victory 0) with three lives, accepting the ad adds two, so 3 + 2 = 5.
		Game g = BackFromLevel(3, 0, () => PlayerPrefs.SetInt("Player_Lifes", 3));
		g.Do("wait 0.3");
		Assert.Contains("BtnOui", g.Screen);
		g.Do("press BtnOui Click", "wait 0.2");
		Assert.Equal(5, g.Player.CurrentLifes);
	}
}
