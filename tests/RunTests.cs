// Jobs 21-32 and 34: a run in each mode, started from the menu and driven by the HUD's buttons and swipes.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a fresh run through StartRun, mostly silences spawning with Quiet, drives only
/// through Harness steps (taps on handlers, waits in seconds, screen touches), checks game state,
/// and ends with Harness.NoGameExceptions.
/// </summary>
public class RunTests
{
	/// <summary>
	/// These read through the singletons on every use, so after a restart or scene load they follow
	/// whatever instance is current rather than a stored one.
	/// </summary>
	static GameManager Game { get { return GameManager.instance; } }
	static PlayerMoveForward Car { get { return Game.playerMoveForward; } }
	static float X { get { return Game.player.transform.position.x; } }
	static int Coins { get { return MainStatic.instance.moneySystem.CurrentCoins; } }

	/// <summary>A returning player's run (the tutorial done, and what <paramref name="returning"/> adds to the saved game)
	/// in the mode, opened from its menu; unless asked not to, the car switched on and up to its normal speed.</summary>
	public static GameManager StartRun(string mode = "Classic", bool switchOn = true, System.Action returning = null)
	{
		// The tutorial flag and the returning callback are written after reaching the menu and
		// before the start tap, so they are in place when the run begins.
		Harness.ToMenu(mode);
		PlayerPrefs.SetInt("istutorial", 0);
		if (returning != null) returning();
		// Football mode wants a team before the run; the tests always take Esteghlal, which
		// Job34's sprite and fare checks rely on, and other modes spend that step on a zero wait.
		Harness.Run("tap UIManager.StartButtonOnClick", mode == "Football" ? "tap TeamSelectPanel.EsteghlalOnClick" : "wait 0", "wait 2");
		// Held past turnOnTime (1 s) the button gives way to the pedals, so there is nothing to let go of; then 1 s to speed.
		if (switchOn) Harness.Run("tap PlayerMoveForward.TurnOnButtonDown", "wait 2.1");
		return Game;
	}

	/// <summary>Only what a test puts on the road: the spawning managers rest.</summary>
	static void Quiet()
	{
		// Only these five managers are stopped; pooled objects can still be put on the road by
		// hand with Place or Activate.
		foreach (ManagerBase m in new ManagerBase[] { Game.obstacleManager, Game.carsManager, Game.peopleManager, Game.coinManager, Game.pavementManagers[0] })
			m.Disable();
	}

	internal static string Hold(string pedal, float seconds)
	{
		// The pedal string is the handler prefix, so "Brake" taps BrakeButtonDown and
		// BrakeButtonUp; the Harness log is returned. Holding "TurnOn" 0.5 s, under the 1 s
		// turn-on time, leaves the car off.
		return Harness.Run("tap PlayerMoveForward." + pedal + "ButtonDown", "wait " + seconds, "tap PlayerMoveForward." + pedal + "ButtonUp");
	}

	static void Swipe(int dy)
	{
		// A vertical drag at screen centre, then 0.3 s for the lane change. As the tests show, dy
		// 100 lowers the lane index by one, dy -100 raises it, and a 20-pixel drag changes
		// nothing.
		Harness.Run("touch down 960 540", "touch move 960 " + (540 + dy), "touch up 960 " + (540 + dy), "wait 0.3");
	}

	/// <summary>
	/// Moves one lane per swipe until there: from lane 3 to lane 1 takes two Swipe(100). The target
	/// must be a lane the taxi can reach, or the loop does not end.
	/// </summary>
	internal static void ToLane(int lane)
	{
		while (Game.playerMoveLines.currentLane != lane) Swipe(Game.playerMoveLines.currentLane > lane ? 100 : -100);
	}

	/// <summary>
	/// Steps the game with zero waits until X is at or past x, so it ends on the first frame beyond
	/// it. The car must be moving forward, or the loop never returns.
	/// </summary>
	static void DriveTo(float x)
	{
		while (X < x) Harness.Run("wait 0");
	}

	/// <summary>Brakes to a stop with the taxi's middle at x (from normal speed the stop takes 2.5 units) and holds it.</summary>
	internal static void StopAt(float x)
	{
		// Braking starts 2.45 units early, so for x = 40 the brake goes down at X = 37.55 and the
		// 2.5-unit stop ends near 40.05. The 1.1 s covers the stop, and the brake is still held on
		// return.
		DriveTo(x - 2.45f);
		Harness.Run("tap PlayerMoveForward.BrakeButtonDown", "wait 1.1");
	}

	/// <summary>The next passenger waiting ahead, in their lane.</summary>
	static PassengerBlockProperties NextPassenger()
	{
		PassengerBlockProperties block;
		// Takes the first listed passenger more than 8 units ahead, skipping any too close to stop
		// for, and polls in 0.1 s steps until one shows up.
		while ((block = Game.passengerGenerator.activePassengers.FirstOrDefault(p => p.myTransform.position.x > X + 8f)) == null)
			Harness.Run("wait 0.1");
		ToLane(block.Lane);
		return block;
	}

