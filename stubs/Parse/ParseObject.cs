// Stands in for the Parse SDK's ParseObject and the Parse server's storage: objects are kept in memory for the run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Parse
{
	/// <summary>
	/// A row of a Parse class. The store holds a saved copy of each row per class name; queries
	/// hand out fresh copies, so a change reaches the store only through SaveAsync. A start or
	/// test seeds rows by saving new objects, and empties everything with ClearAll.
	/// </summary>
	public class ParseObject
	{
		static Dictionary<string, List<ParseObject>> store = new Dictionary<string, List<ParseObject>>();
		static int lastObjectId;

		internal string className;
		internal string objectId;
		internal Dictionary<string, object> fields = new Dictionary<string, object>();
		Dictionary<string, long> increments = new Dictionary<string, long>();

		public ParseObject(string className)
		{
			this.className = className;
		}

		public object this[string key]
		{
			get { return fields[key]; }
			set { fields[key] = value; }
		}

		public T Get<T>(string key)
		{
			object value = fields[key];
			if (value is T)
				return (T)value;
			return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}

		/// <summary>Adds amount to the number at key; the save adds it to the stored number, whatever others saved since.</summary>
		public void Increment(string key, long amount)
		{
			long pending;
			increments.TryGetValue(key, out pending);
			increments[key] = pending + amount;
			fields[key] = Number(fields, key) + amount;
		}

		public Task SaveAsync()
		{
			List<ParseObject> rows = Rows(className);
			if (objectId == null)
			{
				increments.Clear();
				objectId = (++lastObjectId).ToString(CultureInfo.InvariantCulture);
				ParseObject row = new ParseObject(className);
				row.CopyFrom(this);
				rows.Add(row);
				return Task.CompletedTask;
			}
			ParseObject saved = rows.Find(r => r.objectId == objectId);
			if (saved == null)
				return Task.FromException(new ParseException(101, "Object not found for update."));
			foreach (KeyValuePair<string, long> increment in increments)
				fields[increment.Key] = Number(saved.fields, increment.Key) + increment.Value;
			increments.Clear();
			saved.CopyFrom(this);
			return Task.CompletedTask;
		}

		public Task DeleteAsync()
		{
			Rows(className).RemoveAll(r => r.objectId == objectId);
			return Task.CompletedTask;
		}

		public static ParseQuery<ParseObject> GetQuery(string className)
		{
			return new ParseQuery<ParseObject>(className);
		}

		/// <summary>Empties the store and logs the current user out.</summary>
		public static void ClearAll()
		{
			store.Clear();
			ParseUser.CurrentUser = null;
		}

		internal static List<ParseObject> Rows(string className)
		{
			List<ParseObject> rows;
			if (!store.TryGetValue(className, out rows))
			{
				rows = new List<ParseObject>();
				store[className] = rows;
			}
			return rows;
		}

		static long Number(Dictionary<string, object> values, string key)
		{
			object value;
			return values.TryGetValue(key, out value) && value != null ? Convert.ToInt64(value, CultureInfo.InvariantCulture) : 0;
		}

		internal void CopyFrom(ParseObject source)
		{
			objectId = source.objectId;
			fields = new Dictionary<string, object>(source.fields);
		}
	}
}
