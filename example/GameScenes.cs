// A run: GameScene, GameSceneFootball and GameScenePolice, one builder with the mode's differences. World units: lane i
// is GameManager.lines[i], along y = -i (lane 0 highest); the taxi is 2 units long and starts in lane 1 at x 0; the camera
// shows 17.8 x 10 units, the taxi 6 units left of its middle. Whatever height an object's SetPosition gives it, its
// trigger box covers its lane's band (y from -i - 0.55 to -i - 0.05), so the taxi meets only what is in its own lane;
// boxes are deep in z, so depth never keeps two boxes apart. Templates the pools copy lie under an inactive "Prefabs".
// The HUD's car buttons are hold buttons: the scene wires pointer down and pointer up to two handlers
// (TurnOnButtonDown/Up, AccelerateButtonDown/Up, BrakeButtonDown/Up, Horn.StartHorn/StopHorn), each a button of its own
// on the same object, so `tap PlayerMoveForward.AccelerateButtonDown` presses the pedal and `...Up` lets it go.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the three run scenes. gm and prefabs are static and hold the scene being built; each Run
/// sets them again before any helper reads them.
/// </summary>
public static class GameScenes
{
	/// <summary>
	/// Lane 1 is y -1. The taxi's position and the lane changer's currentLane both come from this
	/// one value, so they always agree.
	/// </summary>
	const int StartLane = 1;

	static GameManager gm;
	static Transform prefabs;

	[Scene("GameScene", 2)]
	public static void GameScene()
	{
		Run(GameMode.Normal);
	}

	[Scene("GameSceneFootball", 11)]
	public static void GameSceneFootball()
	{
		Run(GameMode.Football);
	}

	[Scene("GameScenePolice", 13)]
	public static void GameScenePolice()
	{
		Run(GameMode.Police);
	}

	/// <summary>
	/// The order of the builders below matters. Hud reads the PlayerMoveForward and Horn that
	/// Player adds, and Passengers takes gm.hudManager from Hud.
	/// </summary>
	static void Run(GameMode mode)
	{
		// Made first, so that they are set up (the team read from the prefs) before the others read them.
		if (mode == GameMode.Football) FootballManager();
		if (mode == GameMode.Police)
		{
			PoliceSceneManager police = Build.Add<PoliceSceneManager>("PoliceSceneManager");
			police.policeCarSprite = Build.Blank("PoliceCar");
			police.tyreSprite = Build.Blank("PoliceTyre");
		}

		gm = Build.Add<GameManager>("GameManager");
		gm.gameMode = mode;
		// Live from the start: only a restart or resume sets it again.
		gm.isAlive = true;
		// Four lanes, at y 0, -1, -2 and -3. laneScales and every indicator's lanesY keep four
		// entries to match.
		gm.lines = new Vector3[4];
		for (int i = 0; i < 4; i++) gm.lines[i] = Lane(i);
		gm.laneScales = new[] { 1f, 1f, 1f, 1f };
		gm.beforeGameOverWaitTime = 1f;
		gm.scoreManager = gm.gameObject.AddComponent<ScoreManager>();
		gm.driverManager = gm.gameObject.AddComponent<DriverManager>();
		gm.policeFines = gm.gameObject.AddComponent<PoliceFines>();
		gm.policeFines.honkingFine = 20;
		gm.policeFines.nearMissFine = 30;
		gm.policeFines.layiFine = 50;
		gm.policeFines.escapeFine = 40;
		gm.policeFines.fineShowTime = 2f;
		// Made before any builder puts a template under it. It is inactive, so the templates under
		// it stay inactive.
		prefabs = Build.Obj("Prefabs", null, false).transform;

		Camera camera = Build.Add<Camera>("Main Camera");
		// At x 6 the 17.8-unit-wide view runs from -2.9 to 14.9. y -1.5 lies midway between lane 0
		// at 0 and lane 3 at -3.
		camera.transform.position = new Vector3(6f, -1.5f, -10f);
		gm.mainCamera = camera;
		gm.cameraManager = camera.gameObject.AddComponent<CameraManager>();
		gm.cameraManager.cameraInfo = new CameraInfo { camera = camera, cameraTransform = camera.transform };

		Player();
		Hud(mode);
		Passengers(gm.hudManager.transform);
		Road(mode);
		Traffic();
		Pedestrians(mode);
		Backgrounds();
	}

	static Vector3 Lane(int i)
	{
		return new Vector3(0f, -i, 0f);
	}

	// ---------------------------------------------------------------- the taxi

