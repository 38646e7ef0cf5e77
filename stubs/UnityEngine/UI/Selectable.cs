// Stands in for the Unity engine: UnityEngine.UI.Selectable.
namespace UnityEngine.UI
{
	public partial class Selectable : MonoBehaviour
	{
		public bool interactable = true;

		/// <summary>Whether a touch reaches it: interactable, enabled and on an active object.</summary>
		public bool IsInteractable()
		{
			return interactable && isActiveAndEnabled;
		}
	}
}
