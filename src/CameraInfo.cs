using UnityEngine;

/// <summary>
/// The game camera and the part of the world it shows.
/// </summary>
[System.Serializable]
public class CameraInfo
{
	public Camera camera;
	public Transform cameraTransform;

	/// <summary>
	/// The world rectangle the orthographic camera shows, from its current position.
	/// </summary>
	public Rect CameraBounds
	{
		get
		{
			float height = camera.orthographicSize * 2f;
			float width = height * camera.aspect;
			Vector3 position = cameraTransform.position;
			return new Rect(position.x - width / 2f, position.y - height / 2f, width, height);
		}
	}
}