	static void Player()
	{
		GameObject taxi = Build.Obj("Taxi");
		taxi.transform.position = Lane(StartLane);
		gm.player = taxi;
		Build.Anim(taxi);
		// dy 0 puts the box from 0.05 to 0.55 below the taxi, -1.05 to -1.55 in lane 1.
		Box(taxi, -1f, 1f, 0f);

		PlayerMoveForward car = gm.playerMoveForward = taxi.AddComponent<PlayerMoveForward>();
		car.normalSpeed = 5f;
		car.topSpeed = 10f;
		car.acceleration = 5f;
		car.brakeCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
		car.stoppingTime = 1f;
		car.turnOnTime = 1f;
		car.wheelRotationRatio = 50f;
		car.scarePassengerSpeed = 3f;
		gm.playerMoveLines = taxi.AddComponent<PlayerMoveLinesWithAnimation>();
		gm.playerMoveLines.currentLane = StartLane;

		PlayerCollision collision = gm.playerCollision = taxi.AddComponent<PlayerCollision>();
		collision.myTransform = taxi.transform;
		// The same -1 to 1 as the taxi's box.
		collision.leftX = -1f;
		collision.rightX = 1f;
		collision.nearMissMeter = 1.5f;
		collision.nearMissReward = 5;

		Horn horn = gm.horn = taxi.AddComponent<Horn>();
		horn.hornPassengerDistance = 3f;
		horn.minHornTime = 0.3f;

		CarProperties props = gm.carProperties = taxi.AddComponent<CarProperties>();
		props.body = NewSprite("Body", taxi.transform);
		props.bumper = NewSprite("Bumper", taxi.transform);
		props.spoiler = NewSprite("Spoiler", taxi.transform);
		props.tyresR = NewSprite("TyreR", taxi.transform);
		props.tyresL = NewSprite("TyreL", taxi.transform);
		car.tyresRTransform = props.tyresR.transform;
		car.tyresLTransform = props.tyresL.transform;
		props.emptySprite = Build.Blank("Empty");
		props.normalSound = 0;
		props.crashedSound = 1;
		props.brokenSound = 2;
		// Five slots, one more than the four bars PropertyCard builds. propertyCurrent has the
		// same length.
		props.propertyMax = new[] { 0f, 0f, 0f, 0f, 100f };
		props.propertyCurrent = new float[5];
		props.propertyAmountForIndicatorSignal = 10f;
		props.shamHornReduceAmount = 1f;

		gm.arrow = Build.Add<PassengerArrow>("Arrow", taxi.transform);
		// The arrow sits 1.5 units above the taxi. Its sprite starts hidden.
		gm.arrow.transform.localPosition = new Vector3(0f, 1.5f, 0f);
		gm.arrow.arrow = NewSprite("ArrowSprite", gm.arrow.transform);
		gm.arrow.arrow.gameObject.SetActive(false);
		gm.arrow.arrowSprites = Build.Sprites("Arrow", 3);
		gm.arrow.emptySprite = Build.Blank("NoArrow");
	}

	// ---------------------------------------------------------------- HUD, touch pad and panels

	static void Hud(GameMode mode)
	{
		RectTransform canvas = (RectTransform)Build.Obj("Canvas").transform;
		// The pad below gets this same 1920 x 1080.
		canvas.sizeDelta = new Vector2(1920f, 1080f);
		gm.canvasTransform = canvas;

		gm.touchpad = Build.Add<TouchPad>("TouchPad", canvas);
		RectTransform pad = (RectTransform)gm.touchpad.transform;
		pad.anchoredPosition = new Vector2(960f, 540f);
		pad.sizeDelta = new Vector2(1920f, 1080f);

		HUDManager hud = gm.hudManager = Build.Add<HUDManager>("HUD", canvas);
		Transform h = hud.transform;
		PlayerMoveForward car = gm.playerMoveForward;
		// Each pair of handlers becomes two Buttons on one object; see Hold.
		car.turnOnButton = Hold("TurnOn", h, car.TurnOnButtonDown, car.TurnOnButtonUp);
		car.accelerateButton = Hold("Accelerate", h, car.AccelerateButtonDown, car.AccelerateButtonUp);
		car.brakeButton = Hold("Brake", h, car.BrakeButtonDown, car.BrakeButtonUp);
		car.hornButton = Hold("Horn", h, gm.horn.StartHorn, gm.horn.StopHorn);
		hud.pauseButton = Build.Btn("Pause", h, gm.PauseButtonOnClick);

		hud.avatarPicName = Build.Anim(Build.Obj("Avatar", h));
		hud.avatarPic = Build.Img("Picture", hud.avatarPicName.transform);
		hud.avatarName = Build.Label("Name", hud.avatarPicName.transform);
		hud.nicknameText = Build.Label("Nickname", hud.avatarPicName.transform);
		hud.trafficLight = Build.Anim(Build.Obj("TrafficLight", h));
		hud.lightImage = Build.Img("Light", hud.trafficLight.transform);
		hud.redLight = Build.Blank("RedLight");
		hud.greenLight = Build.Blank("GreenLight");
		hud.policePresent = NewSign("PolicePresent", h);
		hud.policeFineImage = NewSign("PoliceFine", h);
		hud.nearMissHolder = (RectTransform)Build.Obj("NearMiss", h).transform;
		hud.nearMissAnimator = Build.Anim(hud.nearMissHolder.gameObject);
		hud.nearMissText = Build.Label("Text", hud.nearMissHolder);
		hud.carFullHolder = (RectTransform)Build.Obj("CarFull", h).transform;
		hud.carFullAnimator = Build.Anim(hud.carFullHolder.gameObject);
		hud.timesBeforeMotAppears = 1;
		hud.motCard = Build.Anim(Build.Obj("MotCard", h));
		PropertyCard(hud.motCard.transform);


		gm.lifeManager = Build.Add<LifeManager>("Lives", h);
		gm.lifeManager.maxLives = 3;
		// One heart per life, three for maxLives 3.
		gm.lifeManager.lifeObjects = new GameObject[3];
		for (int i = 0; i < 3; i++) gm.lifeManager.lifeObjects[i] = Build.Obj("Heart" + i, gm.lifeManager.transform);
		gm.lifeManager.lifeObjectPlus = Build.Obj("Plus", gm.lifeManager.transform);

		gm.dangerIndicators = new System.Collections.Generic.List<DangerIndicator>();
		for (int i = 0; i < 2; i++) gm.dangerIndicators.Add(NewIndicator("Danger" + i, h));

		TutorialManager tutorial = gm.tutorialManager = Build.Add<TutorialManager>("Tutorial", canvas);
		tutorial.tutorialBlackScreen = Build.Obj("BlackScreen", tutorial.transform);
		tutorial.accelerateHint = Build.Obj("AccelerateHint", tutorial.transform, false);
		tutorial.brakeHint = Build.Obj("BrakeHint", tutorial.transform, false);
		tutorial.changeLaneHint = Build.Obj("ChangeLaneHint", tutorial.transform, false);
		tutorial.pickupHint = Build.Obj("PickupHint", tutorial.transform, false);
		tutorial.dropOffHint = Build.Obj("DropOffHint", tutorial.transform, false);

		PausePanel(canvas);
		GameOverPanel(canvas, hud);
		QuestSection(canvas);
		FootballBoard(canvas);
	}

