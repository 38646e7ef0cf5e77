// Stands in for the Unity engine: UnityEngine.EventSystems.PointerEventData, in screen pixels.
namespace UnityEngine.EventSystems
{
	public partial class PointerEventData : BaseEventData
	{
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
	}
}