	/// <summary>Stops beside the next passenger until they are in.</summary>
	internal static PassengerBlockProperties Board()
	{
		PassengerBlockProperties block = NextPassenger();
		StopAt(block.myTransform.position.x);
		// The 1.5 s with the brake held lets boarding finish. The block is returned whether or not
		// the passenger got in, which the full-car and football tests use for refused stops.
		Harness.Run("wait 1.5", "tap PlayerMoveForward.BrakeButtonUp");
		return block;
	}

	/// <summary>Waits for the passenger's drop-off point to come up ahead and takes its lane.</summary>
	internal static DropOffPoint NextDropOff()
	{
		// Only the first queued point is followed, and it must exist or the index throws; the loop
		// waits until that point is switched on.
		DropOffPoint point = Game.dropOffGenerator.nextDropOffPoints[0];
		while (!point.gameObject.activeSelf) Harness.Run("wait 0.1");
		// Lanes sit at y = -lane (Job22 finds lane 0 at y 0), so a point at y -2 gives lane 2,
		// with rounding absorbing small offsets.
		ToLane(Mathf.RoundToInt(-point.myTransform.position.y));
		return point;
	}

	/// <summary>Runs into a parked car in the taxi's lane and waits out the crash.</summary>
	static void Crash()
	{
		// Three units ahead in the current lane; the 2 s wait covers the crash and the delay
		// before the game-over panel, which Job26 sees after 1.8 s.
		Place(Obstacle<ParkedCarObstacle>(), 3f, Game.playerMoveLines.currentLane);
		Harness.Run("wait 2");
	}

	static T Obstacle<T>() where T : Obstacle
	{
		// Returns the first pooled obstacle of that type, active or not, so repeated calls give
		// the same object; tests deactivate it before placing it again. First throws if the pool
		// has none.
		return Game.obstacleManager.obstacles.OfType<T>().First();
	}

	/// <summary>Puts the obstacle on the road as its manager does, its left edge gap units ahead of the taxi's front.</summary>
	static T Place<T>(T obstacle, float gap, int lane) where T : EnvironmentObject
	{
		// With X 10, rightX 1.2 and gap 3 this activates at 14.2. A negative gap puts the left
		// edge behind the front, as with Job22's pit at -3.3 or the bump under the car at -0.2.
		obstacle.Activate(X + Game.playerCollision.rightX + gap, lane);
		return obstacle;
	}