	/// <summary>The repair card: a bar, a repair button and a price for oil, lent, tyres and sham (RenewPropertyOnClick's
	/// numbers), and renew-all.</summary>
	static void PropertyCard(Transform card)
	{
		CarProperties props = gm.carProperties;
		string[] names = { "Oil", "Lent", "Tyres", "Sham" };
		// Four parallel arrays, indexes 0 to 3 for Oil, Lent, Tyres and Sham. Each button is a
		// child of its bar, and each price a child of its button.
		props.propertyBar = new Image[4];
		props.propertyBarButtons = new Button[4];
		props.propertyPrices = new Text[4];
		props.propertyIndicatorAnimator = new Animator[4];
		for (int i = 0; i < 4; i++)
		{
			// A copy for each pass: otherwise every lambda would capture the one loop variable and
			// every button would call RenewPropertyOnClick(4).
			int property = i;
			props.propertyBar[i] = Build.Img(names[i], card);
			props.propertyBarButtons[i] = Build.Btn("Renew", props.propertyBar[i].transform, () => props.RenewPropertyOnClick(property));
			props.propertyPrices[i] = Build.Label("Price", props.propertyBarButtons[i].transform);
			props.propertyIndicatorAnimator[i] = Build.Anim(props.propertyBar[i].gameObject);
		}
		props.renewAllButton = Build.Btn("RenewAll", card, props.RenewAllOnClick);
		props.renewAllPrice = Build.Label("Price", props.renewAllButton.transform);
	}

	static void PausePanel(Transform canvas)
	{
		PausePanel panel = gm.pausePanel = Build.Add<PausePanel>("PausePanel", canvas, false);
		Transform p = panel.transform;
		panel.animator = Build.Anim(panel.gameObject);
		panel.playerNameText = Build.Label("PlayerName", p);
		Build.Btn("PlayerNameButton", p, panel.PlayerNameOnClick);
		panel.soundEnabledToggle = Build.Tgl("Sound", p);
		// The cast turns the method group into a no-argument UnityAction, so the listener is added
		// without the toggle's bool.
		panel.soundEnabledToggle.onValueChanged.AddPersistentListener((UnityAction)gm.SoundEnabledToggle_Click);
		Build.Btn("Resume", p, gm.ResumeButtonOnClick);
		Build.Btn("Restart", p, gm.RestartButtonOnClick);
		Build.Btn("Menu", p, gm.MenuButtonOnClick);
		Build.Btn("NextMusic", p, gm.NextMusicOnClick);
	}

