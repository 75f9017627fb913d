// Stand-in for Parse.ParseUser (Parse Unity SDK 1.x): the signed-in user, kept on this device (the store's
// current user) until LogOutAsync, and the users query.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseUser : ParseObject
	{
		static ParseUser current;

		public ParseUser() : base("_User")
		{
		}

		public string Username
		{
			get { return ContainsKey("username") ? (string)this["username"] : null; }
			set { this["username"] = value; }
		}

		public static ParseUser CurrentUser
		{
			get
			{
				string id = ParseStore.CurrentUserId;
				if (id == null)
					return null;
				if (current == null || current.ObjectId != id)
					current = (ParseUser)FromStore("_User", id, (Dictionary<string, object>)ParseStore.Class("_User")[id]);
				return current;
			}
		}

		public static ParseQuery<ParseUser> Query { get { return new ParseQuery<ParseUser>("_User"); } }

		public static Task LogOutAsync()
		{
			return ParseStore.Answer(() =>
			{
				current = null;
				ParseStore.CurrentUserId = null;
				ParseStore.Save();
				return true;
			});
		}
	}
}
