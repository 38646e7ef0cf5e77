using UnityEngine;

/// <summary>
/// Moves the player between the lanes of GameManager.lines, 0 at the top. A lane change plays the
/// animator's LaneUp or LaneDown trigger and slides the car over laneChangeTime, keeping the
/// height and depth it started with above its lane.
/// </summary>
public class PlayerMoveLinesWithAnimation : MonoBehaviour
{
	public int currentLane;
	public float laneChangeTime = 0.2f;

	int startLane;
	Vector3 laneOffset;
	Vector3 fromPosition;
	float changeAmount = 1;
	Transform myTransform;
	Animator myAnimator;

	void Start()
	{
		myTransform = transform;
		myAnimator = GetComponent<Animator>();
		startLane = currentLane;
		laneOffset = myTransform.position - GameManager.instance.GetLanePosition(currentLane);
	}

	void Update()
	{
		if (changeAmount < 1)
		{
			changeAmount = Mathf.Min(1, changeAmount + Time.deltaTime / laneChangeTime);
			Vector3 target = GameManager.instance.GetLanePosition(currentLane) + laneOffset;
			Vector3 position = myTransform.position;
			position.y = Mathf.Lerp(fromPosition.y, target.y, changeAmount);
			position.z = Mathf.Lerp(fromPosition.z, target.z, changeAmount);
			myTransform.position = position;
		}
	}

	public void ChangeLaneUp()
	{
		if (GameManager.instance.isAlive && currentLane > 0)
		{
			ChangeLane(currentLane - 1, Direction.Up, "LaneUp");
		}
	}

	public void ChangeLaneDown()
	{
		if (GameManager.instance.isAlive && currentLane < GameManager.instance.lines.Length - 1)
		{
			ChangeLane(currentLane + 1, Direction.Down, "LaneDown");
		}
	}

	/// <summary>
	/// The near miss is judged against the lane just left, and pedestrians in the new lane are
	/// scared.
	/// </summary>
	void ChangeLane(int lane, Direction direction, string trigger)
	{
		int lastLane = currentLane;
		currentLane = lane;
		fromPosition = myTransform.position;
		changeAmount = 0;
		myAnimator.SetTrigger(trigger);

		GameManager.instance.playerCollision.CheckNearMiss(direction, lastLane);
		GameManager.instance.playerCollision.CheckScaredPassenger(currentLane);
	}

	/// <summary>
	/// Back to the starting lane at once; x is left to PlayerMoveForward.
	/// </summary>
	public void ResetPosition()
	{
		currentLane = startLane;
		changeAmount = 1;
		Vector3 target = GameManager.instance.GetLanePosition(currentLane) + laneOffset;
		Vector3 position = myTransform.position;
		position.y = target.y;
		position.z = target.z;
		myTransform.position = position;
	}
}