	static void GameOverPanel(Transform canvas, HUDManager hud)
	{
		// The game-over panel is a second PausePanel; the GameOverPanel component is added beside
		// it on the same object.
		PausePanel panel = gm.gameOverPanel = Build.Add<PausePanel>("GameOverPanel", canvas, false);
		Transform p = panel.transform;
		panel.animator = Build.Anim(panel.gameObject);
		panel.playerNameText = Build.Label("PlayerName", p);
		Build.Btn("PlayerNameButton", p, panel.PlayerNameOnClick);
		hud.goScoreLabel = Build.Label("Score", p);
		hud.goCoinLabel = Build.Label("Coins", p);
		Build.Btn("Restart", p, gm.RestartButtonOnClick);
		Build.Btn("Menu", p, gm.MenuButtonOnClick);
		Build.Btn("Store", p, gm.StoreButtonOnClick);
		Build.Btn("Leaderboard", p, gm.LeaderboardButtonOnClick);

		GameOverPanel offer = panel.gameObject.AddComponent<GameOverPanel>();
		Button offerButton = Build.Btn("Offer", p, offer.SpecialOfferOnClick);
		offer.offerImage = Build.Img("Image", offerButton.transform);
		offer.offerPrice = Build.Label("Price", offerButton.transform);
		offer.offerDescription = Build.Label("Description", offerButton.transform);
		offer.cassettePreview = Build.Blank("CassettePreview");
		offer.hornPreview = Build.Blank("HornPreview");
		VideoAdNotifier video = offer.videoAdNotifer = Build.Add<VideoAdNotifier>("VideoAd", p);
		video.myGameObject = video.gameObject;
		video.askString = "{0}";
		Build.Btn("Watch", video.transform, video.Button_Click);
	}

	static void QuestSection(Transform canvas)
	{
		QuestCompleteSection section = gm.questCompleteSection = Build.Add<QuestCompleteSection>("QuestScreen", canvas, false);
		Transform s = section.transform;
		section.myGameObject = section.gameObject;
		section.skipSpeed = 4f;
		section.skipButton = Build.Btn("Skip", s, section.Skip);
		section.nextButtonGameObject = Build.Btn("Next", s, section.NextButton_Click).gameObject;
		section.slots = new QuestSlot[3];
		for (int i = 0; i < 3; i++)
		{
			QuestSlot slot = section.slots[i] = Build.Add<QuestSlot>("Quest" + i, s);
			slot.myTransform = (RectTransform)slot.transform;
			slot.descText = Build.Label("Description", slot.transform);
			slot.toGoText = Build.Label("ToGo", slot.transform);
			slot.tikImage = Build.Img("Tick", slot.transform);
			slot.coinRewardGameObject = Build.Obj("Reward", slot.transform, false);
			slot.coinRewardText = Build.Label("Coins", slot.coinRewardGameObject.transform);
			// The slot's fall-out clip raises PlayCoinSound as it ends, which sends the quest's points to the bar.
			slot.myAnimator = Build.Anim(slot.gameObject, ("FadeOut", 0.5f, "PlayCoinSound"));
		}
		NickNameProgressBar bar = section.progressBar = Build.Add<NickNameProgressBar>("LevelBar", s);
		bar.fillImage = Build.Img("Fill", bar.transform);
		bar.nicknameText = Build.Label("Nickname", bar.transform);
		bar.nextNicknameText = Build.Label("NextNickname", bar.transform);
		bar.fillSpeed = 100f;
		NewNicknameUnlockedWindow window = section.newNicknameWindow = Build.Add<NewNicknameUnlockedWindow>("NewNickname", s, false);
		window.myGameObject = window.gameObject;
		window.nicknameText = Build.Label("Nickname", window.transform);
		Build.Btn("OK", window.transform, window.OKButtonOnClick);
	}

	static void FootballManager()
	{
		FootballSceneManager football = Build.Add<FootballSceneManager>("FootballSceneManager");
		football.minibusBlueSprite = Build.Blank("MinibusBlue");
		football.minibusRedSprite = Build.Blank("MinibusRed");
		football.minibusTyre = Build.Blank("MinibusTyre");
		football.minibusDropOffReward = 3f;
		football.minibusHorns = Build.Clips("MinibusHorn", 2);
	}

	static void FootballBoard(Transform canvas)
	{
		// Built in every mode, and inactive until shown.
		FootballLeaderboard board = gm.footballLeaderboardPanel = Build.Add<FootballLeaderboard>("FootballBoard", canvas, false);
		Transform b = board.transform;
		board.loadingText = Build.Obj("Loading", b);
		board.errorText = Build.Obj("Error", b, false);
		Build.Btn("OK", b, board.OkButtonOnClick);
		FootballLeaderboardAnimation bars = board.aniamtionPlayer = Build.Add<FootballLeaderboardAnimation>("Bars", b, false);
		bars.myGameObject = bars.gameObject;
		// Both arrays list the two teams in the same order.
		bars.texts = new[] { Build.Label("Esteghlal", bars.transform), Build.Label("Persepolis", bars.transform) };
		bars.barTransforms = new[] { (RectTransform)Build.Obj("EsteghlalBar", bars.transform).transform, (RectTransform)Build.Obj("PersepolisBar", bars.transform).transform };
		bars.maxHeight = 300;
		bars.animationDuration = 1f;
		bars.format = "{0}";
	}

