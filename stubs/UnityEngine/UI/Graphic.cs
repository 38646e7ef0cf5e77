// Stands in for the Unity engine: UnityEngine.UI.Graphic; nothing is drawn, the colour and size are kept.
namespace UnityEngine.UI
{
	public abstract partial class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		public virtual void SetNativeSize()
		{
		}
	}
}
