/*
 * Plays levels from their start through the Game helper and checks boosters, bonus timers, stones,
 * the leaf, shields, bombs, flowers, the spider and tutorials by typed taps, presses and waits in
 * game time. Each test builds a fresh Game with Game.At, whose callback writes PlayerPrefs before
 * the program starts, so those values are the save the game loads. Until and Live poll the scene
 * between short waits, and Around narrows insects to those near a grown flower. Outcomes are read
 * from the screen listing, the log, PlayerPrefs and live objects.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Boosters and bonus insects, hazards and helpers, tutorials, played from the start.</summary>
public class LevelHazardTests
{
	/// <summary>Waits, a quarter second at a time, until look finds something; null if it never does.</summary>
	static T Until<T>(Game g, Func<T> look, float seconds) where T : class
	{
		// Looks once before waiting, so something already present costs no game time; with seconds
		// 10 the loop makes at most 40 quarter-second waits, 10 seconds in all.
		T found = look();
		for (float t = 0f; found == null && t < seconds; t += 0.25f)
		{
			g.Do("wait 0.25");
			found = look();
		}
		return found;
	}

	/// <summary>
	/// Objects inactive in the hierarchy are skipped, but the component found may itself be
	/// disabled; null when no active object carries a T.
	/// </summary>
	static T Live<T>() where T : Component
	{
		return Engine.SceneObjects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
	}

	[Fact]
	public void ABoosterTakenIsActiveFromTheStartItsBonusInsectStartsItsEffectAndLeavingSpendsIt()
	{
		// The booster is unlocked with two in stock before the program starts, so level 4 is
		// entered with it taken.
		Game g = Game.At(4, () =>
		{
			PlayerPrefs.SetString("Bonus_Unlocked_SuperVitesse", "True");
			PlayerPrefs.SetInt("Bonus_Quantity_SuperVitesse", 2);
		});
		Assert.True(BonusesManager.GetInstance().IsBonusUpgraded(BonusData.BonusType.SuperVitesse));

		// The booster's bonus comes first: its insect, eaten, starts super speed with its banner and bar.
		for (int i = 0; i < 40 && !Cameleon_Manager.Instance.IsBonusActive(); i++)
		{
			// At most 40 rounds of half a second, about 20 seconds: the super-speed insect is
			// tapped whenever one is on screen, until a bonus is active.
			Insecte_Base bonus = g.Insects.FirstOrDefault(x => x.GetComponent<Insecte_Bonus_SuperVitesse>() != null && Game.Visible(x.gameObject));
			if (bonus != null) g.Tap(bonus.gameObject);
			g.Do("wait 0.5");
		}
		Assert.True(Cameleon_Manager.Instance.IsBonusActive());
		string s = g.Screen;
		Assert.Contains("TxtBonus: Super Speed!", s);
		Assert.Contains("UI_Bonus(Clone): image logo_bonus_SuperVitesse", s);

		// Quitting from pause must spend one of the two boosters, so both the stock and its saved
		// key read 1 afterwards.
		g.Do("press UI_Ingame Pause", "press Pause PressQuit", "wait 0.5");
		Assert.Equal("01_MainMenu", Application.loadedLevelName);
		Assert.Equal(1, g.Data.GetBonus(BonusData.BonusType.SuperVitesse).CurrentQuantity);
		Assert.Equal(1, PlayerPrefs.GetInt("Bonus_Quantity_SuperVitesse"));
	}

	[Fact]
	public void BonusTimersKeepTheirOwnLengthsThroughHatchingAndPauseAndBoostersLeaveTheLevelsWeights()
	{
		// One of each booster; level 22's record gives the hard-head upgrade a weight of 15, which
		// must stay as set with the boosters taken.
		Game g = Game.At(22, () =>
		{
			foreach (string b in new[] { "SuperLangue", "CraneDur" })
			{
				PlayerPrefs.SetString("Bonus_Unlocked_" + b, "True");
				PlayerPrefs.SetInt("Bonus_Quantity_" + b, 1);
			}
		});
		Assert.Equal(15, g.Data.GetLevelById(22).UpgradableBonus.First(r => r.bonusType == BonusData.BonusType.CraneDur).pourcent);
		Cameleon_Manager cameleon = Cameleon_Manager.Instance;

		// A stun paused half-way still holds the tongue after the resume.
		g.Do("wait 4");
		// Stunned four seconds in, then paused two seconds; after resume the tap must still find
		// the stun holding, so the tongue line stays at 360 290.
		cameleon.HitByBomb();
		g.Do("press UI_Ingame Pause", "wait 2", "press Pause PressResume", "tap 360 1000", "wait 0.1");
		Assert.Equal("Langue01 at 360 290", g.Screen.Split('\n').First(l => l.Contains("Langue01")).Trim());

		// The upgraded super tongue ends with the hatching it outlasted.
		cameleon.ActiveBonusEclosion(3f);
		// Hatching for 3 s, super tongue for 1 s: at 2 s the tongue is still super past its own
		// second, and by 4 s it has ended with the hatching.
		cameleon.ActiveBonusSuperLangue(1f);
		g.Do("wait 2");
		Assert.True(cameleon.Langue.langues[0].SuperLangueBonus);
		g.Do("wait 2");
		Assert.False(cameleon.Langue.langues[0].SuperLangueBonus);

		// The upgraded hard head doubles its own time, not a running super speed's.
		cameleon.ActiveBonusSuperVitesse(4f, 2f);
		// Hard head for 3 s doubles to 6, so at 5 s its logo still shows while super speed is over
		// and speed is back to 1; by 7 s no bonus is active.
		cameleon.ActiveBonusCraneDur(3f);
		g.Do("wait 5");
		Assert.Equal(1f, GlobalSpeedManager.GlobalSpeed);
		Assert.Contains("logo_bonus_CraneDur", g.Screen);
		g.Do("wait 2");
		Assert.False(cameleon.IsBonusActive());
	}

	[Fact]
	public void StonesStopTheTongueTheLeafIsPushedAndAShieldTakesThreeHitsBeforeItsInsectCanBeEaten()
	{
		Game g = Game.At(17);
		int obstacles = 0;
		// One tap on the rock must raise the tongue's obstacle event exactly once and log the
		// stone group's collision.
		Cameleon_Manager.Instance.Langue.OnHitObstacle += () => obstacles++;
		g.Tap(GameObject.Find("Rocher"));
		g.Do("wait 0.5");
		Assert.Equal(1, obstacles);
		Assert.Contains("MoveGroupOfPierre Collision", g.Log.ToString());

		// The leaf is pushed by the tongue and comes to rest above.
		GameObject feuille = GameObject.Find("Feuille");
		Vector3 before = feuille.transform.position;
		g.Tap(GameObject.Find("Branche_Rouge"));
		g.Do("wait 1");
		// Waits up to 10 s until no insect is within 1.5 units across of the leaf, so the tap
		// lands on the leaf; the result is not checked.
		Until(g, () => g.Insects.Any(i => Math.Abs(i.transform.position.x - before.x) < 1.5f) ? null : feuille, 10);
		g.Tap(feuille);
		g.Do("wait 2");
		Vector3 after = feuille.transform.position;
		// The push lifts the leaf between 0.5 and 2 units, and a second later it must hold that
		// height to two decimals.
		Assert.InRange(after.y - before.y, 0.5f, 2f);
		g.Do("wait 1");
		Assert.Equal(after.y, feuille.transform.position.y, 2);
		g.Tap(GameObject.Find("Branche_Bleu"));
		g.Do("wait 1");

		// While the shield stands the insect's own collider is off, so only the shield can be hit;
		// three taps 0.2 s apart must remove it and turn the collider on.
		Insecte_Base bourdon = Until(g, () => g.Insects.FirstOrDefault(x => x.Shield != null && Game.Visible(x.gameObject)), 10);
		Assert.NotNull(bourdon);
		Assert.False(bourdon.GetComponent<Collider2D>().enabled);
		for (int hit = 0; hit < 3; hit++)
		{
			Assert.True(bourdon.Shield != null);
			g.Tap(bourdon.Shield.gameObject);
			g.Do("wait 0.2");
		}
		Assert.True(bourdon.Shield == null);
		Assert.True(bourdon.GetComponent<Collider2D>().enabled);
		g.EatUntil(1, 10);
		// A destroyed object compares equal to null, so this checks the shielded insect was eaten.
		Assert.True(bourdon == null);
		Assert.True(ScoreManager.GetScore() > 0);
	}

	[Fact]
	public void ABombardiersBombStunsTheChameleonUnderIt()
	{
		Game g = Game.At(7);
		int stuns = 0;
		Cameleon_Manager.Instance.OnGetStun += () => stuns++;
		// Waits up to 20 s for a live bomb, then taps its column at height 180; three seconds
		// later the bomb must be gone, one stun raised and the explosion effect present.
		Bomb bomb = Until(g, () => Live<Bomb>(), 20);
		Assert.NotNull(bomb);
		Vector3 p = Camera.main.WorldToScreenPoint(bomb.transform.position);
		g.Do("tap " + (int)p.x + " 180", "wait 3");
		Assert.True(bomb == null);
		Assert.Equal(1, stuns);
		Assert.NotNull(GameObject.Find("Fx_ExplosionCameleon(Clone)"));
	}

	/// <summary>The insects within reach of a grown flower.</summary>
	static Insecte_Base[] Around(Game g, Abstract_Fleur f)
	{
		// An absent or not yet grown flower has no insects around it; otherwise those within 1.5
		// world units.
		if (f == null || !f.IsReady) return new Insecte_Base[0];
		return g.Insects.Where(x => Vector3.Distance(x.transform.position, f.transform.position) < 1.5f).ToArray();
	}

	[Fact]
	public void TheIceFlowerFreezesAndTheColourFlowerRecoloursTheInsectsAroundIt()
	{
		Game g = Game.At(11);
		// Polls until a grown ice flower has an insect near; the insects are captured before the
		// tap, so each of them must be frozen.
		FleurGlace ice = Until(g, () => Around(g, Live<FleurGlace>()).Length > 0 ? Live<FleurGlace>() : null, 20);
		Assert.NotNull(ice);
		Insecte_Base[] near = Around(g, ice);
		g.Tap(ice.gameObject);
		g.Do("wait 0.5");
		Assert.All(near, x => Assert.True(x.GetComponent<Insect_Freeze>().Frozen));
		Assert.NotNull(GameObject.Find("Glacon(Clone)"));

		g = Game.At(9);
		// A null flower gives an empty set, so its colour is never read; the flower is taken only
		// once some insect near it shows another colour, so each captured insect's colours must
		// all change to the flower's.
		FleurCouleur flower = Until(g, () => { FleurCouleur f = Live<FleurCouleur>(); return Around(g, f).Any(x => x.Color.GetColors().Any(c => c != f.couleur)) ? f : null; }, 30);
		Assert.NotNull(flower);
		near = Around(g, flower);
		g.Tap(flower.gameObject);
		g.Do("wait 0.5");
		Assert.All(near, x => Assert.All(x.Color.GetColors(), c => Assert.Equal(flower.couleur, c)));
	}

	[Fact]
	public void TheSpiderComesDownAndATongueOnItSendsItBackUp()
	{
		Game g = Game.At(14);
		Araignee spider = Live<Araignee>();
		// The spider's start height: the tutorial line must appear within 15 s with the spider
		// more than a unit lower, and a tongue tap must raise it.
		float top = spider.transform.position.y;
		Assert.True(g.WaitFor("Hit the spider with your tongue", 15));
		float low = spider.transform.position.y;
		Assert.True(low < top - 1f);
		g.Tap(spider.gameObject);
		g.Do("wait 1");
		Assert.True(spider.transform.position.y > low);
		Assert.True(g.WaitFor("Well done! Keep the spiders away.", 4));

		// Skipped while it comes down, it comes down again once the mode runs.
		g = Game.At(14);
		spider = Live<Araignee>();
		// Before the skip it must have begun to come down by 0.1 within 5 s; after skipping and
		// five seconds it must come down more than a unit again.
		Assert.NotNull(Until(g, () => spider.transform.position.y < top - 0.1f ? spider : null, 5));
		g.Do("press UI_Ingame SkipTuto", "wait 5");
		Assert.NotNull(Until(g, () => spider.transform.position.y < top - 1f ? spider : null, 10));
	}

	[Fact]
	public void AFlowerTutorialLeftBeforeItsFlowerExplodesHasNoPartInTheNextOne()
	{
		// For the colour flower on level 9 and the ice flower on level 11: quit after 2 s, replay,
		// pop a grown flower, and the log must hold that tutorial's end step exactly once, so the
		// quit run left no step of its own.
		foreach (int level in new[] { 9, 11 })
		{
			Game g = Game.At(level);
			g.Do("wait 2", "press UI_Ingame Pause", "press Pause PressQuit", "wait 0.5");
			// Quitting lands on the map, so the level's button is pressed without going through
			// Play.
			g.Do("press Level_" + level.ToString("0000") + " Click", "wait 0.2", "press BtnJouerNiveau Click", "wait 0.2");
			Abstract_Fleur flower = Until(g, () => { Abstract_Fleur f = Live<Abstract_Fleur>(); return f != null && f.IsReady ? f : null; }, 30);
			g.Tap(flower.gameObject);
			g.Do("wait 0.5");
			string step = "Tuto:" + level + ":FinShowFleur" + (level == 9 ? "Couleur" : "Gel") + "Message";
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(g.Log.ToString(), step));
		}
	}

	[Fact]
	public void TheTongueTutorialGuidesStepByStepThenStartsTheClock()
	{
		// The clock is hidden while the tutorial waits for a first meal; after the message and the
		// objectives, and 3.5 s more, it must read t and then t minus 2 two seconds later.
		Game g = Game.At(1);
		Assert.True(g.WaitFor("TxtTuto: Insects are flying around. Time to eat!", 2));
		g.Do("tap 360 1000");
		Assert.True(g.WaitFor("TxtTuto: Tap an insect to shoot your tongue at it.", 3));
		Assert.Contains("TapHere: Tap here", g.Screen);
		Assert.DoesNotContain("TxtTime", g.Screen);
		g.EatUntil(1, 10);
		Assert.True(ScoreManager.GetScore() > 0);
		Assert.DoesNotContain("TapHere", g.Screen);
		Assert.True(g.WaitFor("TxtTuto: Yummy! Now eat as many insects as you can.", 3));
		Assert.True(g.WaitFor("TxtObjectifs", 8));
		Assert.DoesNotContain("TxtTuto", g.Screen);
		g.Do("wait 3.5");
		int t = g.Clock;
		g.Do("wait 2");
		Assert.Equal(t - 2, g.Clock);
	}

	[Fact]
	public void SkipEndsEachOtherTutorialAndStartsItsMode()
	{
		// Level 1's skip starts LevelTests.TheBannerEndsTheClockRunsATapMovesAndAnInsectOfTheColourIsEaten.
		foreach (int level in new[] { 2, 3, 5, 6, 9, 11, 14, 17 })
		{
			// Each tutorial must show within 2 s with the mode not started; skipping shows the
			// objectives within 1.2 s and starts the mode 3.5 s later, the level named in the
			// message to tell failures apart.
			Game g = Game.At(level);
			Assert.True(g.WaitFor("TxtTuto", 2));
			Assert.False(BaseMode.BaseInstance.GameStart);
			g.Do("press UI_Ingame SkipTuto", "wait 1.2");
			Assert.Contains("TxtObjectifs", g.Screen);
			g.Do("wait 3.5");
			Assert.True(BaseMode.BaseInstance.GameStart, "level " + level);
			Assert.DoesNotContain("TxtTuto", g.Screen);
		}
	}
}
