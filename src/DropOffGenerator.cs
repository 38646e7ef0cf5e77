/*
 * Queues one drop-off point per picked-up passenger and places each on screen once the distance
 * covered reaches its own randomly chosen target. GenerateDropOffPoint takes an object from a
 * prebuilt pool, chooses a target meter and appends to two parallel queues. UpdateManager looks
 * only at the front entry each frame and spawns it just past the camera's right edge in a random
 * lane, unless one of several spacing or game-state checks holds it back. Spawned points move to
 * activeDropOffs until RemoveDropOffPoint deactivates them and returns them to the pool. Lane
 * occupancy is shared with other generators through GameManager.instance.laneLastX.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropOffGenerator : ManagerBase 
{
	public GameObject dropOffPrefab;
	[HideInInspector]
	public float minDropOffDistance = 30f;
	private List<GameObject> dropOffPool;
	public int numberOfPoolElements;

	public float minMeter;                                                                                 
	public float maxMeter;
	/// <summary>
	/// Parallel to nextDropOffMeters: index i of both lists describes the same pending point, so
	/// both are always added and removed together.
	/// </summary>
	public List<DropOffPoint> nextDropOffPoints;
	private List<float> nextDropOffMeters;
	private int nextLane;

	private bool isGenerating;
	[HideInInspector]
	public float lastDropOffX;
	public List<DropOffPoint> activeDropOffs;

	// Use this for initialization
	void Start () 
	{
		ConstructPool();
		nextDropOffMeters = new List<float>();
		nextDropOffPoints = new List<DropOffPoint>();
		isGenerating = false;
		nextLane = FindLane();
	}
	
	protected override void UpdateManager()
	{
		// Only the front entry is examined, so entries spawn in the order they were queued; a
		// later entry with a smaller target meter waits behind the front one.
		if(isGenerating && GameManager.instance.isAlive && GameManager.instance.distanceCovered >= nextDropOffMeters[0])
		{

			// Each of these early returns defers the spawn to a later frame; the entry stays at
			// the front of the queue rather than being dropped.
			if(GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax + nextDropOffPoints[0].leftX < GameManager.instance.laneLastX[nextLane])
			{
				return;
			}

			// Keeps at least minDropOffDistance between this spawn and the previous drop-off.
			if(GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax + nextDropOffPoints[0].leftX < lastDropOffX + minDropOffDistance)
			{
				return;
			}

			if(GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax + nextDropOffPoints[0].leftX < GameManager.instance.passengerGenerator.lastPassengerX)
			{
				return;
			}

			if(GameManager.instance.gameState == GameState.NoStopping)
			{
				return;
			}

			if(GameManager.instance.carsManager.IsRescueVehicleActive)
			{
				return;
			}

			Vector3 thisVec = GameManager.instance.GetLanePosition(nextLane);
			
			// Worked example: with xMax = 20 and leftX = -1.5, x becomes 21 - (-1.5) = 22.5.
			thisVec.x = GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax + 1;

			thisVec.x -= nextDropOffPoints[0].leftX;
			
			
			nextDropOffPoints[0].transform.position = thisVec;
			SoundManager.instance.PlayPassengerSound(MainStatic.instance.storeDB.passengers[nextDropOffPoints[0].passengerNum].passName + "GetOffRequest", true);
			// Must run before RemoveAt(0) and before nextLane is reassigned, because SetLastX
			// reads both the front entry and the current lane.
			SetLastX();
			lastDropOffX = thisVec.x;
			nextDropOffPoints[0].gameObject.SetActive(true);
			activeDropOffs.Add(nextDropOffPoints[0]);
			nextDropOffPoints.RemoveAt(0);
			nextDropOffMeters.RemoveAt(0);
			// The lane for the next entry is chosen now, so the lane check above tests the lane it
			// will actually use.
			nextLane = FindLane();
			if(nextDropOffPoints.Count == 0)
			{
				isGenerating = false;
			}
		}
	}
	
	public void GenerateDropOffPoint(GameObject passenger, GameObject picture, int picPosition, PassengerPicture passPic, PassengerCondition condition, int reward)
	{
		DropOffPoint dropOffPoint = GetFromPool().GetComponent<DropOffPoint>();

		dropOffPoint.picture = picture;
		dropOffPoint.picPosition = picPosition;
		dropOffPoint.condition = condition;
		dropOffPoint.passengerNum = passenger.GetComponent<PassengerBlockProperties>().passNum;
		// Float Random.Range includes both ends; with distanceCovered 500 and meter 120 the point
		// is due at 620.
		float meter = Random.Range(minMeter, maxMeter);
		float absoluteMeter = GameManager.instance.distanceCovered + meter;

		dropOffPoint.metre = meter;
		nextDropOffPoints.Add(dropOffPoint);
		nextDropOffMeters.Add(absoluteMeter);
		passPic.SetNextMeter(absoluteMeter);
		isGenerating = true;

	}

	public void RemoveDropOffPoint(GameObject dropOffPoint)
	{
		AddToPool(dropOffPoint);
		activeDropOffs.Remove(dropOffPoint.GetComponent<DropOffPoint>());
	}

	private int FindLane()
	{
		// Integer Random.Range excludes the upper bound, so the lane is 0 to 3.
		return Random.Range(0,4);
	}

	public void SetLastX()
	{
		// Records the right edge of the spawned point so the next spawn in this lane waits until
		// the camera has moved past it.
		GameManager.instance.laneLastX[nextLane] = nextDropOffPoints[0].transform.position.x + nextDropOffPoints[0].rightX;
	}

	public void ResetDropOffs()
	{
		lastDropOffX = 0f;
		nextDropOffMeters.RemoveRange(0, nextDropOffMeters.Count);
		isGenerating = false;
	}

	private GameObject GetFromPool()
	{
		
		// Pool size is fixed at numberOfPoolElements; nothing is instantiated after ConstructPool.
		if(dropOffPool.Count > 0)
		{
			GameObject temp = dropOffPool[0];
			dropOffPool.RemoveAt(0);
			return temp;
		}
		else 
		{
			return null;
		}
	}
	
	public void AddToPool(GameObject dropOffPoint)
	{
		dropOffPool.Add(dropOffPoint);
		dropOffPoint.SetActive(false);
	}

	private void ConstructPool()
	{
		dropOffPool = new List<GameObject>();
		for(int i = 0; i < numberOfPoolElements; i++)
		{
			GameObject thisObj = Instantiate(dropOffPrefab) as GameObject;
			thisObj.transform.parent = gameObject.transform;
			thisObj.SetActive(false);
			dropOffPool.Add(thisObj);
		}
	}
	
	public void ReturnAllToPool()
	{
		// FindGameObjectsWithTag returns only active objects, so points already in the pool are
		// not returned twice.
		GameObject[] thisArray = GameObject.FindGameObjectsWithTag("DropOffPoint");
		
		foreach(GameObject obj in thisArray)
		{
			RemoveDropOffPoint(obj);
		}
	}
}
