// Stand-in for Parse.ParseObject (Parse Unity SDK 1.x): an object of a class with its fields, kept in the
// store (ParseStore); SaveAsync and DeleteAsync write the store at once and hand back a finished task.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject
	{
		readonly string className;
		string objectId;
		DateTime? createdAt;
		Dictionary<string, object> fields = new Dictionary<string, object>();

		public ParseObject(string className)
		{
			this.className = className;
		}

		public string ObjectId { get { return objectId; } }
		public DateTime? CreatedAt { get { return createdAt; } }

		/// <summary>A missing key throws KeyNotFoundException, as in the SDK.</summary>
		public object this[string key]
		{
			get { return fields[key]; }
			set { fields[key] = value; }
		}

		public bool ContainsKey(string key)
		{
			return fields.ContainsKey(key);
		}

		public T Get<T>(string key)
		{
			object value = this[key];
			return value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}

		public Task SaveAsync()
		{
			if (objectId == null)
			{
				objectId = ParseStore.NewId();
				createdAt = DateTime.Now;
			}
			Dictionary<string, object> record = new Dictionary<string, object>(fields);
			record["createdAt"] = createdAt.Value.ToString("o");
			ParseStore.Class(className)[objectId] = record;
			ParseStore.Save();
			return Task.CompletedTask;
		}

		public Task DeleteAsync()
		{
			ParseStore.Class(className).Remove(objectId);
			ParseStore.Save();
			return Task.CompletedTask;
		}

		public static ParseQuery<ParseObject> GetQuery(string className)
		{
			return new ParseQuery<ParseObject>(className);
		}

		/// <summary>A new instance holding a stored object's fields.</summary>
		internal static ParseObject FromStore(string className, string objectId, Dictionary<string, object> record)
		{
			ParseObject o = className == "_User" ? new ParseUser() : new ParseObject(className);
			o.objectId = objectId;
			o.fields = new Dictionary<string, object>(record);
			o.createdAt = DateTime.Parse((string)o.fields["createdAt"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			o.fields.Remove("createdAt");
			return o;
		}
	}
}
