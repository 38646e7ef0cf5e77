// Stands in for the SimpleJSON library's JSONClass (a JSON object).
using System.Collections.Generic;

namespace SimpleJSON
{
	/// <summary>A JSON object; a missing key gives the null node.</summary>
	public class JSONClass : JSONNode
	{
		Dictionary<string, JSONNode> members = new Dictionary<string, JSONNode>();

		public override JSONNode this[string aKey]
		{
			get
			{
				JSONNode node;
				return members.TryGetValue(aKey, out node) ? node : new JSONNode();
			}
		}

		public override int Count { get { return members.Count; } }

		internal void Add(string key, JSONNode value)
		{
			members[key] = value;
		}
	}
}
