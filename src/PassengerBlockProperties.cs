/*
 * A pooled roadside passenger block that plays its greeting once on screen, walks to the taxi door
 * when picked up and returns itself to the generator's pool after boarding. Activating resets all
 * walking state and registers the block with the generator, and Deactivating unregisters and pools
 * it. MoveTowardsTaxiDoor starts the walk, Update moves the character each frame and calls
 * GetInTaxi on arrival, and a coroutine deactivates the block 0.4 seconds later.
 */
using UnityEngine;
using System.Collections;

public class PassengerBlockProperties : EnvironmentObject {
	public PeopleType type;
	public bool onBoard;
	[HideInInspector]
	public int passNum;

	public Transform characterHolder;
	public Animator animator;
	public Sprite avatarHead;
	public GameObject jumper;
	public GameObject patch;
	public GameObject glow;

	public bool hasCheckedToPickup;
	bool soundPlayed;

	Transform parent;

	private float speed = 2.5f;
	private Vector3 initialPosition;
	private bool gettingOn;
	private float distanceToDoor;
	private bool goRight;
	private bool shouldChangeLine;

	[Tooltip("For Football Passengers")]
	public FootballTeam passengerTeam;

	// Use this for initialization
	void Start () {
		myGameObject = gameObject;
		myTransform = transform;
		parent = myTransform.parent;

		onBoard = false;
		gettingOn = false;

		initialPosition = characterHolder.localPosition;

		// passNum becomes the first catalogue entry whose type matches, in the football or the
		// regular table; with no match it keeps its previous value.
		if(GameManager.instance.gameMode == GameMode.Football) {
			for(int i = 0; i < MainStatic.instance.storeDB.footballPassengers.Length; i++) {
				if(type == MainStatic.instance.storeDB.footballPassengers[i].type) {
					passNum = i;
					break;
				}
			}
		} else {
			for(int i = 0; i < MainStatic.instance.storeDB.passengers.Length; i++) {
				if(type == MainStatic.instance.storeDB.passengers[i].type) {
					passNum = i;
					break;
				}
			}
		}
	}

	public override void Activating() {
		hasCheckedToPickup = false;
		soundPlayed = false;
		onBoard = false;
		gettingOn = false;
		shouldChangeLine = false;
		characterHolder.localPosition = initialPosition;
		patch.SetActive(true);
		glow.SetActive(true);
		GameManager.instance.passengerGenerator.AddPassenger(this);
	}

	public override void Deactivating() {
		GameManager.instance.passengerGenerator.RemovePassenger(this);
		GameManager.instance.passengerGenerator.AddToPool(this);
	}

	protected void Update () {
		if(!soundPlayed) {
			// The greeting plays once the camera's right edge passes the block's right edge; in
			// football only for the player's team.
			if(GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax > myTransform.position.x + rightX) {
				soundPlayed = true;
				if(GameManager.instance.gameMode == GameMode.Football) {
					if(FootballSceneManager.instance.footballTeam == passengerTeam) {
						SoundManager.instance.PlayPassengerSound(MainStatic.instance.storeDB.footballPassengers[passNum].passName + "GettingOn");
					}
				} else {
					SoundManager.instance.PlayPassengerSound(MainStatic.instance.storeDB.passengers[passNum].passName + "GettingOn");
				}
			}
		}

		if(gettingOn) {
			// Arrival is when the character has moved further from its start than the door
			// distance; the check waits until any lane change is done.
			if(distanceToDoor < Mathf.Abs(characterHolder.localPosition.x - initialPosition.x) && !shouldChangeLine) {
				GetInTaxi();
			}

			if(goRight) {
				characterHolder.localPosition += Vector3.right * Time.deltaTime * speed;
			} else {
				characterHolder.localPosition += -1f * Vector3.right * Time.deltaTime * speed;
			}

			if(shouldChangeLine) {
				// A lane change lowers y and z at walking speed until y reaches -1.1.
				if(characterHolder.localPosition.y > -1.1f) {
					characterHolder.localPosition += new Vector3(0, -1f * Time.deltaTime * speed, -1f * Time.deltaTime * speed);
				} else {
					shouldChangeLine = false;
				}
			}
		}

		base.Update();
	}

	public override void SetPosition(Vector3 position) {
		// Shifts by leftX so the block's left edge sits at the given x, then adds the generation
		// offset.
		position.x -= leftX;
		position.y += 0.14f;
		position.x += GameManager.instance.generationOffset;
		myTransform.position = position;
		characterHolder.localPosition = new Vector3(0, 0, 0);
		SetLastX();
	}

	public void MoveTowardsTaxiDoor(float x) {
		hasCheckedToPickup = true;
		GameManager.instance.isGettingPassenger = true;
		float distance = x - myTransform.position.x;

		if(distance > 0) {
			goRight = true;
			Vector3 newScale = characterHolder.localScale;
			newScale.x *= -1;
			characterHolder.localScale = newScale;
		} else {
			goRight = false;
		}

		if(GameManager.instance.playerMoveLines.currentLane != this.Lane) {
			shouldChangeLine = true;
		} else {
			shouldChangeLine = false;
		}

		distanceToDoor = Mathf.Abs(distance);

		animator.SetTrigger("WalkToDoor");
		gettingOn = true;
	}

	public void GetInTaxi() {
		gettingOn = false;

		// After this flip a block that walked left is mirrored once, just like one that walked
		// right; PassengerGenerator unmirrors negative scales before reuse.
		if(!goRight) {
			Vector3 newScale = characterHolder.localScale;
			newScale.x *= -1;
			characterHolder.localScale = newScale;
		}

		animator.SetTrigger("GetOn");

		StartCoroutine(DeactivatePassenger());
	}

	IEnumerator DeactivatePassenger() {
		// Gives the GetOn animation 0.4 seconds, then clears the flag MoveTowardsTaxiDoor set.
		yield return new WaitForSeconds(0.4f);
		GameManager.instance.isGettingPassenger = false;
		Deactivate();
	}
}
