// Stands in for the Unity engine: UnityEngine.Physics2D, the point query that touch hit tests use.
namespace UnityEngine
{
	public partial class Physics2D
	{
		/// <summary>The first active, enabled 2D collider containing the world point, or null.</summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			foreach (GameObject go in EngineHost.objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is Collider2D col && col.enabled && !col.destroyed && col.OverlapPoint(point)) return col;
			}
			return null;
		}
	}
}
