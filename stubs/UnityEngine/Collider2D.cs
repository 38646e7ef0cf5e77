// Stands in for the Unity engine: UnityEngine.Collider2D, used only for touch hit tests (Physics2D.OverlapPoint).
namespace UnityEngine
{
	public partial class Collider2D : Behaviour
	{
		/// <summary>Whether the world point lies in the collider; a plain Collider2D is a point.</summary>
		public virtual bool OverlapPoint(Vector2 point) { return (Vector2)transform.position == point; }
	}
}
