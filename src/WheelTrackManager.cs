using UnityEngine;

/// <summary>
/// Leaves wheel tracks on the road behind the car while it brakes below normal speed, one track
/// every trackSpacing metres, reusing the oldest track when all are down.
/// </summary>
public class WheelTrackManager : MonoBehaviour
{
	public GameObject[] tracks;
	public float trackSpacing;

	int nextTrack;
	float lastSpeed;
	float lastTrackX;

	void Start()
	{
		Reset();
	}

	void Update()
	{
		float speed = GameManager.instance.playerMoveForward.speed;
		Transform playerTransform = GameManager.instance.playerCollision.myTransform;
		float rearX = playerTransform.position.x + GameManager.instance.playerCollision.leftX;

		if (speed > 0 && speed < lastSpeed && speed < GameManager.instance.playerMoveForward.normalSpeed && rearX - lastTrackX >= trackSpacing)
		{
			tracks[nextTrack].transform.position = new Vector3(rearX, playerTransform.position.y, playerTransform.position.z + 0.1f);
			tracks[nextTrack].SetActive(true);
			nextTrack = (nextTrack + 1) % tracks.Length;
			lastTrackX = rearX;
		}
		lastSpeed = speed;
	}

	public void Reset()
	{
		for (int i = 0; i < tracks.Length; i++)
		{
			tracks[i].SetActive(false);
		}
		nextTrack = 0;
		lastSpeed = 0;
		lastTrackX = float.MinValue;
	}
}
