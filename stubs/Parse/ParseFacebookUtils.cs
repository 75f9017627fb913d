// Stand-in for Parse.ParseFacebookUtils (Parse Unity SDK 1.x): signs a Facebook user in to Parse, signing it
// up first when no user holds that Facebook id; the user becomes the current user.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
	public static class ParseFacebookUtils
	{
		public static Task<ParseUser> LogInAsync(string userId, string accessToken, DateTime expiration)
		{
			return ParseStore.Answer(() => LogIn(userId, accessToken, expiration));
		}

		static ParseUser LogIn(string userId, string accessToken, DateTime expiration)
		{
			string id = null;
			foreach (KeyValuePair<string, object> o in ParseStore.Class("_User"))
			{
				Dictionary<string, object> record = (Dictionary<string, object>)o.Value;
				if (record.ContainsKey("authData") && (string)((Dictionary<string, object>)((Dictionary<string, object>)record["authData"])["facebook"])["id"] == userId)
					id = o.Key;
			}
			if (id == null)
			{
				ParseUser user = new ParseUser();
				user.Username = ParseStore.NewId();
				user["authData"] = new Dictionary<string, object> { { "facebook", new Dictionary<string, object> { { "id", userId }, { "access_token", accessToken }, { "expiration_date", expiration.ToString("o") } } } };
				user.SaveAsync();
				id = user.ObjectId;
			}
			ParseStore.CurrentUserId = id;
			ParseStore.Save();
			return ParseUser.CurrentUser;
		}
	}
}
