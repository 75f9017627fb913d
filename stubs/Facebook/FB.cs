// Stand-in for the Facebook SDK for Unity 7.x (Facebook.Unity): init; login as the profile of the seed file
// stubs/Facebook/friends.json, the session kept on the device until LogOut; the graph calls the game makes
// (the profile, the friends who play, deleting a request); app requests kept with the Parse stand-in; feed
// posts logged. Its first init lays the seed's friends (their Parse users and scores) and the requests they
// sent the player into the Parse stand-in, as the friends' own games would have.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Parse;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	public enum HttpMethod { GET, DELETE }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		bool Cancelled { get; }
	}
	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { }
	public interface IShareResult : IResult { }
	public interface IAppRequestResult : IResult
	{
		string RequestID { get; }
		IEnumerable<string> To { get; }
	}

	class Result : ILoginResult, IGraphResult, IShareResult, IAppRequestResult
	{
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
		public bool Cancelled { get; set; }
		public string RequestID { get; set; }
		public IEnumerable<string> To { get; set; }
	}

	public class AccessToken
	{
		public string TokenString { get; private set; }
		public DateTime ExpirationTime { get; private set; }
		public string UserId { get; private set; }

		/// <summary>The session kept on the device, or null when logged out.</summary>
		public static AccessToken CurrentAccessToken
		{
			get
			{
				object session;
				if (!ParseStore.Class("_FacebookSession").TryGetValue("device", out session))
					return null;
				Dictionary<string, object> s = (Dictionary<string, object>)session;
				return new AccessToken { UserId = (string)s["userId"], TokenString = (string)s["token"], ExpirationTime = DateTime.Parse((string)s["expiration"], null, System.Globalization.DateTimeStyles.RoundtripKind) };
			}
		}
	}

	public static class FB
	{
		static bool initialized;
		static Dictionary<string, object> seed;

		public static bool IsInitialized { get { return initialized; } }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		static Dictionary<string, object> Seed
		{
			get
			{
				if (seed == null)
					seed = (Dictionary<string, object>)ParseStore.ToObject(JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "stubs", "Facebook", "friends.json"))).RootElement);
				return seed;
			}
		}
		static Dictionary<string, object> Me { get { return (Dictionary<string, object>)Seed["me"]; } }
		static List<Dictionary<string, object>> Friends { get { return ((List<object>)Seed["friends"]).Cast<Dictionary<string, object>>().ToList(); } }

		public static void Init(InitDelegate onInitComplete)
		{
			// The callback runs before Init returns, whereas the SDK completes its initialization
			// asynchronously.
			initialized = true;
			if (ParseStore.Class("_FacebookSeed").Count == 0)
				LaySeed();
			if (onInitComplete != null)
				onInitComplete();
		}

		/// <summary>The friends' Parse users, and each request they sent the player: Facebook's record and the game's.</summary>
		static void LaySeed()
		{
			foreach (Dictionary<string, object> f in Friends)
			{
				ParseUser user = new ParseUser();
				user.Username = (string)f["name"];
				user["authData"] = new Dictionary<string, object> { { "facebook", new Dictionary<string, object> { { "id", f["id"] } } } };
				user["facebookId"] = f["id"];
				user["pictureURL"] = f["picture"];
				user["scores"] = f["scores"];
				user["unlockedLevels"] = f["unlockedLevels"];
				user.SaveAsync();
			}
			foreach (Dictionary<string, object> r in (List<object>)Seed["requests"])
			{
				string requestId = r["id"] + "_" + Me["id"];
				Dictionary<string, object> from = Friends.First(f => (string)f["id"] == (string)r["from"]);
				ParseStore.Class("_FacebookAppRequest")[requestId] = new Dictionary<string, object> { { "from", r["from"] }, { "to", Me["id"] }, { "message", r["message"] }, { "data", r["type"] } };
				ParseObject request = new ParseObject("AppRequest");
				request["requestId"] = requestId;
				request["fromId"] = r["from"];
				request["fromName"] = from["name"];
				request["toId"] = Me["id"];
				request["toName"] = Me["name"];
				request["message"] = r["message"];
				request["type"] = r["type"];
				request["quantity"] = r["quantity"];
				request.SaveAsync();
			}
			ParseStore.Class("_FacebookSeed")["seed"] = DateTime.Now.ToString("o");
			ParseStore.Save();
		}

		/// <summary>
		/// The permissions are ignored and no login dialog opens: the player is logged in at once
		/// as the seed's profile, so a login here never comes back cancelled, unlike the SDK.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			if (!initialized)
			{
				callback(new Result { Error = "FB.Init has not been called" });
				return;
			}
			ParseStore.Class("_FacebookSession")["device"] = new Dictionary<string, object> { { "userId", Me["id"] }, { "token", ParseStore.NewId() }, { "expiration", DateTime.Now.AddDays(60).ToString("o") } };
			ParseStore.Save();
			Debug.Log("[Facebook] logged in as " + Me["name"]);
			callback(new Result { ResultDictionary = new Dictionary<string, object> { { "user_id", Me["id"] } } });
		}

		public static void LogOut()
		{
			ParseStore.Class("_FacebookSession").Remove("device");
			ParseStore.Save();
			Debug.Log("[Facebook] logged out");
		}

		/// <summary>GET /me (profile), GET /me/friends (friends who play), DELETE /{request id}.</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			// Anything after '?', such as a fields list, is dropped, so each answer has fixed
			// fields, unlike the Graph API, which returns the fields asked for.
			string path = query.Split('?')[0];
			Result result = new Result();
			if (!IsLoggedIn)
				result.Error = "not logged in";
			else if (method == HttpMethod.GET && path == "/me")
				result.ResultDictionary = new Dictionary<string, object> { { "id", Me["id"] }, { "name", Me["name"] }, { "gender", Me["gender"] }, { "birthday", Me["birthday"] },
					{ "picture", new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", Me["picture"] } } } } } };
			else if (method == HttpMethod.GET && path == "/me/friends")
				result.ResultDictionary = new Dictionary<string, object> { { "data", Friends.Select(f => (object)new Dictionary<string, object> { { "id", f["id"] }, { "name", f["name"] } }).ToList() } };
			else if (method == HttpMethod.DELETE && ParseStore.Class("_FacebookAppRequest").Remove(path.TrimStart('/')))
			{
				ParseStore.Save();
				result.ResultDictionary = new Dictionary<string, object> { { "success", true } };
			}
			else
				result.Error = "unsupported or unknown: " + method + " " + query;
			callback(result);
		}

		/// <summary>One request to each of the given friends, kept under "requestId_friendId"; with no one to send it to, the dialog is cancelled.</summary>
		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			// The given recipients are used as they stand; filters, excludeIds, maxRecipients and
			// title are ignored, and no friend selector opens when none are given, unlike the
			// SDK's request dialog.
			List<string> recipients = to == null ? new List<string>() : to.ToList();
			Result result = new Result { To = recipients };
			if (!IsLoggedIn)
				result.Error = "not logged in";
			else if (recipients.Count == 0)
				result.Cancelled = true;
			else
			{
				result.RequestID = ParseStore.NewId();
				foreach (string friendId in recipients)
					ParseStore.Class("_FacebookAppRequest")[result.RequestID + "_" + friendId] = new Dictionary<string, object> { { "from", Me["id"] }, { "to", friendId }, { "message", message }, { "data", data } };
				ParseStore.Save();
				Debug.Log("[Facebook] app request '" + data + "' to " + string.Join(", ", recipients) + ": " + message);
			}
			if (callback != null)
				callback(result);
		}

		/// <summary>
		/// No share dialog opens and nothing is posted: the post id is made up and the post is only
		/// logged, unlike the SDK.
		/// </summary>
		public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
		{
			Result result = new Result();
			if (!IsLoggedIn)
				result.Error = "not logged in";
			else
			{
				result.ResultDictionary = new Dictionary<string, object> { { "id", Me["id"] + "_" + ParseStore.NewId() } };
				Debug.Log("[Facebook] feed post: " + linkName + " | " + linkCaption + " | " + linkDescription);
			}
			if (callback != null)
				callback(result);
		}
	}
}