	[Fact]
	public void Job21_HoldingTurnOnStartsTheCar_ThenAccelerateAndBrake()
	{
		StartRun(switchOn: false);
		Assert.True(Car.turnOnButton.gameObject.activeInHierarchy);
		Hold("TurnOn", 0.5f);
		Assert.True(Car.carOff);

		// Held past the turn-on time, the car starts and the pedals replace the button; one more
		// second brings normalSpeed.
		Harness.Run("tap PlayerMoveForward.TurnOnButtonDown", "wait 1.1");
		Assert.False(Car.carOff);
		Assert.True(Car.accelerateButton.gameObject.activeInHierarchy && !Car.turnOnButton.gameObject.activeInHierarchy);
		Harness.Run("wait 1");
		Assert.Equal(Car.normalSpeed, Car.speed);
		Harness.Run("tap PlayerMoveForward.AccelerateButtonDown", "wait 0.6");
		Assert.True(Car.speed > Car.normalSpeed);
		Harness.Run("tap PlayerMoveForward.AccelerateButtonUp", "tap PlayerMoveForward.BrakeButtonDown", "wait 1.1");
		// A 1.1 s brake reaches zero and the car stays put; distanceCovered is the floor of the
		// stop position, so a stop at 23.7 gives 23.
		Assert.Equal(0f, Car.speed);
		float x = X;
		Harness.Run("wait 0.5");
		Assert.Equal(x, X);
		Assert.Equal(Mathf.FloorToInt(x), Game.distanceCovered);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void Job22_SwipesChangeLane_PassingCloseIsANearMiss_BetweenTwoALayi()
	{
		StartRun();
		Quiet();
		Swipe(100);
		Assert.Equal(0, Game.playerMoveLines.currentLane);
		Assert.Equal(0f, Game.player.transform.position.y, 3);
		// This short drag must not count: the two full swipes after it go from lane 0 to lane 2.
		Swipe(20);
		Swipe(-100);
		Swipe(-100);
		Assert.Equal(2, Game.playerMoveLines.currentLane);

		int coins = Coins;
		// A parked car 1.5 units ahead in lane 2, swiped past into lane 1, counts as a near miss
		// in score, HUD text, coins and stats.
		Place(Obstacle<ParkedCarObstacle>(), 1.5f, 2);
		Swipe(100);
		Harness.Run("wait 0.5");
		Assert.True(Game.isAlive);
		Assert.Equal(Game.scoreManager.nearMissScore, Game.scoreManager.GetScore());
		Assert.Equal("ﻰﻳﻮﻣ", Game.hudManager.nearMissText.text);
		Assert.Equal(coins + Game.playerCollision.nearMissReward, Coins);
		Assert.Equal(1, MainStatic.instance.statsManager.GetNearMisses());

		// Out between two: one close ahead in the lane left, one just behind in the lane beyond, is a layi.
		Obstacle<ParkedCarObstacle>().Deactivate();
		// The first parked car was deactivated, so Obstacle returns it again and Place puts it
		// ahead in lane 1, with a pit behind the front in lane 2.
		Place(Obstacle<ParkedCarObstacle>(), 1.5f, 1);
		Place(Obstacle<Pit>(), -3.3f, 2);
		Swipe(100);
		Harness.Run("wait 0.5");
		// Score is cumulative: after the first near miss it was nearMissScore, so this pass adds
		// layiScore alone.
		Assert.Equal(Game.scoreManager.nearMissScore + Game.scoreManager.layiScore, Game.scoreManager.GetScore());
		Assert.Equal("ﻰﻳﺎﻟ", Game.hudManager.nearMissText.text);
		Assert.Equal(1, MainStatic.instance.statsManager.GetLayis());
		Harness.NoGameExceptions();
	}

	[Fact]
	public void Job23_StoppingBesideAPassengerBoardsThem()
	{
		StartRun();
		Quiet();
		PassengerBlockProperties block = Board();
		Passenger passenger = MainStatic.instance.storeDB.passengers[block.passNum];
		Assert.Equal(passenger.numberOfPassengers, Game.onBoardPassengers.NumberOfPassengers);
		// Free seats are the first car's capacity less the party: capacity 4 and a party of 2
		// leave 2.
		Assert.Equal(MainStatic.instance.storeDB.cars[0].capacity - passenger.numberOfPassengers, Game.onBoardPassengers.availableSeats);
		Assert.False(block.IsActive);
		Assert.Single(Game.onBoardPassengers.passengerPicHolder.Cast<Transform>());
		Assert.Single(Game.dropOffGenerator.nextDropOffPoints);
		Assert.Equal(1, MainStatic.instance.statsManager.GetPassengersPickedUp());

		// Restarted while the next one walks to the door at the horn's call, that block goes back to the pool: reused, it waits.
		string[] restart = { "tap GameManager.PauseButtonOnClick", "tap GameManager.RestartButtonOnClick", "wait 1", "tap CommentPanel.CloseButtonOnClick", "wait 1" };
		// The script pauses, restarts, closes the comment panel and waits; it is reused twice.
		Harness.Run(restart);
		block = NextPassenger();
		// Stopping 2.5 units short does not board (Job25 checks this), so the horn is what sends
		// the passenger walking before the restart.
		StopAt(block.myTransform.position.x - 2.5f);
		Harness.Run("tap Horn.StartHorn", "tap Horn.StopHorn", "wait 0.3");
		Harness.Run(restart);
		// The same block is put back 10 units ahead in the new run; after 2 s it must still be
		// waiting, not boarded.
		Place(block, 10f, Game.playerMoveLines.currentLane);
		Harness.Run("wait 2");
		Assert.True(block.IsActive && !block.onBoard);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void Job24_StoppingAtTheDropOffPaysTheFareAndTheColourBonus()
	{
		StartRun();
		Quiet();
		Board();
		DropOffPoint point = NextDropOff();
		int coins = Coins;
		StopAt(point.myTransform.position.x);
		Harness.Run("wait 1");

		// The fare is the first car's dropOffReward times the point's metre over 10, floored:
		// reward 30 and metre 45 give floor(135) = 135.
		int fare = Mathf.FloorToInt(MainStatic.instance.storeDB.cars[0].dropOffReward * point.metre / 10f);
		Assert.Equal("+" + fare, Game.onBoardPassengers.coinRewardText.text);
		// The colour bonus is 20 here, so coins rise by fare plus 20.
		Assert.Equal("+20", Game.onBoardPassengers.colourCoinRewardText.text);
		Assert.Equal(coins + fare + 20, Coins);
		Assert.Equal(0, Game.onBoardPassengers.NumberOfPassengers);
		Assert.Equal(Game.scoreManager.dropOffPassengerScore, Game.scoreManager.GetScore());
		Assert.False(point.gameObject.activeSelf);

		// All back to the pool at once: none stays listed as on the road.
		Harness.Run("tap PlayerMoveForward.BrakeButtonUp");
		// After the brake is released, a second passenger is boarded and their point brought up,
		// so ReturnAllToPool runs with a drop-off on the road.
		Board();
		NextDropOff();
		Game.dropOffGenerator.ReturnAllToPool();
		Assert.Empty(Game.dropOffGenerator.activeDropOffs);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void Pickup_DrivingPastDoesNotBoard_AndAFullCarRefuses()
	{
		StartRun();
		Quiet();
		PassengerBlockProperties first = NextPassenger();
		// Passing 3 units beyond the passenger without stopping boards no one.
		DriveTo(first.myTransform.position.x + 3f);
		Assert.Equal(0, Game.onBoardPassengers.NumberOfPassengers);

		while (Game.onBoardPassengers.availableSeats > 0) Board();
		// Boarding repeats while seats remain; the next stop is refused, leaving the block on the
		// road, not on board, already checked, and the car-full animation triggered.
		PassengerBlockProperties next = Board();
		Assert.True(next.IsActive && !next.onBoard && next.hasCheckedToPickup);
		Assert.True(Game.hudManager.carFullAnimator.WasTriggered("Enter"));
		Assert.Equal(MainStatic.instance.storeDB.cars[0].capacity, Game.onBoardPassengers.NumberOfPassengers);

		// All back to the pool at once: none stays listed as on the road.
		Game.passengerGenerator.ReturnAllToPool();
		// The pool is emptied while passengers are listed, and the active list must come back
		// empty.
		Assert.Empty(Game.passengerGenerator.activePassengers);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void Job25_TheHornRushesTheCarAheadBoardsNearbyAndIsFinedUnderTheSign()
	{
		StartRun();
		Quiet();
		// Every car gives way (each rolls its will as it first comes on the road).
		Game.horn.hornCarRushChance = 1f;
		// The rush chance is set before the manager is enabled, so the first car spawned has
		// already rolled it; the manager goes off again once that car exists.
		Game.carsManager.Enable();
		while (!Game.obstacleManager.activeObstacles.Any(o => o.type == ObstacleType.Car)) Harness.Run("wait 0.1");
		StreetCar car = (StreetCar)Game.obstacleManager.activeObstacles.First(o => o.type == ObstacleType.Car);
		Game.carsManager.Disable();
		ToLane(car.Lane);
		while (car.myTransform.position.x + car.leftX - X > 6f) Harness.Run("wait 0");
		// The car's left edge is now at most 6 units ahead of X; the horn tap must cut Sham by
		// shamHornReduceAmount, and its log must not report a refusal.
		float sham = Game.carProperties.propertyCurrent[(int)PlayerProperty.Sham];
		string log = Harness.Run("tap Horn.StartHorn", "tap Horn.StopHorn");
		Assert.Equal(sham - Game.carProperties.shamHornReduceAmount, Game.carProperties.propertyCurrent[(int)PlayerProperty.Sham]);
		float carX = car.myTransform.position.x;
		Harness.Run("wait 0.5");
		Assert.False(SoundManager.instance.hornSource.isPlaying);  // the quick tap's horn stops after minHornTime
		Assert.DoesNotContain("Car Not Rushing", log);
		// The rushing car must cover more than its own speed gives in 0.5 s plus one unit: at
		// speed 4, over 3 units.
		Assert.True(car.myTransform.position.x - carX > car.speed * 0.5f + 1f);

		PassengerBlockProperties block = NextPassenger();
		StopAt(block.myTransform.position.x - 2.5f);
		Assert.Equal(0, Game.onBoardPassengers.NumberOfPassengers);
		// Stopped short, no one boards until the horn, after which 1.5 s is enough to board before
		// the brake is released.
		Harness.Run("tap Horn.StartHorn", "tap Horn.StopHorn", "wait 1.5", "tap PlayerMoveForward.BrakeButtonUp");
		Assert.True(block.onBoard);

		// Coins are set to 100 so the honking fine can be checked as 100 minus the fine; this
		// relies on Coins reading back the stored value.
		PlayerPrefs.SetInt("coins", 100);
		Place(Obstacle<NoHonkingSign>(), 5f, 0);
		Harness.Run("tap Horn.StartHorn", "wait 0.2", "tap Horn.StopHorn");
		Assert.Equal(100 - Game.policeFines.honkingFine, Coins);
		Assert.True(Game.hudManager.policeFineImage.gameObject.activeSelf);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void Job26_CrashingIntoAParkedCarEndsTheRun()
	{
		StartRun();
		Quiet();
		Place(Obstacle<ParkedCarObstacle>(), 3f, Game.playerMoveLines.currentLane);
		// At 0.8 s the run is over and the car is off with pedals hidden, but the panel waits; a
		// second later it shows and one game over is counted.
		Harness.Run("wait 0.8");
		Assert.False(Game.isAlive);
		Assert.True(Car.carOff);
		Assert.False(Game.gameOverPanel.gameObject.activeSelf);
		Assert.False(Car.accelerateButton.gameObject.activeInHierarchy);
		Harness.Run("wait 1");
		Assert.True(Game.gameOverPanel.gameObject.activeSelf);
		Assert.Equal(1, MainStatic.instance.statsManager.GetGameovers());
		Harness.NoGameExceptions();
	}

	[Fact]
	public void Obstacles_BumpsHurtOnlyFast_CrossingsPayAStop_SignsPitsAndCoins()
	{
		StartRun();
		Quiet();
		CarProperties props = Game.carProperties;
		int lane = Game.playerMoveLines.currentLane;
		float health = props.propertyCurrent[(int)PlayerProperty.Health];
		// At normal speed the bump costs health and triggers the Bump animation.
		SpeedBump bump = Place(Obstacle<SpeedBump>(), 2f, lane);
		DriveTo(bump.myTransform.position.x + 3f);
		float hurt = props.propertyCurrent[(int)PlayerProperty.Health];
		Assert.True(hurt < health);
		Assert.True(Game.player.GetComponent<Animator>().WasTriggered("Bump"));
		bump.Deactivate();
		// The car is stopped, the bump is put under its front at -0.2, and the car rolls off it
		// from rest without losing health.
		Harness.Run("tap PlayerMoveForward.BrakeButtonDown", "wait 1.1");
		Place(bump, -0.2f, lane);
		Harness.Run("tap PlayerMoveForward.BrakeButtonUp", "wait 0.5");
		Assert.Equal(hurt, props.propertyCurrent[(int)PlayerProperty.Health]);
		bump.Deactivate();

		int coins = Coins;
		ZebraCrossing zebra = Place(Obstacle<ZebraCrossing>(), 6f, lane);
		// Stopping 2 units short of the crossing pays its reward and score by the time StopAt
		// returns.
		StopAt(zebra.myTransform.position.x - 2f);
		Assert.Equal(coins + zebra.reward, Coins);
		Assert.Equal(Game.scoreManager.zebraCrossingScore, Game.scoreManager.GetScore());
		Harness.Run("tap PlayerMoveForward.BrakeButtonUp", "wait 1");
		zebra.Deactivate();

		// The traffic light shows on placement; forcing red marks the taxi as behind it until it
		// drives 2 units past.
		Crossroads crossroads = Place(Obstacle<Crossroads>(), 1f, lane);
		Assert.True(Game.hudManager.trafficLight.gameObject.activeSelf);
		crossroads.currentLightState = LightState.Red;
		Harness.Run("wait 0.5");
		Assert.True(Game.isBehindRedLight);
		DriveTo(crossroads.myTransform.position.x + 2f);
		Assert.False(Game.isBehindRedLight);
		crossroads.Deactivate();

		float oil = props.propertyCurrent[(int)PlayerProperty.Oil];
		// A pit costs oil by motorReduceAmount but not the run.
		Pit pit = Place(Obstacle<Pit>(), 2f, lane);
		DriveTo(pit.myTransform.position.x + 1f);
		Assert.True(Game.isAlive);
		Assert.Equal(oil - props.motorReduceAmount, props.propertyCurrent[(int)PlayerProperty.Oil]);

		NoStoppingSign sign = Place(Obstacle<NoStoppingSign>(), 5f, lane);
		Harness.Run("wait 0.1");
		Assert.Equal(GameState.NoStopping, Game.gameState);
		sign.Deactivate();
		// The state returns to Normal as soon as the sign is deactivated, with no wait.
		Assert.Equal(GameState.Normal, Game.gameState);

		coins = Coins;
		// The first pooled coin, 2 units ahead, is picked up within 1 s: its reward is paid and it
		// leaves the road.
		Coin coin = Place(Game.coinManager.coins[0], 2f, lane);
		Harness.Run("wait 1");
		Assert.Equal(coins + coin.reward, Coins);
		Assert.False(coin.IsActive);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void DropOff_DrivingThroughMakesThePassengerJumpOffUnpaid()
	{
		StartRun();
		Quiet();
		Board();
		DropOffPoint point = NextDropOff();
		int coins = Coins;
		// Driving 6 units through the point without stopping puts the passenger off unpaid, clears
		// the point and hides the arrow.
		DriveTo(point.myTransform.position.x + 6f);
		Assert.Equal(0, Game.onBoardPassengers.NumberOfPassengers);
		Assert.Equal(coins, Coins);
		Assert.False(point.gameObject.activeSelf);
		Assert.False(Game.arrow.Visible);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void Job27_StreetCarsAreCrashesAndTheAmbulanceComesThrough()
	{
		StartRun();
		Quiet();
		RescueVehicle ambulance = Game.carsManager.ambulance;
		ambulance.Activate(3);
		// The indicator is active at once; after 1 s the ambulance is in the taxi's lane and the
		// indicator visible.
		DangerIndicator indicator = Game.dangerIndicators[0];
		Assert.True(indicator.IsActive);
		Harness.Run("wait 1");
		Assert.Equal(Game.playerMoveLines.currentLane, ambulance.Lane);
		Assert.True(indicator.IsVisible);
		while (ambulance.myTransform.position.x + ambulance.rightX < Game.cameraManager.cameraInfo.CameraBounds.xMin - 19f) Harness.Run("wait 0");
		// This swipe comes once the ambulance's front is no more than 19 units behind the camera's
		// left edge; the test then waits for it to leave, with the taxi alive and the indicator
		// off.
		Swipe(100);
		while (ambulance.IsActive) Harness.Run("wait 0.1");
		Assert.True(Game.isAlive);
		Assert.False(indicator.IsActive);

		Game.carsManager.Enable();
		while (!Game.obstacleManager.activeObstacles.Any(o => o.type == ObstacleType.Car)) Harness.Run("wait 0.1");
		// Street cars are spawned again, and the taxi accelerates for 4 s into the first one's
		// lane, ending the run.
		Obstacle car = Game.obstacleManager.activeObstacles.First(o => o.type == ObstacleType.Car);
		ToLane(car.Lane);
		Harness.Run("tap PlayerMoveForward.AccelerateButtonDown", "wait 4");
		Assert.False(Game.isAlive);
		Harness.Run("wait 1");
		Assert.True(Game.gameOverPanel.gameObject.activeSelf);

		// A car sent out fixed stands where it is put.
		StreetCar standing = Game.carsManager.poolTransform.GetComponentsInChildren<StreetCar>(true).First(c => !c.IsActive);
		// The run is already over here. The lane wraps by four: lane 3 gives 0 and lane 1 gives 2;
		// over 0.5 s the car must not move.
		standing.Activate(X + 10f, (Game.playerMoveLines.currentLane + 1) % 4, true);
		float standingX = standing.myTransform.position.x;
		Harness.Run("wait 0.5");
		Assert.Equal(standingX, standing.myTransform.position.x);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void Job28_ANearMissInSightOfThePoliceStartsAChase_StoppingIsAnArrest()
	{
		StartRun();
		Quiet();
		PlayerPrefs.SetInt("coins", 100);
		// The police car, 4 units ahead in lane 3, brings up the HUD marker; the near miss is
		// checked right after the swipe, with no wait.
		Police police = Place(Game.police, 4f, 3);
		Assert.True(Game.hudManager.policePresent.gameObject.activeSelf);
		Place(Obstacle<ParkedCarObstacle>(), 1.5f, Game.playerMoveLines.currentLane);
		Swipe(100);
		Assert.True(police.shouldChase);
		while (!police.isChasing) Harness.Run("wait 0.1");
		// After a 2 s chase, braking for 4 s ends in an arrest: coins become 100 plus the
		// near-miss reward minus nearMissFine, and the game-over panel shows.
		Harness.Run("wait 2", "tap PlayerMoveForward.BrakeButtonDown", "wait 4");
		Assert.True(police.hasCaughtPlayer);
		Assert.Equal(100 + Game.playerCollision.nearMissReward - Game.policeFines.nearMissFine, Coins);
		Assert.True(Game.gameOverPanel.gameObject.activeSelf);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void Police_AcceleratingAwayIsAnEscape_WithItsFine()
	{
		StartRun();
		Quiet();
		PlayerPrefs.SetInt("coins", 100);
		Police police = Place(Game.police, 4f, 3);
		Place(Obstacle<ParkedCarObstacle>(), 1.5f, Game.playerMoveLines.currentLane);
		Swipe(100);
		while (!police.isChasing) Harness.Run("wait 0.1");
		// Accelerating for 5 s takes the police off the road with the run still going, charging
		// escapeFine instead.
		Harness.Run("tap PlayerMoveForward.AccelerateButtonDown", "wait 5");
		Assert.False(police.IsActive);
		Assert.True(Game.isAlive);
		Assert.Equal(100 + Game.playerCollision.nearMissReward - Game.policeFines.escapeFine, Coins);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void PoliceMode_RammingAGuiltySuspectPays_AnInnocentOneIsACrash()
	{
		StartRun("Police");
		// Every Obstacle under the manager, inactive ones included, must be in its list so
		// Obstacle<T> can find them.
		Assert.All(Game.obstacleManager.GetComponentsInChildren<Obstacle>(true), o => Assert.Contains(o, Game.obstacleManager.obstacles));
		Quiet();
		Assert.Same(PoliceSceneManager.instance.policeCarSprite, Game.carProperties.body.sprite);
		SuspiciousCar suspect = Obstacle<SuspiciousCar>();
		// The loop counts on isGuilty changing between placements, deactivating first so each
		// Activate starts from an inactive car, until a guilty one is in the taxi's lane.
		do
		{
			suspect.Deactivate();
			Place(suspect, 3f, Game.playerMoveLines.currentLane);
		} while (!suspect.isGuilty);
		Assert.True(PoliceSceneManager.instance.isSuspicousCarActive);
		int coins = Coins;
		// Ramming it within 3 s pays its reward and catchThiefScore; an innocent suspect placed
		// the same way ends the run.
		Harness.Run("wait 3");
		Assert.True(Game.isAlive);
		Assert.Equal(coins + suspect.reward, Coins);
		Assert.Equal(Game.scoreManager.catchThiefScore, Game.scoreManager.GetScore());

		do
		{
			suspect.Deactivate();
			Place(suspect, 3f, Game.playerMoveLines.currentLane);
		} while (suspect.isGuilty);
		Harness.Run("wait 3");
		Assert.False(Game.isAlive);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void PoliceMode_NoPoliceCarComesWhileASuspectIsOnTheRoad()
	{
		StartRun("Police");
		Quiet();
		ToLane(2);
		SuspiciousCar suspect = Obstacle<SuspiciousCar>();
		ObstacleManager manager = Game.obstacleManager;
		// Both spawn limits are set to 1, and the taxi in lane 2 is kept apart from the suspect in
		// lane 0.
		manager.minMeter = manager.maxMeter = 1f;
		manager.Enable();
		// Each pass steps the game with a zero wait. The loop ends after 100 spawned obstacles
		// other than the suspect have been checked.
		for (int spawned = 0; spawned < 100; Harness.Run("wait 0"))
		{
			if (!suspect.IsActive) Place(suspect, 20f, 0);
			// The snapshot lets Deactivate change activeObstacles without disturbing the loop;
			// each spawn is checked for police, then removed so the taxi meets nothing.
			foreach (Obstacle o in manager.activeObstacles.Where(o => o != suspect).ToList())
			{
				Assert.NotEqual(ObstacleType.Police, o.type);
				o.Deactivate();
				spawned++;
			}
		}
		Assert.True(Game.isAlive);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void Job29_PedestriansTakeFright_TheThiefRobsAndIsCaught()
	{
		StartRun();
		Quiet();
		// A pedestrian 3 units ahead in the taxi's lane freaks out and plays Scare.
		People boy = Place(Game.peopleManager.people[0], 3f, Game.playerMoveLines.currentLane);
		Harness.Run("wait 1");
		Assert.Equal(PeopleBehaviorState.FreakingOut, boy.state);
		Assert.True(boy.myAnimator.WasTriggered("Scare"));

		ToLane(0);
		People oldMan = Place(Game.peopleManager.people.First(p => p.type == PeopleType.Oldman), 8f, 0);
		Thief thief = Game.peopleManager.thief;
		thief.Activate(oldMan);
		// With the thief on the old man 8 units ahead in lane 0, 4 s of acceleration leaves the
		// old man scared and off the active list, and the thief caught, scoring catchThiefScore.
		Harness.Run("tap PlayerMoveForward.AccelerateButtonDown", "wait 4");
		Assert.Equal(PeopleBehaviorState.FreakingOut, oldMan.state);
		Assert.DoesNotContain(oldMan, Game.peopleManager.activePeople);
		Assert.False(thief.IsAlive);
		Assert.Equal(Game.scoreManager.catchThiefScore, Game.scoreManager.GetScore());

		// Put away in the middle of a lane change, the thief starts its next robbery in its pedestrian's lane.
		People next = Place(Game.peopleManager.people.First(p => p != oldMan && p != boy), 10f, 2);
		// A third pedestrian is robbed in lane 2 with a parked car 15 units ahead in that lane;
		// after 0.1 s both are put away and the thief is activated again.
		thief.Activate(next);
		ParkedCarObstacle parked = Place(Obstacle<ParkedCarObstacle>(), 15f, 2);
		Harness.Run("wait 0.1");
		thief.Deactivate();
		parked.Deactivate();
		thief.Activate(next);
		Harness.Run("wait 1");
		Assert.Equal(2, thief.Lane);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void Job30_TyresWearWithTheRoad_TheHudRepairsThem_AndLivesRunOut()
	{
		// One earlier game over and 100 coins are written before the start tap, and the run
		// expects the card shown at start.
		StartRun(returning: () => { MainStatic.instance.statsManager.AddGameovers(1); PlayerPrefs.SetInt("coins", 100); });
		Quiet();
		CarProperties props = Game.carProperties;
		int tyres = (int)PlayerProperty.Tyres;
		float max = props.propertyMax[tyres];
		Assert.True(Game.hudManager.motCard.gameObject.activeSelf);
		Assert.False(props.propertyBarButtons[tyres].interactable);
		// X past tyreReduceMeter + 1 wears one tyre point: a max of 5 leaves 4 and a bar fill of
		// 0.8.
		DriveTo(props.tyreReduceMeter + 1f);
		Assert.Equal(max - 1f, props.propertyCurrent[tyres]);
		Assert.Equal((max - 1f) / max, props.propertyBar[tyres].fillAmount);
		int price = MainStatic.instance.storeDB.cars[0].renewTyrePrice;
		Assert.Equal(price.ToString(), props.propertyPrices[tyres].text);
		// Renewing restores the maximum and charges renewTyrePrice from the 100 coins; the button
		// is disabled again.
		Harness.Run("tap CarProperties.RenewPropertyOnClick 2");
		Assert.Equal(max, props.propertyCurrent[tyres]);
		Assert.Equal(100 - price, Coins);
		Assert.False(props.propertyBarButtons[tyres].interactable);

		LifeManager lives = Game.lifeManager;
		Assert.All(lives.lifeObjects, h => Assert.True(h.activeSelf));
		// One life lost leaves two lit with the run going on; two more end it with none lit.
		lives.DecreaseLife();
		Assert.Equal(2, lives.lifeObjects.Count(h => h.activeSelf));
		Assert.True(Game.isAlive);
		lives.DecreaseLife(2);
		Assert.False(Game.isAlive);
		Assert.All(lives.lifeObjects, h => Assert.False(h.activeSelf));
		Harness.NoGameExceptions();
	}

	[Fact]
	public void Job31_PauseFreezesTheRun_SoundAndMusicFromThePanel_ResumeGoesOn()
	{
		StartRun();
		Quiet();
		Assert.Equal("Sara", Game.hudManager.avatarName.text);
		Assert.Equal(NickNameSettings.Instance.CurrentNicknameTitle, Game.hudManager.nicknameText.text);
		// Pausing sets timeScale to 0, and a 1 s wait leaves X unchanged.
		Harness.Run("tap GameManager.PauseButtonOnClick");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Game.pausePanel.gameObject.activeSelf);
		float x = X;
		Harness.Run("wait 1");
		Assert.Equal(x, X);

		// Sound off sets listener volume and the "_sound" pref to 0, and sound on brings the
		// volume back to 1; next track changes the music clip.
		Harness.Run("set PausePanel.soundEnabledToggle false");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("_sound"));
		Harness.Run("set PausePanel.soundEnabledToggle true");
		Assert.Equal(1f, AudioListener.volume);
		AudioClip song = SoundManager.instance.musicSource.clip;
		Harness.Run("tap GameManager.NextMusicOnClick");
		Assert.NotSame(song, SoundManager.instance.musicSource.clip);

		// Resuming restores timeScale 1, and within 0.5 s the car is past its paused position.
		Harness.Run("tap GameManager.ResumeButtonOnClick", "wait 0.5");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Game.pausePanel.gameObject.activeSelf);
		Assert.True(X > x);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void Job32_TheGameOverPanelRestartsTheRun_OrGoesToTheMenu()
	{
		StartRun();
		Quiet();
		Crash();
		Assert.True(Game.gameOverPanel.gameObject.activeSelf);
		// With spawning quiet nothing scored before the crash, so the score label reads "0"; the
		// coin label matches Coins.
		Assert.Equal("0", Game.hudManager.goScoreLabel.text);
		Assert.Equal(Coins.ToString(), Game.hudManager.goCoinLabel.text);
		Assert.StartsWith("ﻪﻜﺳ ", Game.gameOverPanel.GetComponent<GameOverPanel>().offerPrice.text);

		// After the restart the comment panel must be closed. The new run has the car on without
		// the turn-on hold, X between 0 and 6, and no active obstacles.
		Harness.Run("tap GameManager.RestartButtonOnClick", "wait 1", "tap CommentPanel.CloseButtonOnClick", "wait 1");
		Assert.False(Game.gameOverPanel.gameObject.activeSelf);
		Assert.True(Game.isAlive && !Car.carOff);
		Assert.InRange(X, 0f, 6f);
		Assert.Empty(Game.obstacleManager.activeObstacles);

		Crash();
		// A second crash, then Menu, loads MenuScene within 2 s.
		Harness.Run("tap GameManager.MenuButtonOnClick", "wait 2");
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void GameOver_AfterAFinishedQuestTheQuestScreenComesFirst()
	{
		StartRun();
		Quiet();
		Board();
		DropOffPoint point = NextDropOff();
		StopAt(point.myTransform.position.x);
		Harness.Run("tap PlayerMoveForward.BrakeButtonUp", "wait 1");
		// One delivery is expected to complete a quest in this run.
		Assert.True(QuestManager.Instance.HasCompletedQuest());

		Crash();
		Assert.True(Game.questCompleteSection.gameObject.activeSelf);
		Assert.False(Game.gameOverPanel.gameObject.activeSelf);
		// After the crash the quest screen holds back the game-over panel until Next, tapped after
		// 10 s; the coin label then includes the quest reward.
		Harness.Run("wait 10", "tap QuestCompleteSection.NextButton_Click");
		Assert.False(Game.questCompleteSection.gameObject.activeSelf);
		Assert.True(Game.gameOverPanel.gameObject.activeSelf);
		Assert.Equal(Coins.ToString(), Game.hudManager.goCoinLabel.text);  // with the quest's reward
		Harness.NoGameExceptions();
	}

	[Fact]
	public void Job34_FansOfYourTeamBoardAndPay_TheTallyGoesToTheServer()
	{
		StartRun("Football");
		Quiet();
		Assert.Same(FootballSceneManager.instance.minibusBlueSprite, Game.carProperties.body.sprite);  // Esteghlal's blue
		int fans = 0, refused = 0;
		// Boards until at least one fan and one other passenger have been met, so both kinds must
		// keep turning up or the loop does not end.
		while (fans == 0 || refused == 0)
		{
			int coins = Coins;
			PassengerBlockProperties block = Board();
			Assert.True(block.onBoard);
			if (block.passengerTeam == FootballTeam.Esteghlal)
			{
				fans++;
				// A fan pays 15 on boarding; any other passenger pays nothing and the block stays
				// on the road.
				Assert.Equal(coins + 15, Coins);
			}
			else
			{
				refused++;
				Assert.Equal(coins, Coins);
				Assert.True(block.IsActive);
			}
		}
		// The in-run tally must equal the fans boarded.
		Assert.Equal(fans, Game.onBoardPassengers.footballPassInOneGo);

		// The crash is watched before the team board comes up.
		Place(Obstacle<ParkedCarObstacle>(), 3f, Game.playerMoveLines.currentLane);
		while (Game.isAlive) Harness.Run("wait 0");
		// The team board is held back until 3 s after the crash.
		Assert.False(Game.footballLeaderboardPanel.gameObject.activeSelf);
		Harness.Run("wait 3");
		Assert.True(Game.footballLeaderboardPanel.gameObject.activeSelf);
		// Single requires exactly one stored row for the team; its Passengers and the board's
		// first text must both equal the fans, and OK leads to the game-over panel.
		Parse.ParseObject row = Parse.ParseObject.GetQuery("FootballResult").WhereEqualTo("Team", "Esteghlal").FindAsync().Result.Single();
		Assert.Equal(fans, row.Get<int>("Passengers"));
		Assert.Equal(fans.ToString(), Game.footballLeaderboardPanel.aniamtionPlayer.texts[0].text);
		Harness.Run("tap FootballLeaderboard.OkButtonOnClick");
		Assert.True(Game.gameOverPanel.gameObject.activeSelf);
		Harness.NoGameExceptions();
	}
}