	/// <summary>A hold button: pointer down calls <paramref name="down"/>, pointer up <paramref name="up"/>; each is a
	/// button of its own on the object, as the scene's two pointer events are.</summary>
	static Button Hold(string name, Transform parent, UnityAction down, UnityAction up)
	{
		// The Button that Build.Btn makes carries down, and a second Button on the same object
		// carries up. The down Button is returned, so fields such as accelerateButton refer to it.
		Button button = Build.Btn(name, parent, down);
		button.gameObject.AddComponent<Button>().onClick.AddPersistentListener(up);
		return button;
	}

	/// <summary>A sign that slides in from above the screen and back.</summary>
	static MoveInOut NewSign(string name, Transform parent)
	{
		MoveInOut move = Build.Add<MoveInOut>(name, parent);
		move.myRectTransform = (RectTransform)move.transform;
		// The sign starts at 700 and drops 250 to 450 in 0.3 s.
		move.myRectTransform.anchoredPosition = new Vector2(0f, 700f);
		move.moveTo = new Vector2(0f, 450f);
		move.moveTime = 0.3f;
		return move;
	}

	static DangerIndicator NewIndicator(string name, Transform parent)
	{
		DangerIndicator indicator = Build.Add<DangerIndicator>(name, parent, false);
		indicator.myGameObject = indicator.gameObject;
		indicator.myTransform = (RectTransform)indicator.transform;
		indicator.visibleGameObject = Build.Obj("Visible", indicator.transform, false);
		indicator.elements = new GameObject[4];
		// elements[i] is named by elements-name i; the two arrays pair by index.
		string[] elements = { "Ambulance", "FireEngine", "Thief", "Police" };
		for (int i = 0; i < 4; i++) indicator.elements[i] = Build.Obj(elements[i], indicator.visibleGameObject.transform);
		// One y per lane, 100 apart, four to match gm.lines.
		indicator.lanesY = new[] { 150f, 50f, -50f, -150f };
		indicator.minDistance = 1f;
		indicator.maxDistance = 40f;
		indicator.minScale = 0.5f;
		indicator.maxScale = 1f;
		return indicator;
	}

	// ---------------------------------------------------------------- passengers, drop-offs, coins

	/// <summary>OnBoardPassengers beside PassengerGenerator, its rewards and portraits on the HUD.</summary>
	static void Passengers(Transform h)
	{
		OnBoardPassengers onBoard = gm.onBoardPassengers = Build.Add<OnBoardPassengers>("Passengers");
		onBoard.rewardHolder = (RectTransform)Build.Obj("Reward", h).transform;
		onBoard.coinRewardText = Build.Label("Coins", onBoard.rewardHolder);
		onBoard.coinRewardAnimator = Build.Anim(onBoard.coinRewardText.gameObject);
		onBoard.colourCoinRewardText = Build.Label("ColourCoins", onBoard.rewardHolder);
		onBoard.colourCoinRewardAnimator = Build.Anim(onBoard.colourCoinRewardText.gameObject);
		onBoard.colourRewardDelay = 0.5f;
		onBoard.passengerPicHolder = Build.Obj("Portraits", h).transform;
		// Portraits lie between x -300 and 0 at height 450.
		onBoard.picPosition = new Vector3(-300f, 450f, 0f);
		onBoard.endPicPosition = new Vector3(0f, 450f, 0f);
		onBoard.numberOfPicPositions = 6;
		onBoard.greenReward = 20f;
		onBoard.yellowReward = 10f;
		onBoard.redReward = 5f;
		// The portrait template lies under the inactive Prefabs.
		Image portrait = Build.Img("Portrait", prefabs);
		PassengerPicture picture = portrait.gameObject.AddComponent<PassengerPicture>();
		picture.pic = Build.Img("Head", portrait.transform);
		picture.metersLeftLabel = Build.Label("MetersLeft", portrait.transform);
		onBoard.picPrefab = portrait.gameObject;

		// The generator shares the OnBoardPassengers object.
		PassengerGenerator generator = gm.passengerGenerator = onBoard.gameObject.AddComponent<PassengerGenerator>();
		generator.numberOfEachPassenger = 2;
		generator.jumperParent = Build.Obj("Jumpers", onBoard.transform).transform;
		generator.minMeter = 10f;
		generator.maxMeter = 20f;

		DropOffGenerator dropOffs = gm.dropOffGenerator = Build.Add<DropOffGenerator>("DropOffs");
		dropOffs.numberOfPoolElements = 6;
		dropOffs.minMeter = 30f;
		dropOffs.maxMeter = 40f;
		// Stopping over the point's box pays by how near the taxi stands (green 1, yellow 2, red 4 units); driving on
		// into the box behind it makes the passenger jump off.
		DropOffPoint point = Build.Add<DropOffPoint>("DropOffPoint", prefabs);
		point.myTransform = point.transform;
		point.leftX = -3f;
		point.rightX = 3f;
		point.gameObject.tag = "DropOffPoint";
		// With the taxi's -1 to 1 box, this -3 to 3 box is met while the taxi's middle is within 4
		// units of the point, the same span as leftRed to rightRed.
		Box(point.gameObject, -3f, 3f, 0f);
		point.helpText = Build.Obj("Help", point.transform);
		point.leftRed = -4f;
		point.leftYellow = -2f;
		point.leftGreen = -1f;
		point.rightGreen = 1f;
		point.rightYellow = 2f;
		point.rightRed = 4f;
		GameObject behind = Build.Obj("Behind", point.transform);
		behind.tag = "PassDropOff";
		// The taxi's box reaches x 5 once its middle passes 4, the red edge. Driving on past the
		// paid span therefore enters this box.
		Box(behind, 5f, 6f, 0f);
		dropOffs.dropOffPrefab = point.gameObject;

		CoinManager coins = gm.coinManager = Build.Add<CoinManager>("Coins");
		coins.minTime = 4f;
		coins.maxTime = 8f;
		coins.coins = new Coin[3];
		for (int i = 0; i < 3; i++)
		{
			// dy 0: a coin's box covers the band of the lane it stands in.
			Coin coin = coins.coins[i] = NewEnv<Coin>("Coin" + i, coins.transform, -0.3f, 0.3f, "Coin", 0f);
			coin.reward = 5;
		}
	}

