/*
 * Wraps the Play Games API in static methods for sign-in, one leaderboard and achievements.
 * Authenticate starts sign-in, and ProcessAuthentication later records a successful result in the
 * shared logged flag. Every report and UI method checks that flag first and does nothing while it
 * is false, so nothing is sent before sign-in succeeds. Each achievement call passes
 * ReportAchievmentCompleted as its result callback, and that callback only writes a log line.
 */
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.SavedGame;

public static class SocialManager
{
	/// <summary>
	/// Only ProcessAuthentication sets this, and only to true; nothing here resets it. Calls made
	/// before sign-in are dropped, not queued.
	/// </summary>
	private static bool logged = false;

	// The game's one leaderboard: scores go to it and ShowLeaderboard opens it.
	private const string LeaderboardId = "CgkIjrCD0-8OEAIQAQ";

	public static bool Logged
	{
		get { return logged; }
	}

	public delegate void VoidDelegate();
	/// <summary>
	/// This is a plain public field, so assigning to it with = replaces any handler set earlier. It
	/// is invoked on each successful sign-in callback.
	/// </summary>
	public static VoidDelegate OnAuthSuccess = null; 

	/// <summary>
	/// Sign-in finishes asynchronously, so Logged is still false right after this returns; the
	/// result arrives later through ProcessAuthentication.
	/// </summary>
	public static void Authenticate()
	{
		PlayGamesPlatform.Instance.Authenticate(ProcessAuthentication);
	}

	private static void ProcessAuthentication(bool success)
	{
		if (success)
		{
			Debug.Log("ProcessAuthentication, SUCCESS");
			// The flag is set before the hook runs, so reports made from inside OnAuthSuccess pass
			// the logged checks.
			logged = true;

			if(OnAuthSuccess != null)
				OnAuthSuccess();
		}
		else
		{
			// On failure, logged keeps whatever value it had and the hook is not called.
			Debug.Log("Failed to authenticate");
		}
	}

	/// <summary>
	/// Sends _bestScore to LeaderboardId unchanged; no comparison with earlier scores is made here.
	/// </summary>
	public static void SendBestScore(int _bestScore)
	{
		// The result is only logged.
		if(logged)
			PlayGamesPlatform.Instance.ReportScore(_bestScore, LeaderboardId, SendScoreSuccess);
	}

	/// <summary>
	/// The flag is ignored, and every outcome produces the same log line.
	/// </summary>
	private static void SendScoreSuccess(bool _sucess)
	{
		Debug.Log("SendScoreSuccess");
	}

	/// <summary>
	/// While not signed in, no UI is shown and nothing is logged.
	/// </summary>
	public static void ShowLeaderboard()
	{
		if(logged)
			PlayGamesPlatform.Instance.ShowLeaderboardUI(LeaderboardId);
	}

	public static void ShowAchievments()
	{
		if(logged)
			PlayGamesPlatform.Instance.ShowAchievementsUI();
	}

	/// <summary>
	/// A progress value of 100 marks the achievement as fully complete in one call.
	/// </summary>
	public static void CompleteAchievementEndChapterOne()
	{
		if(logged)
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQAQ", 100F, ReportAchievmentCompleted);
	}

	public static void CompleteAchievementEndChapterTwo()
	{
		if(logged)
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQAw", 100F, ReportAchievmentCompleted);
	}

	public static void CompleteAchievementEndChapterThree()
	{
		if(logged)
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQBA", 100F, ReportAchievmentCompleted);
	}

	/// <summary>
	/// Same single-step pattern as the chapter achievements, each method with its own fixed ID.
	/// </summary>
	public static void CompleteAchievementCombo10()
	{
		if(logged)
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQJg", 100F, ReportAchievmentCompleted);
	}

	public static void CompleteAchievementCombo20()
	{
		if(logged)
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQJw", 100F, ReportAchievmentCompleted);
	}

	public static void CompleteAchievementCombo30()
	{
		if(logged)
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQKA", 100F, ReportAchievmentCompleted);
	}

	/// <summary>
	/// Reports three tiered achievements at once, with goals of 10, 100 and 1000. Each progress
	/// value is (nbr / goal) * 100. For example, nbr = 25 gives 250, 25 and 2.5.
	/// </summary>
	public static void UpdateFliesAchievment(int nbr)
	{
		if(logged)
		{
			// The float literal forces float division; with integer division, 25 / 100 would give
			// 0.
			var one = ( nbr / 10f) * 100f;
			var two = ( nbr / 100f) * 100f;
			var three = ( nbr / 1000f) * 100f;

			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQBQ", one, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQBg", two, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQBw", three, ReportAchievmentCompleted);
		}
	}

