/*
 * Runs the police car. It is placed like other lane obstacles and waits for StartChase. Once it
 * has dropped 4.5 units behind the camera's left edge, it chases and paces itself against the
 * player's speed each frame. If the player stops, it moves beside the player, brakes along the
 * player's brake curve and ends the game through CaughtPlayer. If it instead falls escapeMeter
 * behind, it counts as escaped. A coroutine toggles the siren sprite, and siren volume follows the
 * distance to the camera.
 */
using UnityEngine;
using System.Collections;

public class Police : Obstacle
{
	public Transform tyresRTransform;
	public Transform tyresLTransform;

	float chaseSpeed = 0;

	bool setLaneAfterActivate = false;
	bool enteredToChasingZone = false;

	float currentSpeed = 0;

	public bool shouldChase = false;
	public bool isChasing = false;
	public float chasingAddSpeed = 0;
	public float escapeMeter = 0;
	public bool hasCaughtPlayer = false;
	bool braking = false;
	float speedStartedBraking = 0;
	float brakeAmount = 0;
	float brakePiece = 0;
	public float checkForPlayerDistance;
	public float stoppingTime;

	bool isLayi = false;
	bool isNearMiss = false;

	[Header("Lights")]
	public float lightChangeTime = 0;
	public SpriteRenderer sirenLight;
	public LightState currentLightState;
	bool lightNotStarted = false;

	protected void Start ()
	{
		base.Start();

		chaseSpeed = GameManager.instance.playerMoveForward.normalSpeed + (GameManager.instance.playerMoveForward.topSpeed - GameManager.instance.playerMoveForward.normalSpeed) / 2f;
		isChasing = false;
		shouldChase = false;
		isLayi = false;
		isNearMiss = false;
	}

	public override void SetPosition (Vector3 position)
	{
		position.x -= leftX;
		position.y -= 0.05f;
		position.z -= 0.3f;
		position.x += GameManager.instance.generationOffset;
		myTransform.position = position;
		SetLastX ();
	}

	public override void Activating ()
	{
		base.Activating ();

		// Outside Police mode the HUD shows a police-present banner; Deactivating moves it back
		// out.
		if (GameManager.instance.gameMode != GameMode.Police) {
			GameManager.instance.hudManager.policePresent.gameObject.SetActive (true);
			GameManager.instance.hudManager.policePresent.MoveIn ();
		}

		isChasing = false;
		shouldChase = false;
		hasCaughtPlayer = false;
		SetRandomLight ();
		// Activating runs before Activate enables the object, and Unity cannot start a coroutine
		// on an inactive object, so the light cycle starts from the next Update.
		lightNotStarted = true;

		SoundManager.instance.PlayDriverSound("SightingPolice");
	}

	public override void Deactivating ()
	{
		base.Deactivating ();

		StopCoroutine ("LightStateChanger");

		GameManager.instance.hudManager.policePresent.MoveOut ();
	}