	// ---------------------------------------------------------------- obstacles, pavement, wheel tracks

	static void Road(GameMode mode)
	{
		ObstacleManager manager = gm.obstacleManager = Build.Add<ObstacleManager>("Obstacles");
		Transform o = manager.transform;
		manager.minMeter = 30f;
		manager.maxMeter = 50f;

		// The parked car and the pit stand 0.6 below their lane. dy -0.6 centres the box 0.3 above
		// the pivot, back on the lane band.
		ParkedCarObstacle parked = NewObstacle<ParkedCarObstacle>("ParkedCar", o, ObstacleType.ParkedCar, false, -1f, 1f, -0.6f);
		parked.damage = 20f;
		Pit pit = NewObstacle<Pit>("Pit", o, ObstacleType.Pit, true, -0.5f, 0.5f, -0.6f);
		pit.damage = 5f;

		// NaN gives no lane box; the RoadBox below spans all four lanes instead.
		SpeedBump bump = NewObstacle<SpeedBump>("SpeedBump", o, ObstacleType.SpeedBump, true, -0.3f, 0.3f, float.NaN);
		RoadBox(bump.gameObject, -0.3f, 0.3f, -0.78f);
		// Fast over the bump, each physics step with the taxi's front on it (0 to 0.5 past its middle) hurts.
		bump.bumpDamage = 2f;
		bump.maxSpeed = 3f;
		bump.lane0Left = bump.lane1Left = bump.lane2Left = bump.lane3Left = 0f;
		bump.lane0Right = bump.lane1Right = bump.lane2Right = bump.lane3Right = 0.5f;

		// Crossings pay when the taxi stops with its front up to 2 units before them, so their boxes reach back.
		Crossroads crossroads = NewObstacle<Crossroads>("Crossroads", o, ObstacleType.Crossroads, true, -3f, 0.75f, float.NaN);
		// Crossing takes a ZebraCrossing, so this call compiles only while Crossroads derives from
		// it.
		Crossing(crossroads);
		crossroads.reward = 10;
		crossroads.lightChangeTime = 3f;

		// dy -0.05 centres the box 0.25 below the police car's pivot.
		Police police = gm.police = NewObstacle<Police>("Police", o, ObstacleType.Police, false, -1f, 1f, -0.05f);
		police.damage = 10f;
		police.tyresRTransform = Build.Obj("TyreR", police.transform).transform;
		police.tyresLTransform = Build.Obj("TyreL", police.transform).transform;
		police.sirenLight = NewSprite("Siren", police.transform);
		police.chasingAddSpeed = 3f;
		police.escapeMeter = 15f;
		police.checkForPlayerDistance = 3f;
		police.stoppingTime = 0.5f;
		police.lightChangeTime = 0.5f;

		if (mode == GameMode.Police)
		{
			SuspiciousCar suspect = NewCar<SuspiciousCar>("SuspiciousCar", o, ObstacleType.SuspiciousCar);
			suspect.guiltyChance = 0.5f;
			suspect.reward = 30;
			// Police mode swaps the zebra crossing and the signs for the suspicious car. The
			// police car comes last in both lists.
			manager.obstacles = new Obstacle[] { parked, pit, bump, crossroads, suspect, police };
		}
		else
		{
			// Police mode has no zebra crossing and no signs.
			ZebraCrossing zebra = NewObstacle<ZebraCrossing>("ZebraCrossing", o, ObstacleType.ZebraCrossing, true, -3f, 0.75f, float.NaN);
			Crossing(zebra);
			zebra.reward = 10;
			// Signs stand above the road: nothing touches them; they rule while they are in sight.
			NoHonkingSign noHonking = NewObstacle<NoHonkingSign>("NoHonkingSign", o, ObstacleType.Null, true, -0.5f, 0.5f, float.NaN);
			NoStoppingSign noStopping = NewObstacle<NoStoppingSign>("NoStoppingSign", o, ObstacleType.NoStoppingSign, true, -0.5f, 0.5f, float.NaN);
			// The police car last: outside police mode the manager takes it from there.
			manager.obstacles = new Obstacle[] { parked, pit, bump, zebra, crossroads, noHonking, noStopping, police };
		}

		PavementManager pavement = Build.Add<PavementManager>("Pavement");
		pavement.minMeter = 20f;
		pavement.maxMeter = 40f;
		pavement.obstacles = new SideWalkObstacle[2];
		for (int i = 0; i < 2; i++)
		{
			// NaN: benches get no box.
			pavement.obstacles[i] = NewObstacle<SideWalkObstacle>("Bench" + i, pavement.transform, ObstacleType.Null, true, -0.5f, 0.5f, float.NaN);
			pavement.obstacles[i].justForShow = true;
		}
		gm.pavementManagers = new[] { pavement };

		WheelTrackManager tracks = gm.wheelTrackManager = Build.Add<WheelTrackManager>("WheelTracks");
		tracks.tracks = new GameObject[3];
		for (int i = 0; i < 3; i++) tracks.tracks[i] = Build.Obj("Track" + i, tracks.transform);
		tracks.trackSpacing = 1f;
	}

