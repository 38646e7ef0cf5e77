/*
 * Spawns passenger blocks from a pool just past the camera's right edge at random distances and
 * lanes, one at a time and only while no drop-off is active. The pool holds prefab copies made at
 * Start; blocks join activePassengers when activated and come back through AddToPool when
 * deactivated. PauseGenerating and ResumeGenerating gate spawning, while the reset and teardown
 * methods are called from outside.
 */
using UnityEngine;
using System.Collections.Generic;

public class PassengerGenerator : ManagerBase {
	public bool isGenerating = true;

	List<PassengerBlockProperties> passengerPool;
	public int numberOfEachPassenger;
	public Transform jumperParent;
	public float startPassengerWait;
	public float minMeter;
	public float maxMeter;

	float nextMetre;

	bool shouldGeneratePassengers = true;
	int lane;

	PassengerBlockProperties nextPassenger;

	[HideInInspector]
	public float lastPassengerX;

	public List<PassengerBlockProperties> activePassengers;

	// Use this for initialization
	void Start () {		
		if(isGenerating) {
			ConstructPassengerPool();
			ResetNextMetreAndLane();

			// In the tutorial the pool is still built, but the component is switched off.
			if(MainStatic.instance.isTutorial) {
				enabled = false;
			}
		}
	}

	protected override void UpdateManager() {
		if(isGenerating && GameManager.instance.isAlive) {
			if(shouldGeneratePassengers && GameManager.instance.dropOffGenerator.activeDropOffs.Count == 0 &&
				GameManager.instance.distanceCovered >= nextMetre) {
				// A null pick, as with an empty pool, is retried on the next frame.
				if(nextPassenger == null) {
					nextPassenger = GetFromPool();
					return;
				}

				// Spawning waits until the spot right of the camera clears the last object in the
				// lane and lies more than minDropOffDistance + 1 past the last drop-off point.
				if(GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax + nextPassenger.leftX < GameManager.instance.laneLastX[lane]) {
					return;
				}

				if(GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax + nextPassenger.leftX <
					GameManager.instance.dropOffGenerator.lastDropOffX + GameManager.instance.dropOffGenerator.minDropOffDistance + 1f) {
					return;
				}

				if(GameManager.instance.gameState == GameState.NoStopping)
					return;

				// Undoes the mirroring left from a previous boarding.
				if(nextPassenger.characterHolder.localScale.x < 0f) {
					Vector3 newScale = nextPassenger.characterHolder.localScale;
					newScale.x *= -1;
					nextPassenger.characterHolder.localScale = newScale;
				}

				nextPassenger.Activate(GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax, lane);
				lastPassengerX = nextPassenger.myTransform.position.x;
				// Float Random.Range includes both ends: at 200 metres with minMeter 50 and
				// maxMeter 120 the next spawn is due between 250 and 320, and the integer lane
				// range picks 0 to 3.
				nextMetre = GameManager.instance.distanceCovered + Random.Range(minMeter, maxMeter);
				lane = Random.Range(0, 4);
				nextPassenger = GetFromPool();
			}
		}
	}

	public void PassengerGetOffAnimation() {
	}

	int DetermineNumberOfPassengers() {
		// Integer range 1 to 5; values 3 to 5 become 1, so 1 comes out four times in five and 2
		// once.
		int number = Random.Range(1, 6);
		if(number >= 3) {
			number = 1;
		}
		return number;
	}

	PassengerCondition GetPassengerCondition() {
		int number = Random.Range(0, 3);
		if(number == 0) {
			return PassengerCondition.Old;
		} else if(number == 1) {
			return PassengerCondition.Young;
		} else {
			return PassengerCondition.Normal;
		}
	}

	public void ResetNextMetreAndLane() {
		if(isGenerating) {
			lastPassengerX = 0f;
			lane = Random.Range(0, 4);
			nextMetre = Random.Range(minMeter, maxMeter);
			nextPassenger = GetFromPool();
		}
	}

	public void AddPassenger(PassengerBlockProperties passenger) {
		activePassengers.Add(passenger);
	}

	public void RemovePassenger(PassengerBlockProperties passenger) {
		activePassengers.Remove(passenger);
	}

	public void DeactivateAllPassengers() {
		// Works on a copy because Deactivate removes each block from activePassengers through
		// Deactivating.
		PassengerBlockProperties[] pBP = new PassengerBlockProperties[activePassengers.Count];
		activePassengers.CopyTo(pBP);
		for(int i = 0; i < pBP.Length; i++) {
			pBP[i].Deactivate();
		}

		foreach(Transform children in jumperParent) {
			Destroy(children.gameObject);
		}
	}

	public void PauseGenerating() {
		shouldGeneratePassengers = false;
	}

	public void ResumeGenerating() {
		// Counts from the current distance, so spawning does not fire at once after a long pause.
		nextMetre = GameManager.instance.distanceCovered + Random.Range(minMeter, maxMeter);
		shouldGeneratePassengers = true;
	}

	private PassengerBlockProperties GetFromPool() {
		if(passengerPool.Count > 0) {
			int rand = Random.Range(0, passengerPool.Count);
			PassengerBlockProperties tempPassengerBlockProperties = passengerPool[rand];
			passengerPool.RemoveAt(rand);
			return tempPassengerBlockProperties;
		}
		return null;
	}

	public void AddToPool(PassengerBlockProperties passenger) {
		passengerPool.Add(passenger);
		passenger.gameObject.SetActive(false);
	}

	/// <summary>
	/// Makes numberOfEachPassenger copies of every block prefab of every passenger type; three
	/// types of two blocks with four copies each give 24 entries.
	/// </summary>
	void ConstructPassengerPool() {
		passengerPool = new List<PassengerBlockProperties>();
		if(GameManager.instance.gameMode == GameMode.Football) {
			for(int i = 0; i < MainStatic.instance.storeDB.footballPassengers.Length; i++) {
				for(int j = 0; j < MainStatic.instance.storeDB.footballPassengers[i].passBlocks.Length; j++) {
					for(int z = 0; z < numberOfEachPassenger; z++) {
						GameObject go = Instantiate(MainStatic.instance.storeDB.footballPassengers[i].passBlocks[j]) as GameObject;
						go.transform.parent = gameObject.transform;
						go.SetActive(false);
						passengerPool.Add(go.GetComponent<PassengerBlockProperties>());
					}
				}
			}
		} else {
			for(int i = 0; i < MainStatic.instance.storeDB.passengers.Length; i++) {
				// Skips that passenger type entirely while the stored active driver is 5.
				if(PlayerPrefs.GetInt("activedriver") == 5 && MainStatic.instance.storeDB.passengers[i].passName == "OldWoman") {
					continue;
				}
				for(int j = 0; j < MainStatic.instance.storeDB.passengers[i].passBlocks.Length; j++) {
					for(int z = 0; z < numberOfEachPassenger; z++) {
						GameObject go = Instantiate(MainStatic.instance.storeDB.passengers[i].passBlocks[j]) as GameObject;
						go.transform.parent = gameObject.transform;
						go.SetActive(false);
						passengerPool.Add(go.GetComponent<PassengerBlockProperties>());
					}
				}
			}
		}
	}

	public void ReturnAllToPool() {
		// FindGameObjectsWithTag returns only active objects, so blocks already in the pool are
		// not added twice.
		GameObject[] gosWithTag = GameObject.FindGameObjectsWithTag("Passenger");
		foreach(GameObject go in gosWithTag) {
			RemovePassenger(go.GetComponent<PassengerBlockProperties>());
			AddToPool(go.GetComponent<PassengerBlockProperties>());
		}
	}
}