	protected void Update ()
	{
		if (lightNotStarted) {
			lightNotStarted = false;
			StartCoroutine ("LightStateChanger");
		}
		// The chase needs StartChase first, then begins once the car's right edge is 4.5 units
		// left of the camera's left edge, so it always starts from behind.
		if (!isChasing && shouldChase) {
			if (myTransform.position.x + rightX + 4.5f < GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMin)
			{
				SetVolume ();
				GameManager.instance.GetDangerIndicator().Activate(this);
				isChasing = true;
				StartCoroutine("PlayPoliceStopOrderSound");
			}
		}
		if (isChasing) {
			{
				SetVolume();
				// A stopped player starts the arrest. The isAlive branch clears isAlive itself, so
				// the lane move and speed reset happen on the first such frame only.
				if( GameManager.instance.playerMoveForward.speed == 0)
				{
					if( ! braking)
					{
						if( GameManager.instance.isAlive)
						{
							SoundManager.instance.StopRescueVehicleSiren();
							// Takes the next lane number, wrapping 4 back to 2: player lane 1
							// gives 2, and player lane 3 gives 2.
							int nextLane = GameManager.instance.playerMoveLines.currentLane + 1;
							if( nextLane == 4) nextLane = 2;
							Vector3 newPos = GameManager.instance.GetLanePosition(nextLane);
							// Cancels SetPosition's own shifts so x stays put. With x 50, leftX -2
							// and offset 3 this gives 45, and SetPosition brings it back to 50.
							newPos.x = myTransform.position.x + leftX - GameManager.instance.generationOffset;
							SetPosition(newPos);

							myTransform.localScale = new Vector3(GameManager.instance.laneScales[Lane] * defaultScale.x, GameManager.instance.laneScales[Lane] * defaultScale.y, 1);

							GameManager.instance.playerMoveForward.SwitchOffAnimation();
							GameManager.instance.isAlive = false;
							currentSpeed = GameManager.instance.playerMoveForward.normalSpeed;
						}
						// Braking starts once the gap from the police's right edge to the player's
						// left edge is under checkForPlayerDistance.
						float playerFront = GameManager.instance.playerCollision.myTransform.position.x + GameManager.instance.playerCollision.leftX;
						if( playerFront - (myTransform.position.x + rightX) < checkForPlayerDistance)
						{
							StartBraking();
						}
					}
					if( currentSpeed != 0)
					{
						if( braking)
						{
							// brakeAmount grows by brakePiece per frame and is pinned at 1. Speed
							// is the start speed times one minus the curve value, so a start of 10
							// at curve 0.3 gives 7.
							if( brakeAmount < 1)
							{
								brakeAmount += brakePiece;
							}
							else if( brakeAmount != 1)
							{		
								brakeAmount = 1;
							}
							currentSpeed = speedStartedBraking - GameManager.instance.playerMoveForward.brakeCurve.Evaluate( brakeAmount) * speedStartedBraking;
						}
					}
					else
					{
						CaughtPlayer();
					}
				}
				else if( GameManager.instance.playerMoveForward.AdditionalSpeed <= 0)
				{
					// When the player is not boosting, the police matches the player's speed
					// within 4.5 units of the camera's left edge; further back it adds
					// chasingAddSpeed to close in.
					if( myTransform.position.x + rightX >= GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMin - 4.5f)
					{
						currentSpeed = GameManager.instance.playerMoveForward.speed;
					}
					else
					{
						currentSpeed = GameManager.instance.playerMoveForward.speed + chasingAddSpeed;
					}
				}
				else 
				{
					// While the player boosts, the police subtracts AdditionalSpeed from the
					// player's speed, so the boost opens the gap.
					currentSpeed = GameManager.instance.playerMoveForward.speed - GameManager.instance.playerMoveForward.AdditionalSpeed;
				}

				Vector3 posAmount = Vector3.right * Time.deltaTime * currentSpeed;
				myTransform.position += posAmount;

				tyresRTransform.Rotate(0, 0, -1 * posAmount.x * GameManager.instance.playerMoveForward.wheelRotationRatio);
				tyresLTransform.Rotate(0, 0, -1 * posAmount.x * GameManager.instance.playerMoveForward.wheelRotationRatio);

				if( checkForDeactiveFromBehind)
				{
					// Falling more than escapeMeter behind the camera's left edge ends the chase
					// as an escape.
					if( myTransform.position.x + rightX < GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMin - escapeMeter)
					{
						Escaped();
					}
				}
			}
		}
		else
		{
			// Until it chases, the police is removed like any obstacle once it is 7 units behind
			// the camera.
			CheckForDeactivate( 7);
		}
	}

	void Escaped ()
	{
		StopCoroutine ("PlayPoliceStopOrderSound");
		Debug.Log ("Escaped");

		GameManager.instance.policeFines.EscapedPolice ();

		QuestManager.Instance.FleePolice ();

		Deactivate ();
	}

