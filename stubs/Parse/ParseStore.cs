// Stand-in for the Parse server's storage (Parse Unity SDK 1.x, not an SDK type): every class of objects
// and the signed-in user, kept in one JSON file in Engine.SaveFolder so an online save outlives the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

namespace Parse
{
	internal static class ParseStore
	{
		static Dictionary<string, object> root;
		static string rootPath;
		static DateTime rootStamp;

		static string FilePath { get { return Path.Combine(Engine.SaveFolder, "parse.json"); } }

		/// <summary>The whole store: class name -> object id -> fields; read again when the file changed under it.</summary>
		static Dictionary<string, object> Root
		{
			get
			{
				string path = FilePath;
				DateTime stamp = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
				if (root == null || path != rootPath || stamp != rootStamp)
				{
					root = stamp == DateTime.MinValue ? new Dictionary<string, object>()
						: (Dictionary<string, object>)ToObject(JsonDocument.Parse(File.ReadAllText(path)).RootElement);
					rootPath = path;
					rootStamp = stamp;
				}
				return root;
			}
		}

		/// <summary>The objects of a class, by object id; each is a field dictionary.</summary>
		internal static Dictionary<string, object> Class(string className)
		{
			if (!Root.ContainsKey(className))
				Root[className] = new Dictionary<string, object>();
			return (Dictionary<string, object>)Root[className];
		}

		internal static string CurrentUserId
		{
			get { object id; return Root.TryGetValue("currentUser", out id) ? (string)id : null; }
			set { Root["currentUser"] = value; }
		}

		/// <summary>A server call: its work is done and its task completed on the next frame, as a network answer comes.</summary>
		internal static Task<T> Answer<T>(Func<T> work)
		{
			TaskCompletionSource<T> answer = new TaskCompletionSource<T>();
			ParseNetwork.Queue(() =>
			{
				try { answer.SetResult(work()); }
				catch (Exception e) { answer.SetException(e); }
			});
			return answer.Task;
		}

		internal static string NewId()
		{
			return Guid.NewGuid().ToString("N").Substring(0, 10);
		}

		internal static void Save()
		{
			Directory.CreateDirectory(Engine.SaveFolder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Root));
			rootStamp = File.GetLastWriteTimeUtc(FilePath);
		}

		/// <summary>JSON as the SDK hands it out: Dictionary, List of object, string, long, double, bool.</summary>
		internal static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = ToObject(p.Value);
					return d;
				case JsonValueKind.Array:
					List<object> l = new List<object>();
					foreach (JsonElement i in e.EnumerateArray()) l.Add(ToObject(i));
					return l;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: long n; return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}

	/// <summary>The client's link to the server: runs the queued calls in the frame loop.</summary>
	internal class ParseNetwork : MonoBehaviour
	{
		static ParseNetwork instance;
		readonly List<Action> queued = new List<Action>();

		internal static void Queue(Action call)
		{
			if (instance == null)
			{
				instance = new GameObject("ParseNetwork").AddComponent<ParseNetwork>();
				DontDestroyOnLoad(instance.gameObject);
			}
			instance.queued.Add(call);
		}

		void Update()
		{
			List<Action> calls = new List<Action>(queued);
			queued.Clear();
			foreach (Action call in calls)
				call();
		}
	}
}
