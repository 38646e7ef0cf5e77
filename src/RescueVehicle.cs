/*
 * Brings an ambulance or fire engine up from behind the player. Activate places it far left of the
 * camera; it then runs just above the player's speed until near the screen and accelerates every
 * frame after that. While still far behind, it follows the player's lane. Once past the camera's
 * right edge it deactivates, credits a quest if the player is alive, and lets passenger generation
 * resume.
 */
using UnityEngine;
using System.Collections;

public class RescueVehicle : Obstacle
{
	public Transform[] wheelsTransform;
	public float speed;
	public float speedCoefficient;
	public Transform tyresRTransform;
	public Transform tyresLTransform;

	VehicleState state = VehicleState.OutOfTheScreen;
	bool changingLane = false;
	bool isInScene = false;
	float changeLineTime = 0;
	int nextLine = 0;
	float maxDistance = 0;
	float fixedSpeed = 0;
	bool inscreen = false;

	[ContextMenu("Activate")]
	void activate()
	{
		Activate (2);
	}

	public void Activate(int lane)
	{
		inscreen = false;
		checkForDeactiveFromBehind = false;
		nextLine = Lane = lane;
		// Speed is floored at normalSpeed, and the spawn distance is s*(12 - 2s/5): s of 10 or 20
		// gives 80 units, and s of 15 gives 90.
		float currentSpeed = GameManager.instance.playerMoveForward.speed;
		if( currentSpeed < GameManager.instance.playerMoveForward.normalSpeed)
			currentSpeed = GameManager.instance.playerMoveForward.normalSpeed;
		maxDistance = currentSpeed * (12 - (2 * currentSpeed / 5));
		float activePos = GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMin - maxDistance;
		fixedSpeed = speed;
		state = VehicleState.OutOfTheScreen;
		isInScene = false;

		GameManager.instance.GetDangerIndicator().Activate(this);

		SoundManager.instance.PlayRescueVehicleSiren ();

		Activate (activePos, lane);

		if (GameManager.instance.gameMode != GameMode.Football)
		{
			StartCoroutine("PlaySound");
		}
	}

	/// <summary>
	/// Unlike lane obstacles, this never calls SetLastX, so laneLastX is left untouched.
	/// </summary>
	public override void SetPosition (Vector3 position)
	{
		position.x -= leftX;
		position.y -= 0.25f;
		position.z += 0.1f;
		position.x += GameManager.instance.generationOffset;
		myTransform.position = position;
	}

	void Update()
	{
		if (state != VehicleState.Stopped) {
			if (!inscreen) {
				if (myTransform.position.x + rightX > GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMin - 15) {
					inscreen = true;
				}
				// Until its right edge comes within 15 units of the camera's left edge, fixedSpeed
				// stays 1 above the player's speed.
				fixedSpeed = GameManager.instance.playerMoveForward.speed + 1f;
			} else {
				// Once in view it gains 0.02 per frame, so its acceleration depends on the frame
				// rate.
				fixedSpeed += 0.02f;		
			}
		}
		float amount = Time.deltaTime * fixedSpeed * speedCoefficient;
		myTransform.position += new Vector3 (amount, 0);

		tyresRTransform.Rotate(0, 0, -1 * amount * GameManager.instance.playerMoveForward.wheelRotationRatio);
		tyresLTransform.Rotate(0, 0, -1 * amount * GameManager.instance.playerMoveForward.wheelRotationRatio);

		float difference = myTransform.position.x - GameManager.instance.cameraManager.cameraInfo.cameraTransform.position.x;
		difference = Mathf.Abs(difference);
		if(difference == 0){
			SoundManager.instance.SetRescueVehicleSirenVolume(1.0f);
		}
		else{
			SoundManager.instance.SetRescueVehicleSirenVolume(Mathf.Clamp01(10.0f/difference));
		}

		// While more than 20 units behind the camera, it moves to the player's lane only after the
		// player has held that lane for 0.5 seconds; each lane change by the player restarts the
		// wait.
		if (myTransform.position.x + rightX < GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMin - 20)
		{
			if( nextLine != GameManager.instance.GetPlayerLane())
			{
				changeLineTime = Time.time + .5f;
				nextLine = GameManager.instance.GetPlayerLane();
			}
			if( nextLine != Lane && Time.time >= changeLineTime)
			{
				Lane = nextLine;
				Vector3 newPos = GameManager.instance.GetLanePosition( Lane);
				// SetPosition shifts x by leftX and the generation offset, so those are taken off first.
				newPos.x = myTransform.position.x + leftX - GameManager.instance.generationOffset;
				SetPosition( newPos);
			}
		}
		else if( ! isInScene)
		{
			isInScene = true;
		}

		float deactiveMeter = GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax + 10;
		// Removed once its left edge is 10 units past the camera's right edge.
		if( myTransform.position.x + leftX > deactiveMeter)
		{
			Deactivate();
		}
	}

	/// <summary>
	/// Besides the base deactivation, it silences the siren and, only while the player is alive,
	/// credits the avoided vehicle type.
	/// </summary>
	public void Deactivate ()
	{
		base.Deactivate ();
		SoundManager.instance.StopRescueVehicleSiren ();
		if (GameManager.instance.isAlive) {
			switch (type) {
			case ObstacleType.Ambulance:
				QuestManager.Instance.AvoidAmbulance ();
				break;
			case ObstacleType.FireEngine:
				QuestManager.Instance.AvoidFireTruck ();
				break;
			}
		}
		StopAllCoroutines ();
		// Undoes the PauseGenerating that StreetCarsManager issued when it scheduled this vehicle.
		GameManager.instance.passengerGenerator.ResumeGenerating ();
		myGameObject.SetActive(false);
	}

	public override void Interact ()
	{
		// Once stopped, the vehicle stays put until the next Activate resets its state.
		state = VehicleState.Stopped;
		fixedSpeed = 0;
		SoundManager.instance.StopRescueVehicleSiren ();
	}

	/// <summary>
	/// Same-lane overlap test. Checking each endpoint of one span against the other catches partial
	/// overlap and containment either way; bike 3..5 against vehicle 4..8 is caught by the bike's
	/// end.
	/// </summary>
	public bool IsInContactArea(int lane, float bikeStartX, float bikeEndX)
	{
		if( lane != Lane)
			return false;

		float ambulStartX = myTransform.position.x + leftX;
		float ambulEndX = myTransform.position.x + rightX;

		if( MathHelper.IsInRange(bikeStartX, ambulStartX, ambulEndX))
			return true;
		if( MathHelper.IsInRange(bikeEndX, ambulStartX, ambulEndX))
			return true;

		if( MathHelper.IsInRange(ambulStartX, bikeStartX, bikeEndX))
			return true;
		if( MathHelper.IsInRange(ambulEndX, bikeStartX, bikeEndX))
			return true;
		return false;
	}

	IEnumerator PlaySound()
	{
		// Waits 2 seconds, skips the sound in Police mode, and is never started in Football mode.
		yield return new WaitForSeconds(2f);

		if(GameManager.instance.gameMode != GameMode.Police)
		SoundManager.instance.PlayAmbulanceSound();
	}
}
