/*
 * Drives a traffic car along its lane at its configured speed, or holds it stopped when activated
 * as fixed. Each frame it applies braking, moves, turns its wheels, swaps depth around the player
 * and checks whether it has left the screen. Until it finds the player or another obstacle close
 * to its front in the lane, it keeps looking; after that it brakes to a stop along the player's
 * brake curve. A horn can make it rush ahead if the car rolled the rush chance.
 */
using UnityEngine;
using System;

public class StreetCar : Obstacle
{
	public float speed;
	public float rushChance;
	public GameObject[] additionalItems;
	public Transform tyresRTransform;
	public Transform tyresLTransform;
	public float minStoppingTime;
	public float maxStoppingTime;

	bool obstructed = false;
	public bool braking = false;
	float speedStartedBraking = 0;
	float brakeAmount = 0;
	float brakePiece = 0;

	Vector3 moveAmount;

	bool willCarRush = false;

	float inFrontZ;
	float behindZ;
	/// <summary>
	/// lastZ keeps the depth last written, so the position is rewritten only when the car crosses
	/// the player's x.
	/// </summary>
	float lastZ;
	protected float currentSpeed;

	bool isFixed = false;

	protected CarSpeedState speedState;

	StreetCar frontCar;

	protected float CurrentSpeed
	{
		get
		{
			return currentSpeed;
		}
		set
		{
			currentSpeed = value;
		}
	}

	public bool IsFixed
	{
		get
		{
			return isFixed;
		}
	}

	protected void Start()
	{
		// A car's first activation runs Activating before Start, so a fixed car stays stopped here too.
		CurrentSpeed = isFixed ? 0 : speed;
		obstructed = false;
		braking = false;
		brakeAmount = 0;

		// The rush roll happens once per car object, because Start runs once; reactivation does
		// not repeat it.
		if( UnityEngine.Random.value < GameManager.instance.horn.hornCarRushChance)
		{
			willCarRush = true;
		}
		else
		{
			willCarRush = false;
		}
		base.Start();
	}

	public void Activate(float positionX, int lane, bool isFixed)
	{
		this.isFixed = isFixed;
		Activate( positionX, lane);
	}

	public override void Activating ()
	{
		if( isFixed)
		{
			speedState = CarSpeedState.Stopped;
		}
		else
		{
			speedState = CarSpeedState.Normal;
		}
		braking = false;
		brakeAmount = 0;
		obstructed = false;
		CurrentSpeed = isFixed ? 0 : speed;

		SetAppearances ();

		base.Activating ();

		if (additionalItems != null && additionalItems.Length > 0) {
			int rand = 0;
			if( additionalItems.Length > 1)
			{
				rand = UnityEngine.Random.Range (0, additionalItems.Length);
			}
			for (int i = 0; i < additionalItems.Length; i++) {
				// Exactly one extra item is shown: with three items and rand 1, only index 1 is
				// enabled.
				additionalItems [i].SetActive (i == rand);
			}
		}

		// Cars ahead of the player sit 0.1 below the lane's z and cars behind it 0.1 above;
		// CheckZPosition applies these values.
		inFrontZ = GameManager.instance.GetLanePosition (Lane).z - .1f;
		behindZ = GameManager.instance.GetLanePosition (Lane).z + .1f;
		lastZ = 0;
	}

	protected virtual void SetAppearances()
	{
	}

	public override void Deactivating ()
	{
		speedState = CarSpeedState.Normal;
		base.Deactivating ();
	}

	protected void Update()
	{
		SetSpeed();

		_Move ( CurrentSpeed);
		RotateWheels ();
		CheckZPosition ();
		// Cars are removed 9 units behind the camera; a rushing car is also removed once its left
		// edge is 2 units past the right edge.
		CheckForDeactivate (9);

		if( speedState == CarSpeedState.InRush)
		{
			if( myTransform.position.x + leftX > GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax + 2)
			{
				Deactivate();
			}
		}

		// obstructed is set on the first hit and cleared only in Activating, so braking starts
		// once per activation.
		if (!obstructed)
		{
			CheckForObstruction();
		}
	}

