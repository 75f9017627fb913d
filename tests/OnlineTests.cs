/*
 * Checks the online features through the same Game harness. Connected starts a returning player
 * and presses the Facebook connect button. Tests then check the online save, friends on the map
 * and in rankings, and app requests sent and accepted. They also cover social locks on bridges and
 * what reaches the ad and analytics services, read from Log. Local prefs set in prepare stand for
 * the local save, so their value after connecting, restarting or disconnecting shows which save
 * was loaded.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Facebook, the online save, friends and requests, the ads and analytics.</summary>
public class OnlineTests
{
	/// <summary>
	/// prepare runs before connecting, so its prefs form the local save that the new online user
	/// takes over.
	/// </summary>
	static Game Connected(Action prepare = null)
	{
		Game g = new Game(() => { Game.Returning(1); if (prepare != null) prepare(); });
		g.Do("wait 0.2", "press BtnFacebookConnect Click", "wait 0.5");
		return g;
	}

	[Fact]
	public void ConnectLoadsTheOnlineSaveAndDisconnectGoesBackToTheLocalOne()
	{
		Game g = Connected(() => PlayerPrefs.SetInt("Player_Gold", 30));
		Assert.True(g.Data.GameLoadedOnline());
		Assert.Equal("Sam Player", g.Player.Name);
		string s = g.Screen;
		Assert.Contains("BtnJouer: Play", s);
		Assert.Contains("BtnFacebookDisconnect:", s);
		Assert.DoesNotContain("BtnFacebookConnect:", s);

		// The new Parse user took the local save; a save now goes online, with the marker.
		g.Player.IncreaseCurrentGold(12);
		g.Data.SaveData();
		g.Do("wait 0.1");
		Assert.Contains("FeedBackOnline: image feedback_online", g.Screen);

		// A new run keeps the session and reads the online save back.
		g = g.Restart(() => PlayerPrefs.SetInt("Player_Gold", 0));
		g.Do("wait 0.5");
		Assert.True(g.Data.GameLoadedOnline());
		Assert.Equal(42, g.Player.CurrentGold);

		// Disconnecting returns to the local prefs, where gold was set to 0.
		g.Do("press BtnFacebookDisconnect Click", "wait 0.3");
		Assert.False(g.Data.GameLoadedOnline());
		Assert.Equal(0, g.Player.CurrentGold);
		s = g.Screen;
		Assert.Contains("BtnJouer: Play", s);
		Assert.Contains("BtnFacebookConnect:", s);
	}

	[Fact]
	public void TheLivesPanelAsksFriendsForLivesAndSendsThem()
	{
		Game g = Connected();
		g.Do("press BtnJouer Click", "wait 0.5", "press Lifes Click", "press BtnDemander Click", "wait 0.2");
		string log = g.Log.ToString();
		// Each request goes to every listed friend in one call.
		Assert.Contains("[Facebook] app request 'AskForLife' to 100002, 100003, 100004", log);
		g.Do("press Lifes Click", "press BtnEnvoyer Click", "wait 0.2");
		Assert.Contains("[Facebook] app request 'GiveLife' to 100002, 100003, 100004", g.Log.ToString());
	}

	[Fact]
	public void FriendsStandOnTheMapAndRankInTheLevelPanel()
	{
		Game g = Connected();
		Assert.Equal(3, g.Data.Friends.Count);
		g.Do("press BtnJouer Click", "wait 0.5");
		Assert.Contains("Portrait-Alice Martin", g.Screen);
		// A friend's portrait is parented to the button of the level it stands on.
		Assert.Equal("Level_0006", GameObject.Find("Portrait-Alice Martin").transform.parent.name);

		g.Do("press Level_0001 Click", "wait 0.3");
		string[] ranking = g.Screen.Split('\n').Where(l => l.Contains("Alice") || l.Contains("Bruno") || l.Contains("Chloe") || l.Contains("Sam")).ToArray();
		Assert.True(ranking.Length >= 4, string.Join("\n", ranking));
	}

	[Fact]
	public void BeyondThreeStarsTheTargetIsTheFriendJustAbove()
	{
		Game g = Connected();
		LevelData level = g.Data.GetLevelById(2);
		// StarsObjectiveValues[2] is the third threshold, 180 for level 2; past it the objective
		// becomes the friend's 190, and with no friend above it falls back to the player's own
		// score.
		level.UpdatePersonnalScore(level.StarsObjectiveValues[2]);
		Assert.Equal(190, level.GetScoreObjective());
		Assert.Equal("Alice Martin", g.Data.GetFriendForLevelWithJustHigherScore(2, level.PersonnalScore).name);
		level.UpdatePersonnalScore(1000000);
		Assert.Null(g.Data.GetFriendForLevelWithJustHigherScore(2, level.PersonnalScore));
		Assert.Equal(1000000, level.GetScoreObjective());
	}

	[Fact]
	public void AcceptingMessagesGivesTheLifeAndTheCounterFollows()
	{
		Game g = Connected(() => PlayerPrefs.SetInt("Player_Lifes", 3));
		g.Do("press BtnJouer Click", "wait 0.5");
		// Six requests wait; accepting a given life takes lives from 3 to 4 and removes that
		// request, 6 - 1 = 5.
		Assert.Contains("Messages: 6", g.Screen);
		g.Do("press Messages Click", "wait 0.3");
		Assert.Contains("Message: Here is a life for you!", g.Screen);
		g.Do("press BtnAccept Click", "wait 0.3");
		Assert.Equal(4, g.Player.CurrentLifes);
		Assert.Equal(5, g.Data.AppRequests.Count);
		Assert.Contains("Messages: 5", g.Screen);

		// Answering a friend's ask sends a life back.
		g.Do("press BtnAccept Click", "wait 0.3");
		Assert.Contains("[Facebook] app request 'GiveLife'", g.Log.ToString());
		Assert.Equal(4, g.Data.AppRequests.Count);
	}

	[Fact]
	public void SocialLockLiftsWithThreeFriendsHelpOrTenGold()
	{
		int[] first11 = Enumerable.Range(1, 11).ToArray();
		Game g = Connected(() => Game.Returning(first11));
		LevelData level12 = g.Data.GetLevelById(12);
		Assert.True(g.Data.IsLevelLocked(level12));
		g.Do("press BtnJouer Click", "wait 0.5", "press Bridge_0012 Click", "wait 0.2", "press BtnDemanderAide Click", "wait 0.2");
		Assert.Contains("AskForWood_0012", g.Log.ToString());
		g.Do("press Messages Click", "wait 0.3");
		// Three accepted help requests lift the lock on level 12; the helper list is expected
		// empty afterwards and again after logging out.
		for (int i = 0; i < 3; i++) g.Do("press BtnAccept#4 Click", "wait 0.2");
		Assert.False(g.Data.IsLevelLocked(level12));
		Assert.Empty(g.Player.HelpingFriends);
		g.Data.ManuallyLogOut();
		g.Do("wait 0.3");
		Assert.False(g.Data.GameLoadedOnline());
		Assert.Empty(g.Player.HelpingFriends);

		// The next bridge, paid with gold.
		g = new Game(() => { Game.Returning(Enumerable.Range(1, 23).ToArray()); PlayerPrefs.SetInt("Player_Gold", 15); });
		// Paying the bridge with gold costs 10: 15 - 10 = 5.
		g.Do("wait 0.2", "press BtnJouer Click", "wait 0.5", "press Bridge_0024 Click", "wait 0.2", "press BtnAcheterBois Click", "wait 0.2");
		Assert.False(g.Data.IsLevelLocked(g.Data.GetLevelById(24)));
		Assert.Equal(5, g.Player.CurrentGold);

		// Two helpers' portraits show on the bridge's panel; once it is paid, the next bridge's panel shows none.
		g = Connected(() => { Game.Returning(Enumerable.Range(1, 23).ToArray()); PlayerPrefs.SetInt("Player_Gold", 15); });
		g.Do("press BtnJouer Click", "wait 0.5", "press Messages Click", "wait 0.3", "press BtnAccept#4 Click", "wait 0.2", "press BtnAccept#4 Click", "wait 0.2");
		g.Do("press PanneauMessages Hide", "press Bridge_0012 Click", "wait 0.2");
		Assert.Contains("Portrait_2: image", g.Screen);
		g.Do("press BtnAcheterBois Click", "wait 0.2", "press Bridge_0024 Click", "wait 0.2");
		Assert.DoesNotContain("Portrait_", g.Screen);
	}

	[Fact]
	public void AdsAndAnalyticsReachTheirServices()
	{
		Game g = Connected(() => PlayerPrefs.SetInt("Player_Lifes", 3));
		// Starting level 2 is reported to each service, with the id padded to three digits.
		g.Do("press BtnJouer Click", "wait 0.5", "press Level_0002 Click", "wait 0.2", "press BtnJouerNiveau Click", "wait 0.5");
		string log = g.Log.ToString();
		Assert.Contains("[Chartboost]", log);
		Assert.Contains("[ParseAnalytics] StartLevel", log);
		Assert.Contains("[UnityAnalytics] event StartLevel", log);
		Assert.Contains("[GameAnalytics] design Gameplay:Levels:Start:Id:002", log);
	}
}