	static void Crossing(ZebraCrossing crossing)
	{
		RoadBox(crossing.gameObject, -3f, 0.75f, -0.904f);
		crossing.lane0Left = crossing.lane1Left = crossing.lane2Left = crossing.lane3Left = -2f;
		crossing.lane0Right = crossing.lane1Right = crossing.lane2Right = crossing.lane3Right = 0f;
	}

	// ---------------------------------------------------------------- traffic

	static void Traffic()
	{
		StreetCarsManager traffic = gm.carsManager = Build.Add<StreetCarsManager>("Traffic");
		traffic.poolTransform = traffic.transform;
		traffic.carsCount = 2;
		// Car templates lie under the inactive Prefabs. The two rescue vehicles are built under
		// the traffic object itself.
		traffic.carPrefabs = new[] { NewCar<StreetCar>("Peykan", prefabs, ObstacleType.Car).gameObject, NewCar<StreetCar>("Pride", prefabs, ObstacleType.Car).gameObject };
		traffic.ambulance = NewRescue("Ambulance", traffic.transform, ObstacleType.Ambulance);
		traffic.fireEngine = NewRescue("FireEngine", traffic.transform, ObstacleType.FireEngine);
		traffic.rescueVehicleMinTime = 30f;
		traffic.rescueVehicleChance = 0.3f;
		traffic.carCheckForObstacleMeter = 3f;
		traffic.carCheckForPlayerMeter = 2f;
		traffic.lastXOffset = 2f;
		traffic.minMeter = 25f;
		traffic.maxMeter = 40f;
	}

	/// <summary>A car driving on at 3 units a second, slower than the taxi: it is met from behind.</summary>
	static T NewCar<T>(string name, Transform parent, ObstacleType type) where T : StreetCar
	{
		// dy -0.25: see Box for the worked numbers.
		T car = NewObstacle<T>(name, parent, type, false, -1f, 1f, -0.25f);
		car.damage = 10f;
		car.speed = 3f;
		car.minStoppingTime = 0.5f;
		car.maxStoppingTime = 1f;
		car.tyresRTransform = Build.Obj("TyreR", car.transform).transform;
		car.tyresLTransform = Build.Obj("TyreL", car.transform).transform;
		return car;
	}

	static RescueVehicle NewRescue(string name, Transform parent, ObstacleType type)
	{
		// The box is 2.4 units long, and at 8 units a second the vehicle outruns the taxi's
		// normalSpeed of 5.
		RescueVehicle vehicle = NewObstacle<RescueVehicle>(name, parent, type, false, -1.2f, 1.2f, -0.25f);
		vehicle.damage = 20f;
		vehicle.speed = 8f;
		vehicle.speedCoefficient = 1f;
		vehicle.tyresRTransform = Build.Obj("TyreR", vehicle.transform).transform;
		vehicle.tyresLTransform = Build.Obj("TyreL", vehicle.transform).transform;
		return vehicle;
	}

	// ---------------------------------------------------------------- pedestrians and the thief

