/*
 * Keeps a fixed pool of traffic cars, each from a different random prefab, plus one ambulance and
 * one fire engine. Each time distanceCovered passes nextCarMeter, it sends one or two cars ahead
 * of the camera, or rolls at most once per rescueVehicleMinTime to schedule a rescue vehicle. A
 * scheduled vehicle waits until no cars, police, passengers or drop-offs are present. While it is
 * pending or active, no cars are sent.
 */
using UnityEngine;
using System.Collections.Generic;

public class StreetCarsManager : ManagerBase
{
	public GameObject[] carPrefabs;
	public int carsCount;
	public Transform poolTransform;

	public RescueVehicle ambulance;
	public RescueVehicle fireEngine;
	public float rescueVehicleMinTime;
	public float rescueVehicleChance;

	public float carCheckForObstacleMeter;
	public float carCheckForPlayerMeter;
	public float lastXOffset;

	public bool IsRescueVehicleActive
	{
		get
		{
			if( ambulance.IsActive)
				return ambulance.IsActive;
			return fireEngine.IsActive;
		}
	}

	RescueVehicle rescueVehicle;

	void Start()
	{
		ambulance.Deactivate();
		fireEngine.Deactivate();

		nextCarMeter = GameManager.instance.distanceCovered + UnityEngine.Random.Range (minMeter, maxMeter);

		// Filled with -1 so empty slots never match a prefab index; this gives each pooled car a
		// different prefab.
		int[] carsArray = new int[carsCount];
		for( int i = 0; i < carsArray.Length; i++)
		{
			carsArray[i] = -1;
		}

		string arrayString = string.Empty;

		_cars = new Obstacle[carsCount];

		List<int> list = new List<int>();
	
		for( int i = 0; i < _cars.Length; i++)
		{	
			int rand = 0;
			if(i < list.Count)
			{
				rand = list[i];
			}
			else
			{
				rand = UnityEngine.Random.Range (0, carPrefabs.Length);
				bool isRepeat = false;
				for( int j = 0; j < carsArray.Length; j++)
				{
					if( rand == carsArray[j])
					{	
						// A repeated index steps i back so the same slot is rerolled. carsCount
						// must not exceed carPrefabs.Length, or no unused index remains.
						i--;
						isRepeat = true;
					}
				}
				if( isRepeat)
					continue;
			}
			carsArray[i] = rand;
			arrayString += carsArray[i] + "-";
			_cars[i] = (Instantiate(carPrefabs[rand]) as GameObject).GetComponent<StreetCar>();
			_cars [i].myTransform.SetParent(poolTransform);
			_cars[i].Deactivate();
		}
		// Each pooled car owns an equal slice of 0..1 for the random pick in _SendCar.
		carSlotSize = 1f / _cars.Length;

		if( MainStatic.instance.isTutorial)
		{
			this.enabled = false;
		}
	}

	public ObstacleType RushCarsInLine(int lane, float heroPositionX)
	{
		ObstacleType carType = ObstacleType.Null;
		float distance = float.MaxValue;
		Obstacle nearestCar = null;
		for( int i = 0; i < _cars.Length; i++)
		{
			if( _cars[i].IsActive && _cars[i].Lane == lane)
			{
				// Picks the smallest x at or ahead of heroPositionX. Its type is returned even if
				// the car declines to rush; Null is returned when no car is found.
				if( _cars[i].myTransform.position.x >= heroPositionX)
				{
					if( _cars[i].myTransform.position.x < distance)
					{
						distance = _cars[i].myTransform.position.x;
						carType = _cars[i].type;
						nearestCar = _cars[i];
					}
				}
			}
		}
		if( nearestCar != null)
			nearestCar.GetComponent<StreetCar>().RushRequest();
		return carType;
	}

	#region Cars Generation

	[Header("Others")]
	public float minMeter;
	public float maxMeter;
	float nextCarMeter;


	Obstacle car;
	int carIndex;
	Obstacle[] _cars;
	float carSlotSize;

	bool rescueVehicleIsGoingToCome;
	float lastVehicleTime;