	private void SetSpeed()
	{
		if( CurrentSpeed != 0 && braking)
		{
			if( brakeAmount < 1)
			{
				brakeAmount += brakePiece;
			}
			else if( brakeAmount != 1)
			{		
				brakeAmount = 1;
			}
			// With a start of 6 and a curve value of 0.5, the car runs at 3. A zero speed, such as
			// the one set by Interact, ends further braking updates.
			CurrentSpeed = speedStartedBraking - GameManager.instance.playerMoveForward.brakeCurve.Evaluate( brakeAmount) * speedStartedBraking;
		}
	}

	private void _Move( float speed)
	{
		moveAmount = speed * Time.deltaTime * myTransform.right;
		myTransform.position += moveAmount;
	}

	private void RotateWheels()
	{
		tyresRTransform.Rotate(0, 0, -1 * moveAmount.x * GameManager.instance.playerMoveForward.wheelRotationRatio);
		tyresLTransform.Rotate(0, 0, -1 * moveAmount.x * GameManager.instance.playerMoveForward.wheelRotationRatio);
	}

	private void CheckZPosition()
	{
		if( myTransform.position.x > GameManager.instance.playerCollision.myTransform.position.x)
		{
			if( lastZ != inFrontZ)
			{
				myTransform.position = new Vector3( myTransform.position.x, myTransform.position.y, inFrontZ);
				lastZ = myTransform.position.z;
			}
		}
		else
		{
			if( lastZ != behindZ)
			{
				myTransform.position = new Vector3( myTransform.position.x, myTransform.position.y, behindZ);
				lastZ = myTransform.position.z;
			}
		}
	}

	public override void Interact ()
	{
		speedState = CarSpeedState.Stopped;
		CurrentSpeed = 0;
	}

	public override void SetPosition (Vector3 position)
	{
		position.x -= leftX;
		position.y -= 0.25f;

		// Puts the left edge at the given x; unlike the static obstacles, no generationOffset is
		// added.
		myTransform.position = position;
		SetLastX ();
	}

	public override void AfterSetLastX ()
	{
		// Overwrites what SetLastX just stored, adding lastXOffset: x 30, rightX 2 and offset 5
		// record 37.
		GameManager.instance.laneLastX[Lane] =  myTransform.position.x + rightX + GameManager.instance.carsManager.lastXOffset;
	}

	#region Specials
	public void RushRequest()
	{
		if( speedState != CarSpeedState.InRush)
		{
			if( willCarRush)
			{
				speedState = CarSpeedState.InRush;
				// Rush speed is 1.5 times the player's speed, so 10 gives 15; a car without the
				// rush roll ignores the request.
				CurrentSpeed = GameManager.instance.playerMoveForward.speed * 1.5f;
			}
			else
			{
				Debug.Log("Car Not Rushing");
			}
		}
	}

	#endregion

	private void CheckForObstruction()
	{
		if( GameManager.instance.playerMoveLines.currentLane == Lane)
		{
			// The player counts when their left edge is within carCheckForPlayerMeter of this
			// car's right edge on either side. Braking then takes minStoppingTime.
			if( Mathf.Abs(GameManager.instance.playerCollision.myTransform.position.x + GameManager.instance.playerCollision.leftX - (myTransform.position.x + rightX)) < GameManager.instance.carsManager.carCheckForPlayerMeter)
			{
				obstructed = true;
				brakePiece = Time.deltaTime / minStoppingTime;
				StartBraking();
				return;
			}
		}

		foreach( Obstacle item in GameManager.instance.obstacleManager.activeObstacles)
		{
			// Breakable, show-only and rescue-vehicle obstacles never make a car brake.
			if( item.breakable || item.justForShow || item.type == ObstacleType.Ambulance || item.type == ObstacleType.FireEngine)
				continue;
			if( item.Lane == this.Lane)
			{
				float amount = Mathf.Abs(item.myTransform.position.x + item.leftX - (myTransform.position.x + rightX));
				if( amount < GameManager.instance.carsManager.carCheckForObstacleMeter)
				{
					if( item.GetComponent<StreetCar>() != this)
					{
						obstructed = true;
						brakePiece = Time.deltaTime / UnityEngine.Random.Range(minStoppingTime, maxStoppingTime);
						StartBraking();
						return;
					}
				}
			}
		}
	}

	private void StartBraking()
	{
		// Braking always starts from the configured speed, not the current one.
		speedStartedBraking = speed;
		braking = true;
	}
}
