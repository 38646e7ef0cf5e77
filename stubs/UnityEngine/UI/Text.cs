// Stands in for the Unity engine: UnityEngine.UI.Text, the string a label shows.
namespace UnityEngine.UI
{
	public partial class Text : Graphic
	{
		public string text = "";
	}
}
