// Stands in for the Unity engine: UnityEngine.EventSystems.BaseEventData.
namespace UnityEngine.EventSystems
{
	public partial class BaseEventData
	{
		public bool used { get; private set; }

		public void Use()
		{
			used = true;
		}
	}
}
