// Stands in for the SimpleJSON library's JSONArray.
using System.Collections.Generic;

namespace SimpleJSON
{
	/// <summary>A JSON array; an index out of range gives the null node.</summary>
	public class JSONArray : JSONNode
	{
		List<JSONNode> items = new List<JSONNode>();

		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex] : new JSONNode(); }
		}

		public override int Count { get { return items.Count; } }

		internal void Add(JSONNode item)
		{
			items.Add(item);
		}
	}
}
