// Stands in for the Unity engine: UnityEngine.BoxCollider, a box of center and size in the object's scaled space.
namespace UnityEngine
{
	public partial class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 c = transform.position + Vector3.Scale(center, s);
				Vector3 z = Vector3.Scale(size, s);
				return new Bounds(c, new Vector3(System.Math.Abs(z.x), System.Math.Abs(z.y), System.Math.Abs(z.z)));
			}
		}
	}
}
