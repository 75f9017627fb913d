/*
 * A singleton component, found or created on demand and kept across scenes, that starts the
 * Facebook SDK in Awake and then drives every Facebook and Parse exchange for the game. Login runs
 * as a chain of callbacks: the Facebook login, a Graph request for the profile, then a coroutine
 * for the Parse login that fills DataManager's PlayerData before firing OnReadyToStartGameOnline.
 * Parse tasks are polled frame by frame inside coroutines, so results come back on the main
 * thread. Friends come from Facebook's friend list matched against Parse users. App requests go
 * out through Facebook's dialog, and one Parse record is made for each recipient.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Facebook.Unity;
using Parse;

/// <summary>
/// Facebook and Parse: the login (Facebook, then the Parse user tied to it), the player's profile,
/// the friends who play with their scores, the app requests between friends (lives and bridge help)
/// and the feed posts. Kept across scene loads.
/// </summary>
public class FBParseConnector : MonoBehaviour
{
	static FBParseConnector Instance;

	public delegate void VoidDelegate();
	public delegate void BoolDelegate(bool _success);
	public delegate void RequestDelegate(bool _success, int _friendsNumber);
	public delegate void FriendsDelegate(List<FriendData> _friends);
	public delegate void AppRequestsDelegate(List<AppRequestData> _appRequests);

	public VoidDelegate OnStartLogin;
	public VoidDelegate OnFacebookLoginFail;
	public VoidDelegate OnParseLoginFail;
	public VoidDelegate OnFBParseLogoutFail;
	public VoidDelegate OnReadyToStartGameOnline;

	/// <summary>
	/// False until FB.Init's callback runs OnInitComplete.
	/// </summary>
	bool facebookInitialized;
	bool parseLoggedIn;

	public bool FacebookInitialized { get { return facebookInitialized; } }
	public bool ParseLoggedIn { get { return parseLoggedIn; } }
	/// <summary>
	/// True when a Facebook session is kept on the device from an earlier login.
	/// </summary>
	public bool FacebookLoggedIn { get { return FB.IsLoggedIn; } }

	/// <summary>
	/// Reuses a scene object named "FBParseConnector" when there is one; otherwise AddComponent
	/// creates it, and that runs Awake and FB.Init at once.
	/// </summary>
	public static FBParseConnector GetInstance()
	{
		if (Instance == null)
		{
			GameObject go = GameObject.Find("FBParseConnector");
			if (go == null)
			{
				go = new GameObject();
				go.name = "FBParseConnector";
				go.AddComponent<FBParseConnector>();
			}
			Instance = go.GetComponent<FBParseConnector>();
		}
		return Instance;
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		FB.Init(OnInitComplete);
	}

	void OnInitComplete()
	{
		facebookInitialized = FB.IsInitialized;
	}

	public void Log(string _message)
	{
		Debug.Log("FBParseConnector: " + _message);
	}

	#region Login
	/// <summary>
	/// Facebook login, the profile, then the Parse login; OnReadyToStartGameOnline fires once the
	/// profile is in PlayerData and the Parse user is current.
	/// </summary>
	public void FBLogin()
	{
		if (OnStartLogin != null)
			OnStartLogin();
		// public_profile and user_birthday cover the fields asked for in OnFBLogin, and
		// user_friends lets GetFriends read /me/friends.
		FB.LogInWithReadPermissions(new List<string>() { "public_profile", "user_friends", "user_birthday" }, OnFBLogin);
	}

	void OnFBLogin(ILoginResult _result)
	{
		// An error, a cancel or a missing session each end the chain here, before any Parse call.
		if (!string.IsNullOrEmpty(_result.Error) || _result.Cancelled || !FB.IsLoggedIn)
		{
			FacebookLoginFail("login " + _result.Error);
			return;
		}
		// These fields are the keys ParseLogin reads: id, name, gender, birthday and
		// picture.data.url.
		FB.API("/me?fields=id,name,gender,birthday,picture", HttpMethod.GET, OnGetProfile);
	}

	void OnGetProfile(IGraphResult _result)
	{
		if (!string.IsNullOrEmpty(_result.Error))
		{
			FacebookLoginFail("profile " + _result.Error);
			return;
		}
		StartCoroutine(ParseLogin(_result.ResultDictionary));
	}

	void FacebookLoginFail(string _error)
	{
		Log("Facebook login failed: " + _error);
		if (OnFacebookLoginFail != null)
			OnFacebookLoginFail();
	}

	IEnumerator ParseLogin(IDictionary<string, object> _profile)
	{
		// The token from the Facebook login that just finished identifies the Parse user to log
		// in.
		AccessToken token = AccessToken.CurrentAccessToken;
		Task<ParseUser> login = ParseFacebookUtils.LogInAsync(token.UserId, token.TokenString, token.ExpirationTime);
		// Polling IsCompleted in a coroutine keeps the code after it on the main thread, where it
		// touches DataManager.
		while (!login.IsCompleted)
			yield return null;

		// The Facebook session is closed too, so FacebookLoggedIn is false and DataManager's Start
		// does not retry the login on the next run.
		if (login.IsFaulted || login.IsCanceled)
		{
			Log("Parse login failed");
			FB.LogOut();
			if (OnParseLoginFail != null)
				OnParseLoginFail();
			yield break;
		}
		parseLoggedIn = true;

		IDictionary<string, object> picture = (IDictionary<string, object>)((IDictionary<string, object>)_profile["picture"])["data"];
		// PlayerData gets the profile before the event fires, because DataManager's LoadOnline
		// uploads PlayerData when the Parse user has no save yet.
		DataManager.GetInstance().PlayerData.InitFacebookData(_profile["name"].ToString(), _profile["gender"].ToString(), _profile["birthday"].ToString(), _profile["id"].ToString(), picture["url"].ToString());

		if (OnReadyToStartGameOnline != null)
			OnReadyToStartGameOnline();
	}

	/// <summary>
	/// _onLogout is called once both are logged out; OnFBParseLogoutFail fires otherwise.
	/// </summary>
	public void FBParseLogout(VoidDelegate _onLogout)
	{
		StartCoroutine(Logout(_onLogout));
	}

	IEnumerator Logout(VoidDelegate _onLogout)
	{
		// The Facebook logout happens at once; only the Parse logout is awaited. When that fails,
		// parseLoggedIn stays true although the Facebook session is already gone.
		FB.LogOut();
		Task logout = ParseUser.LogOutAsync();
		while (!logout.IsCompleted)
			yield return null;

		if (logout.IsFaulted)
		{
			Log("Logout failed: " + logout.Exception.Message);
			if (OnFBParseLogoutFail != null)
				OnFBParseLogoutFail();
			yield break;
		}
		parseLoggedIn = false;
		// DataManager passes OnLogOut here, which reloads the local save.
		_onLogout();
	}
	#endregion

	#region Friends and requests
	/// <summary>
	/// The Facebook friends who play, read from their Parse users. Their scores hold every level in
	/// order, 0 where they have none, as FriendData.GetHigherLevelId walks them.
	/// </summary>
	public void GetFriends(FriendsDelegate _callback)
	{
		// The Graph callback starts a coroutine because the Parse query that follows must be
		// polled.
		FB.API("/me/friends", HttpMethod.GET, result => StartCoroutine(GetParseFriends(result, _callback)));
	}

	IEnumerator GetParseFriends(IGraphResult _result, FriendsDelegate _callback)
	{
		List<FriendData> friends = new List<FriendData>();
		// After a Graph error the callback still runs with an empty list, which replaces
		// DataManager's friends.
		if (string.IsNullOrEmpty(_result.Error))
		{
			List<string> ids = new List<string>();
			foreach (IDictionary<string, object> friend in (List<object>)_result.ResultDictionary["data"])
				ids.Add(friend["id"].ToString());

			// Matches the facebookId column that DataManager.SaveOnline writes.
			Task<IEnumerable<ParseUser>> query = ParseUser.Query.WhereContainedIn("facebookId", ids).FindAsync();
			while (!query.IsCompleted)
				yield return null;

			if (!query.IsFaulted)
			{
				DataManager dataManager = DataManager.GetInstance();
				foreach (ParseUser user in query.Result)
				{
					FriendData friend = new FriendData(user["facebookId"].ToString(), user.Username, user["pictureURL"].ToString());
					Dictionary<string, object> parseScores = user.ContainsKey("scores") ? user.Get<Dictionary<string, object>>("scores") : new Dictionary<string, object>();
					Dictionary<string, object> parseUnlocked = user.ContainsKey("unlockedLevels") ? user.Get<Dictionary<string, object>>("unlockedLevels") : new Dictionary<string, object>();
					Dictionary<string, int> scores = new Dictionary<string, int>();
					Dictionary<string, bool> unlockedLevels = new Dictionary<string, bool>();
					// Walks level ids from 1 until GetLevelById returns null, so a gap in the ids
					// ends the walk early. With levels 1 to 3 the keys run from "0001_Score" to
					// "0003_Score".
					for (int levelId = 1; dataManager.GetLevelById(levelId) != null; levelId++)
					{
						string key = levelId.ToString("0000");
						// Missing keys become 0 or false, so each friend has an entry for every
						// level.
						scores.Add(key + "_Score", parseScores.ContainsKey(key + "_Score") ? Convert.ToInt32(parseScores[key + "_Score"]) : 0);
						unlockedLevels.Add(key + "_Unlocked", parseUnlocked.ContainsKey(key + "_Unlocked") && (bool)parseUnlocked[key + "_Unlocked"]);
					}
					friend.SetScores(scores);
					friend.SetUnLockedLevels(unlockedLevels);
					friends.Add(friend);
				}
			}
		}
		_callback(friends);
	}

	/// <summary>
	/// The requests sent to the player: each Parse "AppRequest" holds the Facebook request id, who
	/// sent it, its type and its quantity.
	/// </summary>
	public void GetAppRequests(AppRequestsDelegate _callback)
	{
		StartCoroutine(GetParseAppRequests(_callback));
	}

	IEnumerator GetParseAppRequests(AppRequestsDelegate _callback)
	{
		List<AppRequestData> appRequests = new List<AppRequestData>();
		// Matches the toId that SendAppRequest writes for each recipient.
		Task<IEnumerable<ParseObject>> query = ParseObject.GetQuery("AppRequest").WhereEqualTo("toId", AccessToken.CurrentAccessToken.UserId).FindAsync();
		while (!query.IsCompleted)
			yield return null;

		if (!query.IsFaulted)
		{
			foreach (ParseObject request in query.Result)
			{
				// SendAppRequest writes each of these fields on every record it creates.
				AppRequestData appRequest = new AppRequestData(request["requestId"].ToString(), request.CreatedAt.ToString(), request["fromName"].ToString(), request["fromId"].ToString(), request["message"].ToString(), request["toName"].ToString(), request["toId"].ToString());
				appRequest.SetParseAppRequest(request);
				appRequests.Add(appRequest);
			}
		}
		_callback(appRequests);
	}

	/// <summary>
	/// Asks every friend who plays (where Facebook's dialog would let the player pick them).
	/// </summary>
	public void FBAskForLife(string _message, RequestDelegate _callback)
	{
		// FriendsIds reads DataManager.Friends, which is empty until GetFriends has returned.
		SendAppRequest(_message, "AskForLife", FriendsIds(), _callback);
	}

	public void FBSendLife(string _message, BoolDelegate _callback)
	{
		SendAppRequest(_message, "GiveLife", FriendsIds(), (success, friendsNumber) => { if (_callback != null) _callback(success); });
	}

	public void FBGiveLife(string _toFbId, string _message, BoolDelegate _callback)
	{
		SendAppRequest(_message, "GiveLife", new List<string>() { _toFbId }, (success, friendsNumber) => { if (_callback != null) _callback(success); });
	}

	public void FBAskForWood(int _levelId, RequestDelegate _callback)
	{
		// The level id is padded into the type, so level 7 gives "AskForWood_0007".
		SendAppRequest(string.Format("Help me cross the bridge to level {0}!", _levelId), "AskForWood_" + _levelId.ToString("0000"), FriendsIds(), _callback);
	}

	public void FBGiveWood(string _toFbId, int _levelId, BoolDelegate _callback)
	{
		SendAppRequest(string.Format("Here is wood for the bridge to level {0}!", _levelId), "GiveWood_" + _levelId.ToString("0000"), new List<string>() { _toFbId }, (success, friendsNumber) => { if (_callback != null) _callback(success); });
	}

	List<string> FriendsIds()
	{
		return DataManager.GetInstance().Friends.Select(f => f.facebookId).ToList();
	}

	/// <summary>
	/// One Facebook request, then a Parse "AppRequest" of quantity 1 for each friend it reached,
	/// under that friend's request id ("requestId_friendId").
	/// </summary>
	void SendAppRequest(string _message, string _type, List<string> _to, RequestDelegate _callback)
	{
		FB.AppRequest(_message, _to, null, null, null, _type, string.Empty, result =>
		{
			bool success = string.IsNullOrEmpty(result.Error) && !result.Cancelled;
			int friendsNumber = 0;
			if (success)
			{
				DataManager dataManager = DataManager.GetInstance();
				// result.To lists the friends the dialog actually reached, and each gets its own
				// Parse record.
				foreach (string toId in result.To)
				{
					FriendData friend = dataManager.GetFriendById(toId);
					ParseObject request = new ParseObject("AppRequest");
					// Joining the recipient to the request id makes each record's id distinct: a
					// request sent to friends A and B gives "id_A" and "id_B".
					request["requestId"] = result.RequestID + "_" + toId;
					request["fromId"] = dataManager.PlayerData.FacebookId;
					request["fromName"] = dataManager.PlayerData.Name;
					request["toId"] = toId;
					// A recipient who is not in the loaded friend list gets an empty name.
					request["toName"] = friend != null ? friend.name : string.Empty;
					request["message"] = _message;
					request["type"] = _type;
					request["quantity"] = 1;
					// The save is not awaited, so friendsNumber counts records started, not
					// records confirmed.
					request.SaveAsync();
					friendsNumber++;
				}
			}
			// On failure friendsNumber stays 0.
			if (_callback != null)
				_callback(success, friendsNumber);
		});
	}

	public void FBDestroyAppRequest(string _requestId, BoolDelegate _callback)
	{
		// Deletes the Facebook request by its Graph id; the callback gets true when there is no
		// error.
		FB.API("/" + _requestId, HttpMethod.DELETE, result => _callback(string.IsNullOrEmpty(result.Error)));
	}
	#endregion

	public void FBFeed(string _name, string _caption, string _desc, BoolDelegate _callback)
	{
		// Success needs both no error and no cancel from the share dialog.
		FB.FeedShare(string.Empty, null, _name, _caption, _desc, null, string.Empty, result => _callback(string.IsNullOrEmpty(result.Error) && !result.Cancelled));
	}
}
