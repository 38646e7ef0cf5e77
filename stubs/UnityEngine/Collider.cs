// Stands in for the Unity engine: UnityEngine.Collider. Each fixed step the host sends OnTriggerEnter/Stay/Exit
// between active, enabled colliders whose world boxes overlap.
namespace UnityEngine
{
	public partial class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The world box; a plain Collider is a point at its transform.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}
}