	protected override void UpdateManager ()
	{
		if (GameManager.instance.isAlive) {
			if( GameManager.instance.distanceCovered >= nextCarMeter)
			{
				// nextCarMeter is not advanced here, so this check repeats every update until the
				// vehicle has come and gone.
				if( rescueVehicleIsGoingToCome || IsRescueVehicleActive)
				{
					if( rescueVehicleIsGoingToCome && !GameManager.instance.police.IsActive && GetActiveCarsCount() == 0 && !GameManager.instance.playerMoveForward.carOff && GameManager.instance.gameMode != GameMode.Police && GameManager.instance.passengerGenerator.activePassengers.Count == 0 && GameManager.instance.dropOffGenerator.activeDropOffs.Count == 0 )
					{
						rescueVehicleIsGoingToCome = false;
						rescueVehicle.Activate( 2);
						lastVehicleTime = Time.time;
					}
				}
				else
				{
					// With all three lanes occupied nothing spawns, and the meter check retries on
					// the next update.
					if (GameManager.instance.numberOfOccupiedLanes == 3)
						return;

					float since = Time.time - lastVehicleTime;
					if( since >= rescueVehicleMinTime)
					{
						// The timer restarts on every roll, so at most one roll happens per
						// rescueVehicleMinTime.
						lastVehicleTime = Time.time;
						if( ! GameManager.instance.obstacleManager.PoliceIsChasing() && ! GameManager.instance.police.IsActive && UnityEngine.Random.value <= rescueVehicleChance)
						{
							SetRescueVehicle();

							rescueVehicleIsGoingToCome = true;

							GameManager.instance.passengerGenerator.PauseGenerating();
							return;
						}
					}

					int carsCount = GetActiveCarsCount();
					int obstaclesCount = GameManager.instance.obstacleManager.GetActiveObstaclesCount ();

					// Two cars are sent only when at most one car and no other obstacle are
					// active.
					if (carsCount <= 1) {
						if (obstaclesCount <= 0) {
							_SendCar (2);
						} else {
							_SendCar (1);
						}
					}
					else {
						_SendCar (1);
					}

					nextCarMeter = GameManager.instance.distanceCovered + UnityEngine.Random.Range (minMeter, maxMeter);
				}
			}
		}
	}

	/// <summary>
	/// Counts pooled cars only; the rescue vehicles are not included.
	/// </summary>
	public int GetActiveCarsCount()
	{
		int carsCount = 0;
		for( int i = 0 ; i < _cars.Length ; i++) {
			if (_cars [i].IsActive) {
				carsCount++;
			}
		}

		return carsCount;
	}

	void _SendCar(int count = 1)
	{
		for (int i = 0; i < count; i++) {
			float rand = UnityEngine.Random.value;
			car = null;
			// With four cars the slot size is 0.25, so a value of 0.6 picks index 2, and the clamp
			// keeps a value of 1 at index 3. A pick that is already active is skipped, not
			// retried.
			car = _cars [Mathf.Clamp ((int)(rand / carSlotSize), 0, _cars.Length - 1)];
			if (car != null && !car.IsActive) {
				int lane = 0;
				if( count == 2)
				{
					// A pair goes to lanes 2 and 3; a single car gets a random lane from 0 to 3.
					lane = i + 2;
				}
				else
				{
					lane = UnityEngine.Random.Range (0, 4);
				}

				if(GameManager.instance.gameMode == GameMode.Police && PoliceSceneManager.instance.isSuspicousCarActive)
				{
					while(lane == PoliceSceneManager.instance.currentSusCar.Lane)
					{
						lane = UnityEngine.Random.Range (0, 4);
					}
				}

				// Spawns 2 past the camera's right edge, or 4 past the furthest same-lane car's
				// right edge. xMax 20 gives 22; a lane car at 25 with rightX 2 gives 31.
				float minimumGap = GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax + 2;
				for( int j = 0; j < _cars.Length; j++)
				{
					if( _cars[j].IsActive && _cars[j].Lane == lane)
					{
						float gap = _cars[j].myTransform.position.x + _cars[j].rightX + 4;
						if( gap > minimumGap)
						{
							minimumGap = gap;
						}
					}
				}

				car.Activate (minimumGap - car.leftX + 2, lane);
			}
		}
	}

	void SetRescueVehicle()
	{
		int rand = UnityEngine.Random.Range (0, 2);
		{
			if( rand == 0)
			{
				rescueVehicle = ambulance;
			}
			else if( rand == 1)
			{
				rescueVehicle = fireEngine;
			}
		}
	}
	#endregion

	/// <summary>
	/// Returns the active car in the lane with the smallest x still ahead of car, or null if there
	/// is none.
	/// </summary>
	public Obstacle GetFrontCar( int Lane, Obstacle car)
	{
		Obstacle front = null;
		for( int i = 0; i < _cars.Length; i++)
		{
			if( _cars[i].IsActive && _cars[i] != car && _cars[i].Lane == Lane)
			{
				if( _cars[i].myTransform.position.x > car.myTransform.position.x)
				{
					if( front == null)
					{
						front = _cars[i];
					}
					else if( _cars[i].myTransform.position.x < front.myTransform.position.x)
					{
						front = _cars[i];
					}
				}
			}
		}
		return front;
	}

	public void DeactivateAllCars()
	{
		for( int i = 0; i < _cars.Length; i++)
		{
			_cars[i].Deactivate();
		}

		ambulance.Deactivate();
		fireEngine.Deactivate();
	}

	public void ResetNextMetre()
	{
		// Measured from zero, unlike UpdateManager, which adds distanceCovered.
		nextCarMeter = UnityEngine.Random.Range (minMeter, maxMeter);
	}
}
