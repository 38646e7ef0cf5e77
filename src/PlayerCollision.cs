/*
 * Handles the player car's trigger contacts and lane-change near misses during a run.
 * OnTriggerEnter reacts once when contact begins: obstacle damage and crashes, scaring people,
 * drop-offs from behind, thieves and the drop-off arrow. OnTriggerStay repeats for every physics
 * step of overlap: pickups and drop-offs while stopped, speed bumps, traffic lights, street-car
 * crashes, horn and coins. Every trigger handler does nothing once gameManager.isAlive is false,
 * and all of them use the references cached in Start. The CheckNearMiss overloads and
 * CheckScaredPassenger are public entry points that measure horizontal gaps to objects in a lane,
 * and a near miss starts a delayed coroutine that pays out the reward.
 */
using UnityEngine;
using System.Collections;

public class PlayerCollision : MonoBehaviour {

	/// <summary>
	/// leftX and rightX are x offsets from myTransform.position.x to the car's left and right
	/// edges, used in every gap test below.
	/// </summary>
	public Transform myTransform;
	public float leftX;
	public float rightX;

	private GameManager gameManager;
	private OnBoardPassengers onBoardManager;
    private bool checkingNearMiss;
	/// <summary>
	/// A gap strictly below this counts as close; with 1.5, a 1.2 gap counts and a 1.5 gap does
	/// not.
	/// </summary>
	public float nearMissMeter;
	/// <summary>
	/// Coins paid and shown as "+N" for each near miss or Layi, through AddNearMissCoins.
	/// </summary>
	public int nearMissReward;

	void Start () {
		gameManager = GameManager.instance;
		// Looked up on the passenger generator's GameObject; pickups and drop-offs in the trigger
		// handlers go through this reference.
		onBoardManager = gameManager.passengerGenerator.gameObject.GetComponent<OnBoardPassengers>();
        checkingNearMiss = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if (gameManager.isAlive)
        {
            if (other.gameObject.CompareTag("Obstacle"))
            {
                // Street cars are skipped on entry and handled in OnTriggerStay. Every other
                // obstacle costs its damage in health and gets Interact before breakable picks
                // crash or pass.
                if (other.GetComponent<Obstacle>().type != ObstacleType.Car)
                {
                    gameManager.carProperties.DecreaseProperty(PlayerProperty.Health, other.GetComponent<Obstacle>().damage);
                    other.GetComponent<EnvironmentObject>().Interact();

                    Obstacle obs = other.GetComponent<Obstacle>();

                    // Unbreakable means a crash, except a guilty suspicious car, which returns
                    // here after the health loss above but before any sound, crash or game over.
                    if (!obs.breakable)
                    {
                        if (obs.type == ObstacleType.SuspiciousCar)
                        {
                            if (obs.GetComponent<SuspiciousCar>().isGuilty)
                                return;
                        }
                        // Only these three types add the environment crash sound; every
                        // unbreakable crash gets the driver crash voice.
                        if (obs.type == ObstacleType.ParkedCar || obs.type == ObstacleType.Ambulance || obs.type == ObstacleType.FireEngine)
                        {
                            SoundManager.instance.PlayEnvironmentSound("Crash", false);
                        }
						SoundManager.instance.StopDriverSound();
						if (gameManager.gameMode == GameMode.Football)
						{
							SoundManager.instance.PlayDriverSound("FootballCrash");
						}
						else
						{
							SoundManager.instance.PlayDriverSound("Crash");
						}
						// Reports true as the last argument, as CheckGuilty does in the branch
						// that also takes health.
						QuestManager.Instance.Crash(obs.type, gameManager.isBehindRedLight, Mathf.FloorToInt(gameManager.distanceCovered), true);
                        gameManager.playerMoveForward.Crash();
                        // During a police chase the crash plays out but the run is not ended here.
                        if (!gameManager.obstacleManager.PoliceIsChasing())
                            gameManager.GameOver(GameOverReason.CrashObstacle);
                    }
                    else
                    {
                        // Zebra crossings, crossroads and speed bumps cost no oil; other breakable
                        // obstacles cost motorReduceAmount. Speed bumps also skip Passed, since
                        // OnTriggerStay handles them through CheckSpeed.
                        if (obs.type != ObstacleType.ZebraCrossing && obs.type != ObstacleType.Crossroads && obs.type != ObstacleType.SpeedBump)
                            gameManager.carProperties.DecreaseProperty(PlayerProperty.Oil, GameManager.instance.carProperties.motorReduceAmount);
                        if (obs.type != ObstacleType.SpeedBump)
                            gameManager.playerMoveForward.Passed(obs.type);
                    }
                }
            }
            else if (other.gameObject.CompareTag("People"))
            {
                if (gameManager.gameMode != GameMode.Police)
                {
                    // Speed must be strictly above scarePassengerSpeed, and in Police mode people
                    // never react on entry.
                    if (gameManager.playerMoveForward.speed > gameManager.playerMoveForward.scarePassengerSpeed)
                    {
                        other.GetComponent<EnvironmentObject>().Interact();
                    }
                }
            }
            else if (other.gameObject.CompareTag("PassDropOff"))
            {
                ///Drop Off Behind
                onBoardManager.DropOffPassenger(other.transform.parent.gameObject, DropOffState.JumpOff);
            }
            else if (other.gameObject.CompareTag("Thief"))
            {
                ///Thief falling
                other.GetComponent<Thief>().Fall();
            }
            else if (other.gameObject.CompareTag("DropOffPoint"))
            {
                // Paired with ExitedDropOff in OnTriggerExit, so the arrow is told both when the
                // car enters a drop-off point and when it leaves.
                gameManager.arrow.EnteredDropOff(other.GetComponent<DropOffPoint>());
            }
        }
	}

