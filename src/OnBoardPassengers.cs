/*
 * Tracks the passengers riding in the player's taxi: free seats, people and block counts,
 * per-condition counters and the seat pictures on the HUD. A pickup runs the seat check, the
 * counters and AddPassengerPic, then hands the drop-off generator the picture, slot and condition
 * that AddPassengerPic just stored in fields, so those calls must stay in that order. A drop-off
 * pays coins by distance and by how close the car stopped to the point, frees the seat and slot,
 * starts the jumper's exit animation and returns the point to the generator. RemoveAllPassengers
 * undoes this for every queued and active drop-off point at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class OnBoardPassengers : MonoBehaviour {
	// UI
	public Text coinRewardText;
	public Animator coinRewardAnimator;
	public Text colourCoinRewardText;
	public Animator colourCoinRewardAnimator;
	/// <summary>
	/// Seconds between the distance coin popup and the colour bonus popup.
	/// </summary>
	public float colourRewardDelay;
	public RectTransform rewardHolder;

	// Passenger pictures and schedule
	public Transform passengerPicHolder;
	public GameObject picPrefab;
	public Vector3 picPosition;
	public Vector3 endPicPosition;
	/// <summary>
	/// Size of the slot array; AddPassengerPic indexes it up to the car capacity, so it must be at
	/// least the largest capacity.
	/// </summary>
	public int numberOfPicPositions;
	private GameObject currentPicture;
	private int currentPicPosition;
	private DropOffColour dropOffColour;
	private int dropOffReward;

	// Metres for colour rewards
	public float distanceForReward;
	/// <summary>
	/// Bonus coins per colour band; TriggerColourTextReward also picks the text colour by exact
	/// comparison of the floored bonus with these values.
	/// </summary>
	public float greenReward;
	public float yellowReward;
	public float redReward;
	private CarProperties carProperties;

	// Amount of seats
	public int availableSeats;
	// Amount of passengers in car
	private int numberOfPassengers;
	// Amount of passenger blocks in car
	private int numberOfPassengerBlocks;
	// Booleans indicating that seat is occupied
	private bool[] picPositions;

	/// <summary>
	/// Counts of riders by condition, kept by AddPassengerCondition and RemovePassengerCondition.
	/// </summary>
	public int youngPassenger;
	public int oldPassenger;
	public int normalPassenger;

	private DropOffGenerator dropOffManager;
	private PassengerPicture passPic;
	private PassengerCondition passCondition;

	public float[] canvasLinesY;

	private int model;

	/// <summary>
	/// Own-team football pickups since the last RemoveAllPassengers.
	/// </summary>
	public int footballPassInOneGo;

	/// <summary>
	/// Counts people, not blocks: a block of two adds two.
	/// </summary>
	public int NumberOfPassengers {
		get { return numberOfPassengers; }
	}

	// Use this for initialization
	void Start () {
		// Index of the active car in storeDB.cars; it sets the seat count, the slot spacing and
		// the picture scale.
		model = PlayerPrefs.GetInt("activemodel");

		numberOfPassengers = 0;
		numberOfPassengerBlocks = 0;

		youngPassenger = 0;
		oldPassenger = 0;
		normalPassenger = 0;

		picPositions = new bool[numberOfPicPositions];
		for(int i = 0; i < numberOfPicPositions; i++) {
			picPositions[i] = false;
		}

		dropOffManager = GameManager.instance.dropOffGenerator;

		carProperties = GameManager.instance.player.GetComponent<CarProperties>();

		availableSeats = MainStatic.instance.storeDB.cars[model].capacity;

		footballPassInOneGo = 0;
	}

	/// <summary>
	/// Football mode skips seat checks and pays at once; otherwise a block that passes
	/// ICanRidePassenger is seated, given a picture and then a drop-off point. A refused block
	/// shows the car-full text once, guarded by hasCheckedToPickup, which MoveTowardsTaxiDoor also
	/// sets so a boarding block never triggers it.
	/// </summary>
	public void TryToPickupPassengers(GameObject passenger) {
		if(GameManager.instance.gameMode == GameMode.Football) {
			MainStatic.instance.statsManager.AddPassengersPickedUp(1);

			AddFootballPassenger(passenger);
		} else if(ICanRidePassenger(passenger)) {
			MainStatic.instance.statsManager.AddPassengersPickedUp(1);

			AddPassengersToMyCar(passenger);
			AddPassengerPic(passenger);
			// Reads currentPicture, currentPicPosition, passPic and passCondition, which
			// AddPassengerPic set just above.
			dropOffManager.GenerateDropOffPoint(passenger, currentPicture, currentPicPosition, passPic, passCondition, dropOffReward);
		} else {
			if(!passenger.GetComponent<PassengerBlockProperties>().hasCheckedToPickup) {
				passenger.GetComponent<PassengerBlockProperties>().hasCheckedToPickup = true;
				GameManager.instance.hudManager.ShowCarFullText();
			}
		}
	}

	/// <summary>
	/// A hidden arrow marks a stop that pays nothing, with only the passenger's jump sound. Any
	/// state other than Normal counts as leaving the area and skips payment as well.
	/// </summary>
	public void DropOffPassenger(GameObject dropOffPoint, DropOffState doState) {
		DropOffPoint dOP = dropOffPoint.GetComponent<DropOffPoint>();
		bool validDropOff = true;

		if(!GameManager.instance.arrow.Visible) {
			validDropOff = false;
		}

		// Sound
		SoundManager.instance.PlayDriverSound("CloseDoor");

		GameManager.instance.passengerGenerator.PassengerGetOffAnimation();

		if(doState == DropOffState.Normal) {
			if(validDropOff) {
				AddMoney(dOP);
			} else {
				SoundManager.instance.PlayPassengerSound(MainStatic.instance.storeDB.passengers[dOP.passengerNum].passName + "Jump");
			}
		} else {
			QuestManager.Instance.TakeOffPassengersOutOfArea();

			SoundManager.instance.PlayDriverSound("PassengerJump");
		}
		// Seat, counters and slot are freed before RemoveDropOffPoint, while the drop-off point
		// still holds the passenger index, condition and picture.
		RemovePassengerFromCar(dropOffPoint);
		RemovePassengerPic(dropOffPoint);

		// Unity destroys objects at the end of the frame, so the picture passed to Destroy just
		// above can still be read here for its jumper.
		PlayGettingOffAnimation(dropOffPoint, doState);

		dropOffManager.RemoveDropOffPoint(dropOffPoint);

		GameManager.instance.arrow.DisableArrow();
		GameManager.instance.scoreManager.DropOffPassenger();

		MainStatic.instance.statsManager.AddPassengersDroppedOff(1);
	}

	/// <summary>
	/// Refuses a block already on board, a block whose catalogue entry holds zero people and a
	/// block larger than the free seats; with four seats and a pair aboard, a block of three is
	/// refused while another pair still fits.
	/// </summary>
	bool ICanRidePassenger(GameObject passengerGameObject) {
		PassengerBlockProperties pbp = passengerGameObject.GetComponent<PassengerBlockProperties>();
		if(pbp.onBoard == true) {
			return false;
		}

		if(MainStatic.instance.storeDB.passengers[pbp.passNum].numberOfPassengers == 0) {
			return false;
		}

		if(availableSeats < MainStatic.instance.storeDB.passengers[pbp.passNum].numberOfPassengers) {
			return false;
		}

		return true;
	}

	void AddPassengersToMyCar(GameObject passengerGameObject) {
		PassengerBlockProperties pbp = passengerGameObject.GetComponent<PassengerBlockProperties>();

		SoundManager.instance.PlayDriverSound("PassengerGetsOn");

		// Checked before this block's drop-off point exists, so it only sees passengers of the
		// same name already riding.
		QuestManager.Instance.PickUpPassengers(pbp.type, MainStatic.instance.storeDB.passengers[pbp.passNum].gender, IsAnotherOneOfThisTypeAboard(MainStatic.instance.storeDB.passengers[pbp.passNum].passName));

		pbp.onBoard = true;

		AddPassenger(MainStatic.instance.storeDB.passengers[pbp.passNum].numberOfPassengers);
		numberOfPassengers += MainStatic.instance.storeDB.passengers[pbp.passNum].numberOfPassengers;
		numberOfPassengerBlocks++;

		pbp.patch.SetActive(false);
		pbp.glow.SetActive(false);

		// The passenger walks to 0.6 units left of the car's x position.
		pbp.MoveTowardsTaxiDoor(GameManager.instance.playerCollision.myTransform.position.x - 0.6f);
	}

	/// <summary>
	/// Each block is handled once through onBoard, even when it belongs to the other team; such a
	/// block only plays its refusal sound and stays on the road.
	/// </summary>
	void AddFootballPassenger(GameObject passengerGameObject) {
		PassengerBlockProperties pbp = passengerGameObject.GetComponent<PassengerBlockProperties>();
		if(!pbp.onBoard) {
			pbp.onBoard = true;
			if(pbp.passengerTeam == FootballSceneManager.instance.footballTeam) {
				footballPassInOneGo++;

				if(FootballSceneManager.instance.footballTeam == FootballTeam.Esteghlal) {
					SoundManager.instance.PlayDriverSound("FootballEstPassengerGetsOn");
				} else {
					SoundManager.instance.PlayDriverSound("FootballPersPassengerGetsOn");
				}

				AddMoney();

				pbp.patch.SetActive(false);
				pbp.glow.SetActive(false);

				pbp.MoveTowardsTaxiDoor(GameManager.instance.playerCollision.myTransform.position.x - 0.6f);
			} else {
				SoundManager.instance.PlayPassengerSound(MainStatic.instance.storeDB.footballPassengers[pbp.passNum].passName + "NotGettingOn");
			}
		}
	}

	/// <summary>
	/// Waits 0.4 seconds, pools the block and mirrors its character back.
	/// </summary>
	IEnumerator DeactivatePassenger(PassengerBlockProperties pbp) {
		yield return new WaitForSeconds(0.4f);
		pbp.Deactivate();

		Vector3 newScale = pbp.characterHolder.localScale;
		newScale.x *= -1;
		pbp.characterHolder.localScale = newScale;
	}

	/// <summary>
	/// Reverses AddPassengersToMyCar's counts using the block size looked up through the drop-off
	/// point's passenger index, and lowers the condition counter that the pickup raised.
	/// </summary>
	void RemovePassengerFromCar(GameObject dropOffPointObj) {
		DropOffPoint dOP = dropOffPointObj.GetComponent<DropOffPoint>();
		RemovePassenger(MainStatic.instance.storeDB.passengers[dOP.passengerNum].numberOfPassengers);
		numberOfPassengers -= MainStatic.instance.storeDB.passengers[dOP.passengerNum].numberOfPassengers;
		numberOfPassengerBlocks--;

		RemovePassengerCondition(dOP.condition);
	}

	/// <summary>
	/// Slots are spread evenly from picPosition to endPicPosition: with capacity 4, picPosition.x 0
	/// and endPicPosition.x 300 the spacing is 100, so slot 2 lands at x 200.
	/// </summary>
	void AddPassengerPic(GameObject passenger) {
		float distance = (endPicPosition.x - picPosition.x) / (MainStatic.instance.storeDB.cars[model].capacity - 1);

		PassengerBlockProperties pbp = passenger.GetComponent<PassengerBlockProperties>();

		currentPicture = Instantiate(picPrefab) as GameObject;
		currentPicture.transform.SetParent(passengerPicHolder);
		passPic = currentPicture.GetComponent<PassengerPicture>();
		passPic.pic.sprite = pbp.avatarHead;

		// The jumper figure is created now under the generator's jumper parent and kept on the
		// picture; PlayGettingOffAnimation activates it at drop-off.
		GameObject jumperInstance = Instantiate(pbp.jumper) as GameObject;
		jumperInstance.transform.parent = GameManager.instance.passengerGenerator.jumperParent;
		passPic.jumper = jumperInstance.GetComponent<People>();

		passCondition = MainStatic.instance.storeDB.passengers[pbp.passNum].condition;
		AddPassengerCondition(passCondition);

		RectTransform rT = currentPicture.GetComponent<RectTransform>();
		rT.localPosition = picPosition;
		// Takes the lowest free slot and records it in currentPicPosition for the drop-off point.
		for(int i = 0; i < MainStatic.instance.storeDB.cars[model].capacity; i++) {
			if(!picPositions[i]) {
				rT.localPosition += new Vector3(i * distance, 0, 0);

				picPositions[i] = true;
				currentPicPosition = i;
				break;
			}
		}

		// Reuses distance as a shrink amount: capacity 4 keeps scale 1 and capacity 5 gives 0.82,
		// so bigger cars get smaller pictures.
		distance = (MainStatic.instance.storeDB.cars[model].capacity - 4) * 0.18f;
		rT.localScale = new Vector3(1 - distance, 1 - distance, 1 - distance);

		currentPicture.GetComponent<Image>().SetNativeSize();
	}

	void RemovePassengerPic(GameObject dropOffPointObj) {
		DropOffPoint dOP = dropOffPointObj.GetComponent<DropOffPoint>();
		picPositions[dOP.picPosition] = false;
		Destroy(dOP.picture);
	}

	/// <summary>
	/// Football payout is dropOffReward times 50 divided by 10, floored, so a reward of 3 gives 15
	/// coins; zero or less shows and pays nothing.
	/// </summary>
	void AddMoney() {
		SetRewardTextPosition();
		// Add money

		float constantCoins = 50f;

		int moneyEarned = Mathf.FloorToInt(GameManager.instance.carProperties.dropOffReward * constantCoins * 1 / 10f);

		if(moneyEarned > 0) {
			coinRewardText.text = "+" + moneyEarned;
			coinRewardAnimator.SetTrigger("MoveUp");
			MainStatic.instance.moneySystem.AddCoins(moneyEarned, CoinEarnedMethod.InGame);
		}
	}

	/// <summary>
	/// Pays floor(dropOffReward × metre × coinCoefficient / 10); reward 2, metre 100 and
	/// coefficient 1.5 give 30 coins. The colour bonus follows after colourRewardDelay only when
	/// this amount is positive, though FindDropOffColour's quest update and sounds run either way.
	/// </summary>
	void AddMoney(DropOffPoint dropOff) {
		SetRewardTextPosition();
		float colourReward = FindDropOffColour(dropOff);
		float metre = dropOff.metre;
		int moneyEarned = Mathf.FloorToInt(GameManager.instance.carProperties.dropOffReward * metre * MainStatic.instance.storeDB.passengers[dropOff.passengerNum].coinCoefficient / 10f);


		if(moneyEarned > 0) {
			coinRewardText.text = "+" + moneyEarned;
			coinRewardAnimator.SetTrigger("MoveUp");

			StartCoroutine(TriggerColourTextReward(Mathf.FloorToInt(colourReward)));

			MainStatic.instance.moneySystem.AddCoins(moneyEarned, CoinEarnedMethod.InGame);
		}
	}

	/// <summary>
	/// The text colour changes only when coins equals one of the three band rewards, otherwise it
	/// keeps its previous colour; the bonus is added even when it is zero.
	/// </summary>
	IEnumerator TriggerColourTextReward(int coins) {
		yield return new WaitForSeconds(colourRewardDelay);
		colourCoinRewardText.text = "+" + coins;
		if(coins == greenReward) {
			colourCoinRewardText.color = Color.green;
		} else if(coins == yellowReward) {
			colourCoinRewardText.color = Color.yellow;
		} else if(coins == redReward) {
			colourCoinRewardText.color = Color.red;
		}
		colourCoinRewardAnimator.SetTrigger("MoveUp");
		MainStatic.instance.moneySystem.AddCoins(coins, CoinEarnedMethod.InGame);
	}

	/// <summary>
	/// The jumper starts at the current distance in the player's lane; a Normal stop plays GetOff,
	/// any other state JumpOff.
	/// </summary>
	void PlayGettingOffAnimation(GameObject dropOffPointObj, DropOffState doState) {
		DropOffPoint dOP = dropOffPointObj.GetComponent<DropOffPoint>();
		People p = dOP.picture.GetComponent<PassengerPicture>().jumper;
		p.Activate(GameManager.instance.distanceCovered, GameManager.instance.playerMoveLines.currentLane);
		if(doState == DropOffState.Normal) {
			p.myAnimator.SetTrigger("GetOff");
		} else {
			p.myAnimator.SetTrigger("JumpOff");
		}
		p.isJumper = Jump.GoingDown;
	}

	void AddPassenger(int numberOfPassengers) {
		availableSeats -= numberOfPassengers;
	}
    
	void RemovePassenger(int numberOfPassengers) {
		availableSeats += numberOfPassengers;
	}

	/// <summary>
	/// Each list is walked fully before RemoveRange clears it, so pooling a point does not shift
	/// the indexes being read.
	/// </summary>
	public void RemoveAllPassengers() {
		for(int i = 0; i < dropOffManager.activeDropOffs.Count; i++) {
			RemovePassengerFromCar(dropOffManager.activeDropOffs[i].gameObject);
			RemovePassengerPic(dropOffManager.activeDropOffs[i].gameObject);
			dropOffManager.AddToPool(dropOffManager.activeDropOffs[i].gameObject);
		}
		dropOffManager.activeDropOffs.RemoveRange(0, dropOffManager.activeDropOffs.Count);

		for(int i = 0; i < dropOffManager.nextDropOffPoints.Count; i++) {
			RemovePassengerFromCar(dropOffManager.nextDropOffPoints[i].gameObject);
			RemovePassengerPic(dropOffManager.nextDropOffPoints[i].gameObject);
			dropOffManager.AddToPool(dropOffManager.nextDropOffPoints[i].gameObject);
		}
		dropOffManager.nextDropOffPoints.RemoveRange(0, dropOffManager.nextDropOffPoints.Count);

		footballPassInOneGo = 0;
	}

	/// <summary>
	/// A negative playerX - dropOffX means the car stopped before the point and is judged by the
	/// left thresholds, otherwise by the right ones. Bands are tried green, yellow, red against
	/// absolute threshold values: with leftGreen 1, leftYellow 2 and the car 1.5 units short, the
	/// result is Yellow. Beyond red gives Null, a bonus of 0 and the out-of-area quest event.
	/// </summary>
	float FindDropOffColour(DropOffPoint dropOffPoint) {
		float playerX = GameManager.instance.playerMoveForward.transform.position.x;
		float dropOffX = dropOffPoint.myTransform.position.x;

		if(playerX - dropOffX < 0) {
			if(Mathf.Abs(playerX - dropOffX) < Mathf.Abs(dropOffPoint.leftGreen)) {
				dropOffColour = DropOffColour.Green;
			} else if(Mathf.Abs(playerX - dropOffX) < Mathf.Abs(dropOffPoint.leftYellow)) {
				dropOffColour = DropOffColour.Yellow;
			} else if(Mathf.Abs(playerX - dropOffX) < Mathf.Abs(dropOffPoint.leftRed)) {
				dropOffColour = DropOffColour.Red;
			} else {
				dropOffColour = DropOffColour.Null;
			}
		} else {
			if(Mathf.Abs(playerX - dropOffX) < Mathf.Abs(dropOffPoint.rightGreen)) {
				dropOffColour = DropOffColour.Green;
			} else if(Mathf.Abs(playerX - dropOffX) < Mathf.Abs(dropOffPoint.rightYellow)) {
				dropOffColour = DropOffColour.Yellow;
			} else if(Mathf.Abs(playerX - dropOffX) < Mathf.Abs(dropOffPoint.rightRed)) {
				dropOffColour = DropOffColour.Red;
			} else {
				dropOffColour = DropOffColour.Null;
			}
		}

		float colourReward;

		switch(dropOffColour) {
		case DropOffColour.Green: {
				colourReward = greenReward;

				QuestManager.Instance.TakePassengersToDestination(PassengerArrowColor.Green);

				SoundManager.instance.PlayPassengerSound(MainStatic.instance.storeDB.passengers[dropOffPoint.passengerNum].passName + "GettingOff");
				SoundManager.instance.PlayDriverSound("PassengerGetsOff");

				break;
			}
		case DropOffColour.Yellow: {
				colourReward = yellowReward;

				QuestManager.Instance.TakePassengersToDestination(PassengerArrowColor.Yellow);

				SoundManager.instance.PlayPassengerSound(MainStatic.instance.storeDB.passengers[dropOffPoint.passengerNum].passName + "GettingOff");
				SoundManager.instance.PlayDriverSound("PassengerGetsOff");

				break;
			}
		case DropOffColour.Red: {
				colourReward = redReward;

				QuestManager.Instance.TakePassengersToDestination(PassengerArrowColor.Red);

				SoundManager.instance.PlayPassengerSound(MainStatic.instance.storeDB.passengers[dropOffPoint.passengerNum].passName + "Jump");
				SoundManager.instance.PlayDriverSound("PassengerPaysLess");

				break;
			}
		default: {
				colourReward = 0f;

				QuestManager.Instance.TakeOffPassengersOutOfArea();

				SoundManager.instance.PlayPassengerSound(MainStatic.instance.storeDB.passengers[dropOffPoint.passengerNum].passName + "Jump");
				SoundManager.instance.PlayDriverSound("PassengerDoesntPay");

				break;
			}

		}

		return colourReward;
	}

	/// <summary>
	/// Other condition values are ignored here and in RemovePassengerCondition, so the counters
	/// stay balanced while each pickup is paired with one removal.
	/// </summary>
	public void AddPassengerCondition(PassengerCondition cond) {
		switch(cond) {
		case PassengerCondition.Young: {
				youngPassenger++;
				break;
			}
		case PassengerCondition.Old: {
				oldPassenger++;
				break;
			}
		case PassengerCondition.Normal: {
				normalPassenger++;
				break;
			}
		}
	}

	public void RemovePassengerCondition(PassengerCondition cond) {
		switch(cond) {
		case PassengerCondition.Young: {
				youngPassenger--;
				break;
			}
		case PassengerCondition.Old: {
				oldPassenger--;
				break;
			}
		case PassengerCondition.Normal: {
				normalPassenger--;
				break;
			}
		}
	}

	/// <summary>
	/// Places the reward popups 2.1 units above the player car, converted to screen space; both
	/// payouts call it before showing text.
	/// </summary>
	public void SetRewardTextPosition() {
		rewardHolder.anchoredPosition = GameManager.instance.WorldPointToScreenPoint(GameManager.instance.playerCollision.myTransform.position + new Vector3(0f, 2.1f, 0f));
	}

	private bool IsAnotherOneOfThisTypeAboard(string peopleName) {
		// A passenger aboard has a point either still queued or already on the road.
		foreach(DropOffPoint dp in dropOffManager.nextDropOffPoints) {
			if(MainStatic.instance.storeDB.passengers[dp.passengerNum].passName == peopleName) {
				return true;
			}
		}
		foreach(DropOffPoint dp in dropOffManager.activeDropOffs) {
			if(MainStatic.instance.storeDB.passengers[dp.passengerNum].passName == peopleName) {
				return true;
			}
		}

		return false;
	}
}