	/// <summary>
	/// Same three-tier calculation as UpdateFliesAchievment, with its own three IDs.
	/// </summary>
	public static void UpdateGnatsAchievment(int nbr)
	{
		if(logged)
		{
			var one = ( nbr / 10f) * 100f;
			var two = ( nbr / 100f) * 100f;
			var three = ( nbr / 1000f) * 100f;

			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQCA", one, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQCQ", two, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQCg", three, ReportAchievmentCompleted);
		}
	}

	/// <summary>
	/// Same three-tier calculation as UpdateFliesAchievment, with its own three IDs.
	/// </summary>
	public static void UpdateBeesAchievment(int nbr)
	{
		if(logged)
		{
			var one = ( nbr / 10f) * 100f;
			var two = ( nbr / 100f) * 100f;
			var three = ( nbr / 1000f) * 100f;
			
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQCw", one, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQDA", two, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQDQ", three, ReportAchievmentCompleted);
		}
	}

	/// <summary>
	/// Same three-tier calculation, with its own three IDs.
	/// </summary>
	public static void UpdateFlyingAntsAchievment(int nbr)
	{
		if(logged)
		{
			var one = ( nbr / 10f) * 100f;
			var two = ( nbr / 100f) * 100f;
			var three = ( nbr / 1000f) * 100f;
			
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQDg", one, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQDw", two, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQEA", three, ReportAchievmentCompleted);
		}
	}

	/// <summary>
	/// Same three-tier calculation, with its own three IDs.
	/// </summary>
	public static void UpdateBumblebeesAchievment(int nbr)
	{
		if(logged)
		{
			var one = ( nbr / 10f) * 100f;
			var two = ( nbr / 100f) * 100f;
			var three = ( nbr / 1000f) * 100f;
			
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQEQ", one, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQEg", two, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQEw", three, ReportAchievmentCompleted);
		}
	}

	/// <summary>
	/// Same three-tier calculation, with its own three IDs.
	/// </summary>
	public static void UpdateLadybugsAchievment(int nbr)
	{
		if(logged)
		{
			var one = ( nbr / 10f) * 100f;
			var two = ( nbr / 100f) * 100f;
			var three = ( nbr / 1000f) * 100f;
			
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQFA", one, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQFQ", two, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQFg", three, ReportAchievmentCompleted);
		}
	}

	/// <summary>
	/// Same three-tier calculation, with its own three IDs.
	/// </summary>
	public static void UpdateBeetlesAchievment(int nbr)
	{
		if(logged)
		{
			var one = ( nbr / 10f) * 100f;
			var two = ( nbr / 100f) * 100f;
			var three = ( nbr / 1000f) * 100f;
			
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQFw", one, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQGA", two, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQGQ", three, ReportAchievmentCompleted);
		}
	}

	/// <summary>
	/// Same three-tier calculation, with its own three IDs.
	/// </summary>
	public static void UpdateDragonfliesAchievment(int nbr)
	{
		if(logged)
		{
			var one = ( nbr / 10f) * 100f;
			var two = ( nbr / 100f) * 100f;
			var three = ( nbr / 1000f) * 100f;
			
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQGg", one, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQGw", two, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQHA", three, ReportAchievmentCompleted);
		}
	}

	/// <summary>
	/// Same three-tier calculation, with its own three IDs.
	/// </summary>
	public static void UpdateButterfliesAchievment(int nbr)
	{
		if(logged)
		{
			var one = ( nbr / 10f) * 100f;
			var two = ( nbr / 100f) * 100f;
			var three = ( nbr / 1000f) * 100f;
			
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQHQ", one, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQHg", two, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQHw", three, ReportAchievmentCompleted);
		}
	}

	/// <summary>
	/// Same three-tier calculation, with its own three IDs.
	/// </summary>
	public static void UpdateMosquitoesAchievment(int nbr)
	{
		if(logged)
		{
			var one = ( nbr / 10f) * 100f;
			var two = ( nbr / 100f) * 100f;
			var three = ( nbr / 1000f) * 100f;
			
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQIA", one, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQIQ", two, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQIg", three, ReportAchievmentCompleted);
		}
	}

	/// <summary>
	/// Same three-tier calculation, with its own three IDs.
	/// </summary>
	public static void UpdateSpidersAchievment(int nbr)
	{
		if(logged)
		{
			var one = ( nbr / 10f) * 100f;
			var two = ( nbr / 100f) * 100f;
			var three = ( nbr / 1000f) * 100f;
			
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQIw", one, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQJA", two, ReportAchievmentCompleted);
			PlayGamesPlatform.Instance.ReportProgress("CgkIqsfSgP4HEAIQJQ", three, ReportAchievmentCompleted);
		}
	}

	/// <summary>
	/// Every achievement report above uses this as its shared callback.
	/// </summary>
	private static void ReportAchievmentCompleted(bool _success)
	{
		Debug.Log("ReportAchievmentCompleted : " + _success);
	}
}