	/// <summary>
	/// Runs on every physics step of overlap, so each call below may repeat for as long as contact
	/// lasts; nothing in this method limits them to once.
	/// </summary>
	void OnTriggerStay (Collider other) {
		if (gameManager.isAlive) 
		{
			// Pickup, drop-off and crossing rewards need the car fully stopped, as tested by
			// PlayerHasStopped.
			if (PlayerHasStopped())
            {
				if (other.gameObject.CompareTag("Passenger"))
                {
					onBoardManager.TryToPickupPassengers (other.gameObject);
				}
				
                if (other.gameObject.CompareTag("DropOffPoint"))
                {
                    onBoardManager.DropOffPassenger(other.gameObject, DropOffState.GetOff);
                }
                
                // A stopped car's obstacle also gets Interact again in the block below, so twice
                // per step.
                if (other.gameObject.CompareTag("Obstacle"))
                {
                    Obstacle obs = other.GetComponent<Obstacle>();

                    obs.Interact();
                    if (obs.type == ObstacleType.ZebraCrossing)
                    {
						other.GetComponent<ZebraCrossing>().GiveZebraCrossingReward();
                    }else if (obs.type == ObstacleType.Crossroads)
                    {
                        // Crossroads pay out only while the player waits behind a red light.
                        if(gameManager.isBehindRedLight)
                            other.GetComponent<Crossroads>().GiveZebraCrossingReward();
                    }
                }
			}

            // Runs whether moving or stopped.
            if (other.gameObject.CompareTag("Obstacle"))
            {
                Obstacle obs = other.GetComponent<Obstacle>();

                obs.Interact();

                if (obs.type == ObstacleType.SpeedBump)
                {
                    other.GetComponent<SpeedBump>().CheckSpeed();
                }else if (obs.type == ObstacleType.Crossroads)
                {
                    other.GetComponent<Crossroads>().CheckTrafficLights();
                }else if (obs.type == ObstacleType.Car && !gameManager.playerMoveForward.carOff)
                {
                    CheckGuilty(other.GetComponent<StreetCar>());

                    // Touching a street car always runs the crash, whoever was at fault, once: the
                    // crash switches the car off, and a chase leaves the run going with the cars
                    // still touching. CheckGuilty only decides the health loss and the quest report.
                    GameOver();
                }
            }

            if (other.gameObject.CompareTag("People"))
            {
                // People react every step while the horn sounds, with no mode or speed check,
                // unlike the entry path.
                if (gameManager.horn.isHonking)
                {
                    other.GetComponent<EnvironmentObject>().Interact();
                }
            }else if (other.gameObject.CompareTag("Coin"))
            {
                // The coin is taken only if CanPickupCoin allows it; otherwise it stays and is
                // tested again on the next step.
                if (gameManager.coinManager.CanPickupCoin())
                    other.GetComponent<EnvironmentObject>().Interact();
            }
        }
	}