	void StartBraking()
	{
		// brakePiece uses this frame's deltaTime, so at a steady frame rate braking lasts about
		// stoppingTime. Example: deltaTime 0.02 and stoppingTime 2 give 0.01 per frame, or 100
		// frames.
		brakePiece = Time.deltaTime / stoppingTime;
		speedStartedBraking = GameManager.instance.playerMoveForward.normalSpeed;
		brakeAmount = 0;
		braking = true;
	}

	/// <summary>
	/// Arms the chase and keeps which offence triggered it for the fine; the call is ignored in
	/// Police mode.
	/// </summary>
	public void StartChase(bool isLayi, bool isNearMiss)
	{
		if( GameManager.instance.gameMode != GameMode.Police) {
			this.isLayi = isLayi;
			this.isNearMiss = isNearMiss;

			SoundManager.instance.PlayRescueVehicleSiren ();

			shouldChase = true;
		}
	}

	public override void Interact ()
	{
		SoundManager.instance.PlayEnvironmentSound ("Crash", false);
	}

	public void CaughtPlayer()
	{
		// hasCaughtPlayer is cleared in Activating, so the fine, quest and game over run once per
		// activation.
		if( ! hasCaughtPlayer) {
			hasCaughtPlayer = true;
			StopCoroutine ("PlayPoliceStopOrderSound");
			Debug.Log ("Player Caught by Police");

			// A Layi fine takes precedence when both flags are set.
			if (isLayi)
				GameManager.instance.policeFines.Layi ();
			else if (isNearMiss)
				GameManager.instance.policeFines.NearMiss ();

			QuestManager.Instance.GetArrested ();
			GameManager.instance.GameOver (GameOverReason.Police);
		}
	}

	public void Reset()
	{
		StopAllCoroutines ();
		isLayi = false;
		shouldChase = false;
		isChasing = false;
		braking = false;
		Deactivate ();
	}

	/// <summary>
	/// The police order plays 1.5 to 3 seconds after the chase starts, and the driver's reply
	/// follows 1 to 2 seconds later.
	/// </summary>
	IEnumerator PlayPoliceStopOrderSound()
	{
		yield return new WaitForSeconds(Random.Range(1.5f, 3f));
		SoundManager.instance.PlayPoliceSound();
		StartCoroutine("PlayDriverSoundAfterOrder");
	}

	IEnumerator PlayDriverSoundAfterOrder()
	{
		yield return new WaitForSeconds(Random.Range(1f, 2f));
		SoundManager.instance.PlayDriverSound("PoliceStopOrder");
	}

	void SetVolume()
	{
		float difference = myTransform.position.x - GameManager.instance.cameraManager.cameraInfo.cameraTransform.position.x;
		difference = Mathf.Abs(difference);
		// Volume is 10 divided by the distance, clamped to 0..1: 5 units gives 1 and 20 gives 0.5.
		// Zero distance is handled separately to avoid dividing by zero.
		if(difference == 0){
			SoundManager.instance.SetRescueVehicleSirenVolume(1.0f);
		}
		else{
			SoundManager.instance.SetRescueVehicleSirenVolume(Mathf.Clamp01(10.0f/difference));
		}
	}



	#region Lights
	void SetRandomLight()
	{
		// Integer Random.Range excludes its upper bound, so the result is 0 or 1, an even red or
		// green start.
		int rand = Random.Range(0, 2);
		if( rand == 0)
		{
			currentLightState = LightState.Red;
			sirenLight.enabled = true;
		}
		else
		{
			currentLightState = LightState.Green;
			sirenLight.enabled = false;
		}
	}

	IEnumerator LightStateChanger()
	{
		// Toggles every lightChangeTime seconds until Deactivating stops it by name.
		while( true)
		{
			yield return new WaitForSeconds(lightChangeTime);
			ChangeLight();
		}
	}

	void ChangeLight()
	{
		if( currentLightState == LightState.Green)
		{
			currentLightState = LightState.Red;
			sirenLight.enabled = true;
		}
		else
		{
			currentLightState = LightState.Green;
			sirenLight.enabled = false;
		}
	}

	#endregion
}
