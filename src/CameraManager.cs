using UnityEngine;

/// <summary>
/// Keeps the camera level with the player along x, at the distance it starts with.
/// </summary>
public class CameraManager : MonoBehaviour
{
	public CameraInfo cameraInfo;

	Transform playerTransform;
	float offsetX;

	void Start()
	{
		playerTransform = GameManager.instance.player.transform;
		offsetX = cameraInfo.cameraTransform.position.x - playerTransform.position.x;
	}

	void Update()
	{
		Vector3 position = cameraInfo.cameraTransform.position;
		position.x = playerTransform.position.x + offsetX;
		cameraInfo.cameraTransform.position = position;
	}
}
