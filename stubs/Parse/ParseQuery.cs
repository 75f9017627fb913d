// Stand-in for Parse.ParseQuery<T> (Parse Unity SDK 1.x): the conditions the game uses, run over the store;
// each Where gives a new query, as in the SDK.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseQuery<T> where T : ParseObject
	{
		readonly string className;
		readonly List<Func<Dictionary<string, object>, bool>> conditions;

		internal ParseQuery(string className) : this(className, new List<Func<Dictionary<string, object>, bool>>())
		{
		}

		ParseQuery(string className, List<Func<Dictionary<string, object>, bool>> conditions)
		{
			this.className = className;
			this.conditions = conditions;
		}

		ParseQuery<T> With(Func<Dictionary<string, object>, bool> condition)
		{
			return new ParseQuery<T>(className, new List<Func<Dictionary<string, object>, bool>>(conditions) { condition });
		}

		public ParseQuery<T> WhereEqualTo(string key, object value)
		{
			return With(r => r.ContainsKey(key) && Equals(r[key], value));
		}

		public ParseQuery<T> WhereContainedIn<TIn>(string key, IEnumerable<TIn> values)
		{
			List<object> list = values.Cast<object>().ToList();
			return With(r => r.ContainsKey(key) && list.Contains(r[key]));
		}

		/// <summary>
		/// Filters the local store at once and hands back a finished task, while the SDK's
		/// FindAsync asks the Parse server.
		/// </summary>
		public Task<IEnumerable<T>> FindAsync()
		{
			List<T> found = new List<T>();
			foreach (KeyValuePair<string, object> o in ParseStore.Class(className))
			{
				Dictionary<string, object> record = (Dictionary<string, object>)o.Value;
				if (conditions.All(c => c(record)))
					found.Add((T)ParseObject.FromStore(className, o.Key, record));
			}
			return Task.FromResult<IEnumerable<T>>(found);
		}
	}
}
