// Stands in for the Parse SDK's ParseQuery<T> and the server's query answering, over the in-memory store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
	/// <summary>A query on one class: each Where/Order/Limit gives a new query with that added.</summary>
	public class ParseQuery<T> where T : ParseObject
	{
		string className;
		List<Func<ParseObject, bool>> constraints = new List<Func<ParseObject, bool>>();
		string orderKey;
		bool descending;
		int limit = -1;

		internal ParseQuery(string className)
		{
			this.className = className;
		}

		ParseQuery<T> With(Func<ParseObject, bool> constraint)
		{
			ParseQuery<T> query = (ParseQuery<T>)MemberwiseClone();
			query.constraints = new List<Func<ParseObject, bool>>(constraints);
			if (constraint != null)
				query.constraints.Add(constraint);
			return query;
		}

		public ParseQuery<T> WhereEqualTo(string key, object value)
		{
			return With(o => o.fields.ContainsKey(key) && Compare(o.fields[key], value) == 0);
		}

		public ParseQuery<T> WhereExists(string key)
		{
			return With(o => o.fields.ContainsKey(key) && o.fields[key] != null);
		}

		public ParseQuery<T> WhereGreaterThan(string key, object value)
		{
			return With(o => o.fields.ContainsKey(key) && o.fields[key] != null && Compare(o.fields[key], value) > 0);
		}

		public ParseQuery<T> WhereLessThan(string key, object value)
		{
			return With(o => o.fields.ContainsKey(key) && o.fields[key] != null && Compare(o.fields[key], value) < 0);
		}

		public ParseQuery<T> OrderBy(string key)
		{
			ParseQuery<T> query = With(null);
			query.orderKey = key;
			query.descending = false;
			return query;
		}

		public ParseQuery<T> OrderByDescending(string key)
		{
			ParseQuery<T> query = OrderBy(key);
			query.descending = true;
			return query;
		}

		public ParseQuery<T> Limit(int count)
		{
			ParseQuery<T> query = With(null);
			query.limit = count;
			return query;
		}

		public Task<IEnumerable<T>> FindAsync()
		{
			IEnumerable<ParseObject> rows = Matching();
			if (orderKey != null)
			{
				string key = orderKey;
				Func<ParseObject, object> value = o => o.fields.ContainsKey(key) ? o.fields[key] : null;
				Comparer<object> comparer = Comparer<object>.Create(CompareMissingFirst);
				rows = descending ? rows.OrderByDescending(value, comparer) : rows.OrderBy(value, comparer);
			}
			if (limit >= 0)
				rows = rows.Take(limit);

			List<T> found = new List<T>();
			foreach (ParseObject row in rows)
			{
				ParseObject copy = new ParseObject(className);
				copy.CopyFrom(row);
				found.Add((T)copy);
			}
			return Task.FromResult<IEnumerable<T>>(found);
		}

		public Task<int> CountAsync()
		{
			return Task.FromResult(Matching().Count());
		}

		List<ParseObject> Matching()
		{
			return ParseObject.Rows(className).Where(o => constraints.All(c => c(o))).ToList();
		}

		static int CompareMissingFirst(object a, object b)
		{
			if (a == null || b == null)
				return (a == null ? 0 : 1) - (b == null ? 0 : 1);
			return Compare(a, b);
		}

		static int Compare(object a, object b)
		{
			if (IsNumber(a) && IsNumber(b))
				return Convert.ToDouble(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDouble(b, CultureInfo.InvariantCulture));
			if (Equals(a, b))
				return 0;
			return string.CompareOrdinal(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture)) < 0 ? -1 : 1;
		}

		static bool IsNumber(object o)
		{
			return o is int || o is long || o is short || o is byte || o is float || o is double || o is decimal;
		}
	}
}
