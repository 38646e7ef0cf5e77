// Stands in for the SimpleJSON library's JSONData (a string, number or bool).
namespace SimpleJSON
{
	/// <summary>A string, number or bool, kept as its text: numbers as written, bools as "true"/"false".</summary>
	public class JSONData : JSONNode
	{
		string value;

		internal JSONData(string aData)
		{
			value = aData;
		}

		public override string Value { get { return value; } }
	}
}
