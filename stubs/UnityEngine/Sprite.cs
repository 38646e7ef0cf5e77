// Stands in for the Unity engine: UnityEngine.Sprite, a blank 100×100-pixel image at 100 pixels per unit, pivot in the middle.
namespace UnityEngine
{
	public partial class Sprite : Object
	{
		public Rect rect { get { return new Rect(0f, 0f, 100f, 100f); } }
		public float pixelsPerUnit { get { return 100f; } }
		/// <summary>In pixels from the bottom left.</summary>
		public Vector2 pivot { get { return new Vector2(50f, 50f); } }
		/// <summary>In units, around the pivot.</summary>
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)); } }
	}
}