    /// <summary>
    /// Crash path for street cars. Unlike the obstacle path it always plays the environment crash
    /// sound and ends the run with CrashCar. It sends no quest report, because CheckGuilty has
    /// already sent one.
    /// </summary>
    public void GameOver()
    {
        SoundManager.instance.PlayEnvironmentSound("Crash", false);
		SoundManager.instance.StopDriverSound();
		if (gameManager.gameMode == GameMode.Football)
		{
			SoundManager.instance.PlayDriverSound("FootballCrash");
		}
		else
		{
			SoundManager.instance.PlayDriverSound("Crash");
		}
		gameManager.playerMoveForward.Crash();
        if (!gameManager.obstacleManager.PoliceIsChasing())
            gameManager.GameOver(GameOverReason.CrashCar);
    }

    void OnTriggerExit(Collider other)
    {
        if (gameManager.isAlive)
        {
            if (other.gameObject.CompareTag("DropOffPoint"))
            {
                gameManager.arrow.ExitedDropOff();
            }
        }
    }

    /// <summary>
    /// Compares the float speed with exactly 0, so a car that is only slowing does not count as
    /// stopped.
    /// </summary>
    bool PlayerHasStopped(){
		if (gameManager.playerMoveForward.speed == 0) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Unity calls Reset in the editor when the component is added or reset, so myTransform fills
	/// itself without manual wiring.
	/// </summary>
	void Reset () {
		myTransform = transform;
	}

	/// <summary>
	/// Uses the player's current lane. The first unbreakable obstacle or pit in it whose left edge
	/// is within nearMissMeter of the car's right edge is a near miss. For Up or Down, a second
	/// such obstacle in the lane above or below, with its right edge within nearMissMeter of the
	/// car's left edge, upgrades it to Layi. Each return means at most one coroutine starts per
	/// call.
	/// </summary>
	public void CheckNearMiss(Direction direction)
	{
        foreach (Obstacle obs in gameManager.obstacleManager.activeObstacles)
        {
            if (!obs.breakable || obs.type == ObstacleType.Pit)
            {
                if (obs.Lane == gameManager.playerMoveLines.currentLane)
                {
                    // Example: obstacle x 10 with leftX -1 gives edge 9, and car x 7 with rightX
                    // 1.5 gives 8.5. The gap of 0.5 is below a nearMissMeter of 1, so it counts.
                    if (Mathf.Abs((obs.myTransform.position.x + obs.leftX) - (myTransform.position.x + rightX)) < nearMissMeter)
                    {
                        Debug.Log(obs.Lane);
                        if (direction == Direction.Up)
                        {
                            foreach (Obstacle obs2 in gameManager.obstacleManager.activeObstacles)
                            {
                                if (!obs2.breakable || obs2.type == ObstacleType.Pit)
                                {
                                    if (obs2.Lane == gameManager.playerMoveLines.currentLane + 1)
                                    {
                                        if (Mathf.Abs((obs2.myTransform.position.x + obs2.rightX) - (myTransform.position.x + leftX)) < nearMissMeter)
                                        {
                                            StartCoroutine(AfterLayi(obs.type));
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                        else if (direction == Direction.Down)
                        {
                            foreach (Obstacle obs2 in gameManager.obstacleManager.activeObstacles)
                            {
                                if (!obs2.breakable || obs2.type == ObstacleType.Pit)
                                {
                                    if (obs2.Lane == gameManager.playerMoveLines.currentLane - 1)
                                    {
                                        if (Mathf.Abs((obs2.myTransform.position.x + obs2.rightX) - (myTransform.position.x + leftX)) < nearMissMeter)
                                        {
                                            StartCoroutine(AfterLayi(obs.type));
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                        // Also reached when Up or Down found no neighbour, and for any other
                        // direction.
                        StartCoroutine(AfterNearMiss(obs.type));
                        return;
                    }
                }
            }
        }
	}

	/// <summary>
	/// Same test, but on the lane the caller passes, and only obstacles with IsActive set are taken
	/// as the first match.
	/// </summary>
	public void CheckNearMiss(Direction direction,int lastLane)
	{
        foreach (Obstacle obs in gameManager.obstacleManager.activeObstacles)
        {
            if(obs.IsActive)
            {
                if (!obs.breakable || obs.type == ObstacleType.Pit)
                {
                    if (obs.Lane == lastLane)
                    {
                        if (Mathf.Abs((obs.myTransform.position.x + obs.leftX) - (myTransform.position.x + rightX)) < nearMissMeter)
                        {
                            if (direction == Direction.Up)
                            {
                                foreach (Obstacle obs2 in gameManager.obstacleManager.activeObstacles)
                                {
                                    if (!obs2.breakable || obs2.type == ObstacleType.Pit)
                                    {
                                        if (obs2.Lane == lastLane + 1)
                                        {
                                            if (Mathf.Abs((obs2.myTransform.position.x + obs2.rightX) - (myTransform.position.x + leftX)) < nearMissMeter)
                                            {
                                                StartCoroutine(AfterLayi(obs.type));
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (direction == Direction.Down)
                            {
                                foreach (Obstacle obs2 in gameManager.obstacleManager.activeObstacles)
                                {
                                    if (!obs2.breakable || obs2.type == ObstacleType.Pit)
                                    {
                                        if (obs2.Lane == lastLane - 1)
                                        {
                                            if (Mathf.Abs((obs2.myTransform.position.x + obs2.rightX) - (myTransform.position.x + leftX)) < nearMissMeter)
                                            {
                                                StartCoroutine(AfterLayi(obs.type));
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                            StartCoroutine(AfterNearMiss(obs.type));
                            return;
                        }
                    }
                }
            }
        }
	}

	/// <summary>
	/// Gap between the street car's right edge and the player's left edge. Above 1 with the car not
	/// braking, the player loses the car's damage and the report passes true; otherwise the report
	/// passes false and no health is lost. Example: car edge 5+2=7, player edge 4-1=3, gap 4, so
	/// health is lost unless the car brakes.
	/// </summary>
	private void CheckGuilty(StreetCar obs)
    {

        if (Mathf.Abs((obs.myTransform.position.x +obs.rightX) - (myTransform.position.x+leftX)) > 1 && !obs.braking)
        {
			QuestManager.Instance.Crash(obs.type, gameManager.isBehindRedLight, Mathf.FloorToInt(gameManager.distanceCovered), true);
			gameManager.carProperties.DecreaseProperty(PlayerProperty.Health, obs.damage);
        }
        else
        {
			QuestManager.Instance.Crash(obs.type, gameManager.isBehindRedLight, Mathf.FloorToInt(gameManager.distanceCovered), false);
		}
    }

	IEnumerator AfterNearMiss(ObstacleType obsType){
        // Waits 0.3 seconds, then pays out only if the player is still alive, so a crash right
        // after the pass cancels the reward.
        yield return new WaitForSeconds (0.3f);
		if (gameManager.isAlive)
		{
			gameManager.hudManager.SetNearMissEffectPosition();
			gameManager.hudManager.nearMissText.text = "ﻰﻳﻮﻣ";
			/////Animation
			gameManager.hudManager.nearMissAnimator.SetTrigger ("Enter");
			
			// Random.value is in [0,1], so about half the time the driver voice plays and
			// otherwise a passenger line is tried.
			float randomWowOrPassengerSound = Random.value;

			if (randomWowOrPassengerSound < 0.5f)
			{
				if (GameManager.instance.gameMode == GameMode.Football)
				{
					SoundManager.instance.PlayDriverSound("FootballNearMiss");
				}
				else
				{
					SoundManager.instance.PlayDriverSound ("NearMiss");
				}
			}
			else
			{
				PlayPassengerSound();
			}

			///Frighten Passengers
			if(gameManager.onBoardPassengers.youngPassenger > 0){
				Debug.Log ("Happy Passenger");
			}
			if(gameManager.onBoardPassengers.oldPassenger > 0){
				Debug.Log ("Frightened Passenger");
			}

			///Police Fines
			if (gameManager.police.IsActive) {
				gameManager.police.StartChase(false, true);
			}

			gameManager.scoreManager.NearMiss();

			// Reads police.IsActive after StartChase, so the quest sees any change that call made.
			QuestManager.Instance.NearMiss(obsType, gameManager.police.IsActive);

			AddNearMissCoins();				
			
			MainStatic.instance.statsManager.AddNearMisses(1);
		}
	}

	/// <summary>
	/// Same flow as AfterNearMiss, but with the Layi sound, scoreManager.Layi, StartChase(true,
	/// false) and the AddLayis stat.
	/// </summary>
	IEnumerator AfterLayi(ObstacleType obsType)
	{
		yield return new WaitForSeconds (0.3f);
		if (gameManager.isAlive)
		{
			gameManager.hudManager.SetNearMissEffectPosition();
			gameManager.hudManager.nearMissText.text = "ﻰﻳﺎﻟ";
			/////Animation
			gameManager.hudManager.nearMissAnimator.SetTrigger ("Enter");

			float randomLayiOrPassengerSound = Random.value;
			if (randomLayiOrPassengerSound < 0.5f)
			{
				if (GameManager.instance.gameMode == GameMode.Football)
				{
					SoundManager.instance.PlayDriverSound("FootballNearMiss");
				}
				else
				{
					SoundManager.instance.PlayDriverSound ("Layi");
				}
			}
			else
			{
				PlayPassengerSound();
			}

			Debug.Log ("Layi");
			///Frighten Passengers
			if (gameManager.onBoardPassengers.youngPassenger > 0) {
				Debug.Log ("Happy Passenger");
			}
			if (gameManager.onBoardPassengers.oldPassenger > 0) {
				Debug.Log ("Frightened Passenger");
			}

			///Police Fines
			if (gameManager.police.IsActive) {
				gameManager.police.StartChase (true, false);
			}

			gameManager.scoreManager.Layi();
			QuestManager.Instance.NearMiss(obsType, gameManager.police.IsActive);

			AddNearMissCoins();

			MainStatic.instance.statsManager.AddLayis(1);
		}
	}
	
	/// <summary>
	/// With nearMissReward 5 this shows "+5", fires the MoveUp animation and credits 5 coins as
	/// earned in game.
	/// </summary>
	void AddNearMissCoins (){
		gameManager.onBoardPassengers.coinRewardText.text = "+" + nearMissReward;
		gameManager.onBoardPassengers.coinRewardAnimator.SetTrigger ("MoveUp");
		MainStatic.instance.moneySystem.AddCoins (nearMissReward, CoinEarnedMethod.InGame);
    }

	/// <summary>
	/// Voices the passenger of the first queued drop-off point; the sound name is that passenger's
	/// passName followed by "NearMiss". With no drop-off queued nothing plays, so that branch of
	/// the coin flip can be silent.
	/// </summary>
	void PlayPassengerSound()
	{
		if (gameManager.dropOffGenerator.nextDropOffPoints.Count > 0)
		{
			string passengerNearMissSoundString = string.Empty;

			passengerNearMissSoundString = MainStatic.instance.storeDB.passengers[gameManager.dropOffGenerator.nextDropOffPoints[0].passengerNum].passName;

			SoundManager.instance.PlayPassengerSound(passengerNearMissSoundString + "NearMiss", true);

			// A passenger flagged willGetScared also counts toward the quest.
			if (MainStatic.instance.storeDB.passengers[gameManager.dropOffGenerator.nextDropOffPoints[0].passengerNum].willGetScared)
			{
				QuestManager.Instance.FreakPassengersOut();
			}
		}
	}

	/// <summary>
	/// Only the first active person in nowLane within 4 units horizontally reacts, because of the
	/// break. Example: person x 12 and car x 9 give a gap of 3, below 4, so that person reacts.
	/// </summary>
	public void CheckScaredPassenger(int nowLane)
	{
        foreach (People person in gameManager.peopleManager.activePeople)
        {
            if (person.IsActive && person.Lane == nowLane)
            {
                if (Mathf.Abs(person.myTransform.position.x - myTransform.position.x) < 4)
                {
                    person.Interact();
                    break;
                }
            }
        }
	}
}