	static void Pedestrians(GameMode mode)
	{
		PeopleManager manager = gm.peopleManager = Build.Add<PeopleManager>("People");
		Transform p = manager.transform;
		manager.minClassicMeter = manager.minFootballMeter = 15f;
		manager.maxClassicMeter = manager.maxFootballMeter = 30f;
		manager.thiefComeChance = 0.5f;
		manager.people = new[] { NewWalker("Paperboy", p, PeopleType.Paperboy), NewWalker("OldMan", p, PeopleType.Oldman), NewWalker("Policeman", p, PeopleType.Policeman) };
		// Outside football this is an empty array, not null. The fans reuse Paperboy and Begger,
		// the types db.footballPassengers gives the two teams.
		manager.footballPeople = mode == GameMode.Football ? new[] { NewWalker("EsteghlalFan", p, PeopleType.Paperboy), NewWalker("PersepolisFan", p, PeopleType.Begger) } : new People[0];
		manager.begger = NewWalker("Begger", p, PeopleType.Begger);
		manager.hajiFirooz = NewWalker("HajiFirooz", p, PeopleType.HajiFirooz);

		Thief thief = manager.thief = Build.Add<Thief>("Thief", p);
		thief.myGameObject = thief.gameObject;
		thief.myTransform = thief.transform;
		thief.gameObject.tag = "Thief";
		// dy 0: the thief's box covers its lane's band.
		Box(thief.gameObject, -0.3f, 0.3f, 0f);
		thief.fallingCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f);
		thief.fallingDuration = 1f;
		thief.fleeDistance = 5f;
		thief.changeLineSpeed = 2f;
	}

	/// <summary>A pedestrian walking along its lane at 1 unit a second.</summary>
	static People NewWalker(string name, Transform parent, PeopleType type)
	{
		People person = NewEnv<People>(name, parent, -0.3f, 0.3f, "People", 0f);
		person.passengerName = name;
		person.type = type;
		person.speed = 1f;
		person.myAnimator = Build.Anim(person.gameObject);
		return person;
	}

	// ---------------------------------------------------------------- background

	static void Backgrounds()
	{
		gm.mainBackgroundManager = Build.Add<BackgroundUnequalLayerRandom>("Street");
		gm.mainBackgroundManager.tiles = Tiles(gm.mainBackgroundManager.transform, "Street", 3);
		// Three 10-unit tiles make 30 units. Starting at -5, the first begins left of the camera's
		// starting left edge at -2.9.
		gm.mainBackgroundManager.tileWidths = new[] { 10f, 10f, 10f };
		gm.mainBackgroundManager.startX = -5f;
		BackgroundUnequalLayer buildings = Build.Add<BackgroundUnequalLayer>("Buildings");
		buildings.tiles = Tiles(buildings.transform, "Building", 3);
		// The widths differ but also sum to 30, one width per tile.
		buildings.tileWidths = new[] { 12f, 8f, 10f };
		buildings.startX = -5f;
		gm.backgroundManagers = new[] { buildings };
	}

	static Transform[] Tiles(Transform parent, string name, int n)
	{
		Transform[] tiles = new Transform[n];
		for (int i = 0; i < n; i++) tiles[i] = Build.Obj(name + i, parent).transform;
		return tiles;
	}

	// ---------------------------------------------------------------- parts

	static T NewEnv<T>(string name, Transform parent, float left, float right, string tag, float dy) where T : EnvironmentObject
	{
		T e = Build.Add<T>(name, parent);
		e.myGameObject = e.gameObject;
		e.myTransform = e.transform;
		e.leftX = left;
		e.rightX = right;
		e.gameObject.tag = tag;
		// float.IsNaN, because dy == float.NaN is false even when dy is NaN.
		if (!float.IsNaN(dy)) Box(e.gameObject, left, right, dy);
		return e;
	}

	/// <summary>An obstacle; <paramref name="dy"/> is the height its SetPosition gives it over its lane (NaN: no box).</summary>
	static T NewObstacle<T>(string name, Transform parent, ObstacleType type, bool breakable, float left, float right, float dy) where T : Obstacle
	{
		T obstacle = NewEnv<T>(name, parent, left, right, "Obstacle", dy);
		obstacle.type = type;
		obstacle.breakable = breakable;
		return obstacle;
	}

	/// <summary>A trigger box from left to right over the lane band, for an object standing dy above its lane.</summary>
	internal static BoxCollider Box(GameObject go, float left, float right, float dy)
	{
		// The centre is -0.3 - dy and the height 0.5. For dy -0.25 the centre is -0.05, so a car
		// set 0.25 below lane i covers -i - 0.55 to -i - 0.05.
		return Trigger(go, left, right, -0.3f - dy, 0.5f);
	}

	/// <summary>A trigger box over the whole road (lanes 0-3), for an object whose SetPosition puts it at height y.</summary>
	static void RoadBox(GameObject go, float left, float right, float y)
	{
		// The world centre is always y + (-1.8 - y) = -1.8. At 3.5 tall the box spans -3.55 to
		// -0.05, from the bottom of lane 3's band to the top of lane 0's.
		Trigger(go, left, right, -1.8f - y, 3.5f);
	}

	static BoxCollider Trigger(GameObject go, float left, float right, float centerY, float height)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// center is local to the object; only its y differs between Box and RoadBox.
		box.center = new Vector3((left + right) / 2f, centerY, 0f);
		// 100 units deep in z, as the scene header requires.
		box.size = new Vector3(right - left, height, 100f);
		return box;
	}

	static SpriteRenderer NewSprite(string name, Transform parent)
	{
		return Build.Add<SpriteRenderer>(name, parent);
	}
}
