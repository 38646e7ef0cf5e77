// Stands in for the Unity engine: UnityEngine.Camera, orthographic, looking along +z without rotation, filling the Screen.
namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		/// <summary>The first enabled camera on an active object.</summary>
		public static Camera main
		{
			get
			{
				// Any enabled camera on an active object is returned here, whatever its tag,
				// unlike Unity, which takes only one tagged MainCamera.
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled)
						return c;
				return null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float halfHeight = orthographicSize, halfWidth = orthographicSize * aspect;
			return new Vector3((position.x - c.x + halfWidth) / (2f * halfWidth), (position.y - c.y + halfHeight) / (2f * halfHeight), position.z - c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float halfHeight = orthographicSize, halfWidth = orthographicSize * aspect;
			return new Vector3(c.x + (position.x - 0.5f) * 2f * halfWidth, c.y + (position.y - 0.5f) * 2f * halfHeight, c.z + position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}
	}
}
