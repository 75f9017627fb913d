// Stand-in for Parse.ParseAnalytics (Parse Unity SDK 1.x): app opens and custom events are logged.
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Parse
{
	/// <summary>
	/// Only logs; the SDK sends each event to the Parse server.
	/// </summary>
	public static class ParseAnalytics
	{
		public static Task TrackAppOpenedAsync()
		{
			Debug.Log("[ParseAnalytics] app opened");
			return Task.CompletedTask;
		}

		public static Task TrackEventAsync(string name)
		{
			Debug.Log("[ParseAnalytics] " + name);
			return Task.CompletedTask;
		}

		public static Task TrackEventAsync(string name, IDictionary<string, string> dimensions)
		{
			List<string> parts = new List<string>();
			foreach (KeyValuePair<string, string> d in dimensions) parts.Add(d.Key + "=" + d.Value);
			Debug.Log("[ParseAnalytics] " + name + " " + string.Join(", ", parts));
			return Task.CompletedTask;
		}
	}
}
