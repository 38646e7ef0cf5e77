// Builders of the launch and menu scenes: scene 0, the loading scene with every kept object, the mode select and the menu.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class LaunchScenes
{
	/// <summary>A file:// address of a file shipped beside the start (this machine, never the network).</summary>
	public static string FileUrl(string file)
	{
		return new Uri(Path.Combine(AppContext.BaseDirectory, file)).AbsoluteUri;
	}

	/// <summary>A page the game only opens in the browser (logged), on this machine.</summary>
	static string Local(string page)
	{
		return "http://127.0.0.1/" + page;
	}

	[Scene("InitialScene", 0)]
	public static void Initial()
	{
		// The initial scene holds nothing but its manager.
		Add<InitialSceneManager>("InitialSceneManager");
	}

	[Scene("LoadingScene", 3)]
	public static void Loading()
	{
		// Every kept manager sits on MainStatic's object or under it, so its DontDestroyOnLoad keeps them all.
		GameObject root = Obj("MainStatic");
		// Prefab templates are built under this holder: the free coin slot, the leaderboard card
		// and whatever GameData.Fill places there for the store database. Because it sits under
		// MainStatic, it is kept together with the managers.
		Transform prefabs = Obj("Prefabs", root.transform, false).transform;

		// The settings wake first: their Awake sets the Instance the others read.
		GeneralSettings general = Add<GeneralSettings>(root);
		// Store settings are an array, but only one entry is given here, with its three pages
		// pointing to local addresses.
		general.storeSpecificSettings = new[] { new StoreSpecificSettings {
			store = Stores.CafeBazaar, storeUrl = Local("store"), visitOurGamesUrl = Local("our-games"), ratePageUrl = Local("rate") } };
		general.telegramUrl = Local("telegram");
		general.facebookUrl = Local("facebook");
		general.instagramUrl = Local("instagram");
		general.InfoFileUrl = Local("info");
		general.SupportEmail = "support@localhost";
		general.ContactEmailSubject = "Taxi";
		general.ErrorEmailSubject = "Taxi error";
		// The prices file is read through a file URI beside the start, not over the network. The
		// leaderboard connection check below uses the same address.
		general.PricesFileUrl = FileUrl("prices.txt");
		general.BannerAdShowDelay = 300f;
		GameData.Fill(Add<CoinsSettings>(root));
		Add<NickNameSettings>(root).nicknames = GameData.Nicknames();
		QuestSettings questSettings = Add<QuestSettings>(root);
		QuestTextTranslator translator = Add<QuestTextTranslator>(root);
		// The quest settings and the translator are added before the quest manager so both can be
		// handed to its fill call.
		GameData.Fill(Add<QuestManager>(root), questSettings, translator);
		StatsManager stats = Add<StatsManager>(root);
		SpecialOfferManager offers = Add<SpecialOfferManager>(root);
		offers.minDiscount = 0.1f;
		offers.maxDiscount = 0.3f;
		UserService users = Add<UserService>(root);
		StoreDB db = Add<StoreDB>(root);
		// The database is filled here before Sounds(db) runs at the end of this method. That call
		// reads the cassettes, passengers and football passengers from it, so moving the fill
		// after it would leave those clip lists built from an unfilled database.
		GameData.Fill(db, prefabs);
		MoneySystem money = Add<MoneySystem>(root);
		money.checkTime = 600f;
		// The {0} placeholder takes the discount value; for example, 20 would give "20% off
		// coins".
		money.offFormatString = "{0}% off coins";
		money.offerString = "More coins for your money";
		// MainStatic is added after the managers it links to, so each reference below is a live
		// component on the same object.
		MainStatic main = Add<MainStatic>(root);
		main.storeDB = db;
		main.moneySystem = money;
		main.statsManager = stats;
		main.specialOfferManager = offers;
		main.userService = users;
		main.showAdvertInterval = 120f;
		main.showCommentInterval = 600f;
		// The coin sound source is a child of the root, so it is kept along with MainStatic.
		main.coinAccquireSound = Add<AudioSource>("CoinSound", root.transform);
		main.installMotori2Text = "Install Motori 2 and get coins?";
		main.motori2DownloadUrl = Local("motori2");

		// Putting the canvas under the root keeps every overlay built below (loading, dialogue,
		// shop, quest window, name and rate panels) alive across scenes.
		Transform canvas = Obj("Canvas", root.transform).transform;
		main.loading = LoadingOverlay(canvas);
		main.dialogue = NewDialogue(canvas);
		main.moreCoinsMenu = CoinShop(canvas, prefabs);
		main.questDoneWindow = QuestWindow(canvas);
		main.setNamePanel = NamePanel(canvas);
		main.commentPanel = RatePrompt(canvas);

		// CanvasStatic is created by name without the root as parent. Its coin label, offer and
		// leaderboard panel are still referenced by MoneySystem and MainStatic, which sit on the
		// root.
		CanvasStatic canvasStatic = Add<CanvasStatic>("CanvasStatic");
		canvasStatic.coinLabel = Obj("CoinLabel", canvasStatic.transform);
		money.coinLabel = Label("Coins", canvasStatic.coinLabel.transform);
		money.addingCoinLabel = Label("AddingCoins", canvasStatic.coinLabel.transform);
		GameObject offer = Obj("Offer", canvasStatic.coinLabel.transform);
		money.offerText = Label("OfferText", offer.transform);
		money.offerAnimator = Anim(offer);
		// The store button on the coin label opens the store through CanvasStatic, not through the
		// menu scene.
		Btn("StoreButton", canvasStatic.coinLabel.transform, canvasStatic.OpenStorePanel);
		canvasStatic.blackToDestroy = Img("Black", canvasStatic.transform).gameObject;
		canvasStatic.fps = Add<FPS>("FPS", canvasStatic.transform, false);
		canvasStatic.fps.fpsText = Label("FpsText", canvasStatic.fps.transform);
		canvasStatic.leaderboardPanel = Obj("LeaderboardPanel", canvasStatic.transform, false);
		// The leaderboard components live on the panel under CanvasStatic, while MainStatic only
		// holds a reference to them.
		main.parseLeaderboards = Leaderboards(canvasStatic.leaderboardPanel, prefabs);

		// This must stay after GameData.Fill(db, prefabs), because the clip lists come from the
		// database's filled contents.
		Sounds(db);
		Add<ParseStatic>("ParseStatic");
	}

	static Loading LoadingOverlay(Transform canvas)
	{
		Loading loading = Add<Loading>("Loading", canvas);
		// The black screen is a child of the loading object; the method sets its image and its
		// duration of 0.3 itself.
		BlackScreen black = Add<BlackScreen>("BlackScreen", loading.transform, false);
		black.myGameObject = black.gameObject;
		black.image = Add<Image>(black.gameObject);
		black.image.color = Color.black;
		black.duration = 0.3f;
		loading.blackScreen = black;
		loading.tipsRootGameObject = Obj("Tips", loading.transform, false);
		string[] tips = { "Honk to hurry the car ahead", "Stop beside a passenger to pick them up" };
		// Select's index names the labels Tip0, Tip1 and so on, one per string, each with the tip
		// text and a minimum time of 1. Adding a string to the array adds a label with no other
		// change.
		loading.tips = tips.Select((t, i) => new Tip { tipGameObject = Label("Tip" + i, loading.tipsRootGameObject.transform, t).gameObject, minimumTime = 1f }).ToArray();
		loading.trafficLightGameObject = Obj("TrafficLight", loading.transform, false);
		loading.redLightGameObject = Obj("Red", loading.trafficLightGameObject.transform);
		// Red and green are siblings under the traffic light so each can be shown on its own.
		loading.greenLightGameObject = Obj("Green", loading.trafficLightGameObject.transform);
		return loading;
	}

	static Dialogue NewDialogue(Transform canvas)
	{
		Dialogue dialogue = Add<Dialogue>("Dialogue", canvas, false);
		dialogue.titleText = Label("Title", dialogue.transform);
		dialogue.lineText = Label("Line", dialogue.transform);
		// Both the single OK button and the yes/no group are built. Each button calls back into
		// the same Dialogue component.
		dialogue.okButtonGameObject = Btn("OK", dialogue.transform, dialogue.OKButtonOnClick).gameObject;
		dialogue.yesNoButtonsGameObject = Obj("YesNo", dialogue.transform);
		Btn("Yes", dialogue.yesNoButtonsGameObject.transform, dialogue.YesButtonOnClick);
		Btn("No", dialogue.yesNoButtonsGameObject.transform, dialogue.NoButtonOnClick);
		return dialogue;
	}

	static MoreCoinsMenu CoinShop(Transform canvas, Transform prefabs)
	{
		MoreCoinsMenu menu = Add<MoreCoinsMenu>("MoreCoinsMenu", canvas);
		// The component stays on the outer object while all visible content goes under this window
		// child, which is stored as myGameObject.
		menu.myGameObject = Obj("Window", menu.transform, false);
		Transform window = menu.myGameObject.transform;
		Btn("Close", window, menu.CloseButton_Click);
		menu.buyCoinsButton = Btn("BuyCoinsTab", window, menu.BuyCoinsButtonOnClick);
		menu.freeCoinsButton = Btn("FreeCoinsTab", window, menu.FreeCoinsButtonOnClick);

		BuyCoinMenu buy = Add<BuyCoinMenu>("BuyCoins", window);
		buy.myGameObject = buy.gameObject;
		buy.priceFormat = "{0} Toman";
		buy.coinsFormat = "{0}";
		// Both the sprite list and the slot array below have a length of 3.
		buy.coinsImages = Sprites("coins", 3);
		buy.slots = new CoinSlot[3];
		for (int i = 0; i < buy.slots.Length; i++)
		{
			// The chained assignment stores the new slot in the array and in the local variable
			// used to build its children.
			CoinSlot slot = buy.slots[i] = Add<CoinSlot>("CoinSlot" + i, buy.transform);
			slot.coinsText = Label("Coins", slot.transform);
			slot.priceText = Label("Price", slot.transform);
			slot.newCoinsGameObject = Obj("NewCoins", slot.transform);
			slot.newCoinsText = Label("Text", slot.newCoinsGameObject.transform);
			slot.newpriceGameObject = Obj("NewPrice", slot.transform);
			// Both "Text" labels share a name but sit under different parents, NewCoins and
			// NewPrice.
			slot.newPriceText = Label("Text", slot.newpriceGameObject.transform);
			slot.coinsImage = Img("Image", slot.transform);
			Btn("Buy", slot.transform, slot.Clicked);
		}
		menu.buyCoinsMenu = buy;

		FreeCoinsMenu free = Add<FreeCoinsMenu>("FreeCoins", window, false);
		free.myGameObject = free.gameObject;
		free.items = GameData.FreeCoinItems();
		free.alreadyGetPaidMessage = "You already got these coins";
		free.space = 10f;
		free.contentTransform = (RectTransform)Obj("Content", free.transform).transform;
		// The same builder runs twice: once for a sample slot inside the content area, and once
		// for a template under the prefab holder, whose GameObject becomes freeCoinSlotPrefab.
		free.sample = FreeSlot("Slot", free.contentTransform);
		free.freeCoinSlotPrefab = FreeSlot("FreeCoinSlot", prefabs).gameObject;
		menu.freeCoinsMenu = free;
		return menu;
	}

	static FreeCoinSlot FreeSlot(string name, Transform parent)
	{
		FreeCoinSlot slot = Add<FreeCoinSlot>(name, parent);
		slot.myGameObject = slot.gameObject;
		slot.myTransform = (RectTransform)slot.transform;
		slot.backImage = Add<Image>(slot.gameObject);
		slot.enabledIcon = Img("Icon", slot.transform);
		slot.disabledIcon = Img("IconOff", slot.transform);
		slot.tikSprite = Img("Tick", slot.transform);
		slot.line1 = Label("Line1", slot.transform);
		slot.line2 = Label("Line2", slot.transform);
		slot.line2Format = "+{0} coins";
		slot.enabledColor = Color.white;
		// Disabled slots use a mid grey with full alpha, against white for enabled ones.
		slot.disabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		Btn("Button", slot.transform, slot.Click);
		return slot;
	}

	static QuestCompleteWindow QuestWindow(Transform canvas)
	{
		QuestCompleteWindow window = Add<QuestCompleteWindow>("QuestCompleteWindow", canvas, false);
		window.myGameObject = window.gameObject;
		// The animator gets one entry holding a name, a time and a method name, as Anim takes
		// them.
		window.myAnimator = Anim(window.gameObject, ("goout", 0.5f, "Deactivate"));
		window.descText = Label("Desc", window.transform);
		window.waitTime = 2f;
		return window;
	}

	static SetNamePanel NamePanel(Transform canvas)
	{
		SetNamePanel panel = Add<SetNamePanel>("SetNamePanel", canvas);
		panel.myGameObject = Obj("Panel", panel.transform, false);
		Transform t = panel.myGameObject.transform;
		Label("Title", t, "What is your name?");
		panel.nameFAText = Label("Name", t);
		panel.shouldEnterNameText = Label("EnterName", t, "Please enter a name").gameObject;
		panel.exitButton = Btn("Exit", t, panel.ExitButtonOnClick).gameObject;
		Btn("OK", t, panel.OKButtonOnClick);
		return panel;
	}

	static CommentPanel RatePrompt(Transform canvas)
	{
		CommentPanel panel = Add<CommentPanel>("CommentPanel", canvas);
		panel.myGameObject = Obj("Panel", panel.transform, false);
		Label("Line", panel.myGameObject.transform, "Do you like the game? Rate it!");
		Btn("Rate", panel.myGameObject.transform, panel.RateButtonOnClick);
		Btn("Close", panel.myGameObject.transform, panel.CloseButtonOnClick);
		return panel;
	}

	static ParseLeaderboards Leaderboards(GameObject panel, Transform prefabs)
	{
		ParseLeaderboards boards = Add<ParseLeaderboards>(panel);
		// Two components share this panel: ParseLeaderboards does the board work, and
		// LeaderboardsPanel handles exit, with the panel itself as its myGameObject.
		LeaderboardsPanel exit = Add<LeaderboardsPanel>(panel);
		exit.myGameObject = panel;
		Transform t = panel.transform;
		boards.numberOfHighScores = 10;
		// The connection check points at the same local prices file as
		// GeneralSettings.PricesFileUrl.
		boards.connectionCheckUrl = FileUrl("prices.txt");
		boards.rankInfoText = Label("RankInfo", t);
		Btn("Exit", t, exit.ExitButtonOnClick);
		Btn("ScoresTab", t, boards.ScoresTabOnClick);
		Btn("PassengersTab", t, boards.PassengersTabOnClick);
		Btn("TyresTab", t, boards.TyresTabOnClick);
		boards.notConnectedText = Label("NotConnected", t, "No internet connection").gameObject;
		// Each Retry button is a child of its message, so it shows only with that message. Both
		// buttons call the same retry handler.
		Btn("Retry", boards.notConnectedText.transform, boards.RetryButtonOnClick);
		boards.errorText = Label("ErrorText", t, "Something went wrong, try again").gameObject;
		Btn("Retry", boards.errorText.transform, boards.RetryButtonOnClick);
		boards.refreshArrowGameObject = Obj("RefreshArrow", t);
		boards.refreshArrow = Add<RefreshRotation>(boards.refreshArrowGameObject);
		boards.refreshArrow.rotationSpeed = 1f;

		// The scores tab is created without the false argument that the passengers and tyres tabs
		// pass below.
		boards.scoreTab = Obj("Scores", t);
		boards.scoresLayout = Obj("Layout", boards.scoreTab.transform);
		boards.scoresCardParent = boards.scoresLayout.transform;
		// Each of the three tabs gets the same shape: a Layout whose transform is the parent for
		// cards, plus a MyCard beside it.
		boards.scoresMyCard = Card("MyCard", boards.scoreTab.transform);
		boards.passengerTab = Obj("Passengers", t, false);
		boards.passengersLayout = Obj("Layout", boards.passengerTab.transform);
		boards.passengersCardParent = boards.passengersLayout.transform;
		boards.passengersMyCard = Card("MyCard", boards.passengerTab.transform);
		boards.tyreTab = Obj("Tyres", t, false);
		boards.tyresLayout = Obj("Layout", boards.tyreTab.transform);
		boards.tyresCardParent = boards.tyresLayout.transform;
		boards.tyresMyCard = Card("MyCard", boards.tyreTab.transform);
		// The card template goes under the prefab holder, apart from the three MyCard cards built
		// inside the tabs.
		boards.cardPrefab = Card("Card", prefabs);
		return boards;
	}

	static LeaderboardsCard Card(string name, Transform parent)
	{
		LeaderboardsCard card = Add<LeaderboardsCard>(name, parent);
		card.rankText = Label("Rank", card.transform);
		card.scoreText = Label("Score", card.transform);
		card.nameText = Label("Name", card.transform);
		return card;
	}

	/// <summary>
	/// Eighteen clip names are listed, and driverSounds keeps this exact order. Reordering them
	/// changes which clip sits at each index.
	/// </summary>
	static readonly string[] driverLines = { "CloseDoor", "Crash", "FootballCrash", "FootballEstPassengerGetsOn", "FootballEstStart",
		"FootballNearMiss", "FootballPersPassengerGetsOn", "FootballPersStart", "PassengerDoesntPay", "PassengerGetsOff",
		"PassengerGetsOn", "PassengerJump", "PassengerPaysLess", "PitHit", "PoliceStopOrder", "ScarePassenger", "SightingPolice",
		"SpeedbumpHit" };

	/// <summary>
	/// There are six suffixes, and each one is appended to every passenger's name to build a clip
	/// name.
	/// </summary>
	static readonly string[] passengerLines = { "", "Scaring", "NearMiss", "GettingOn", "GetOffRequest", "Jump" };

	static void Sounds(StoreDB db)
	{
		SoundManager sound = Add<SoundManager>("SoundManager");
		Transform t = sound.transform;
		sound.musicSource = Add<AudioSource>("Music", t);
		sound.driverSource = Add<AudioSource>("Driver", t);
		sound.passengerSource = Add<AudioSource>("Passenger", t);
		sound.environmentSource = Add<AudioSource>("Environment", t);
		sound.effectsSource = Add<AudioSource>("Effects", t);
		sound.carSource = Add<AudioSource>("Car", t);
		sound.hornSource = Add<AudioSource>("Horn", t);
		sound.sirenSource = Add<AudioSource>("Siren", t);
		sound.menuMusic = Clip("MenuMusic", 120f);
		// One music clip is taken per cassette, in the database's cassette order.
		sound.music = db.cassettes.Select(c => c.music).ToArray();
		sound.driverSounds = driverLines.Select(n => Clip(n)).ToArray();
		// Regular passengers come first, then football passengers, and each contributes six clips
		// in suffix order. For example, with 2 regular and 1 football passenger there are 18
		// clips, and passenger k's suffix j lands at index 6k+j.
		sound.passengerSounds = db.passengers.Concat(db.footballPassengers)
			.SelectMany(p => passengerLines.Select(l => Clip(p.passName + l))).ToArray();
		sound.environmentSounds = new[] { Clip("Crash") };
		// Three engine clips are loaded under one base name.
		sound.carSounds = Clips("Engine", 3);
		sound.coinSound = Clip("Coin");
		sound.levelUpSound = Clip("LevelUp");
		sound.policeSound = Clip("Police");
		sound.ambulanceSound = Clip("Ambulance");
		sound.sirenSound = Clip("Siren");
	}

	[Scene("SelectGameModeScene", 12)]
	public static void SelectGameMode()
	{
		// The selector's three buttons each call their own handler on the selector.
		GameModeSelector selector = Add<GameModeSelector>("GameModeSelector");
		Label("Title", selector.transform, "Choose a game mode");
		Btn("Classic", selector.transform, selector.ClassicButtonOnClick);
		Btn("Football", selector.transform, selector.FootballButtonOnClick);
		Btn("Police", selector.transform, selector.PoliceButtonOnClick);
	}

	[Scene("MenuScene", 1)]
	public static void Menu()
	{
		UIManager ui = Add<UIManager>("Menu");
		ui.mainPanel = Obj("MainPanel", ui.transform);
		Transform main = ui.mainPanel.transform;
		ui.playerNameText = Label("PlayerName", main);
		Btn("PlayerNameButton", main, ui.PlayerNameOnClick);
		ui.avatarImage = Img("Avatar", main);
		ui.nicknameText = Label("Nickname", main);
		// The three mode labels are kept as GameObjects so the manager can switch which one is
		// visible.
		ui.normalGameObject = Label("ClassicMode", main, "Classic").gameObject;
		ui.footballiGameObject = Label("FootballMode", main, "Football").gameObject;
		ui.policiGameObject = Label("PoliceMode", main, "Police").gameObject;
		Btn("Start", main, ui.StartButtonOnClick);
		Btn("CarMarket", main, ui.CarMarketButtonOnClick);
		Btn("Leaderboard", main, ui.LeaderboardButtonOnClick);
		Btn("Rate", main, ui.RateButtonOnClick);
		Btn("Store", main, ui.StoreButtonOnClick);
		Btn("Settings", main, ui.SettingButton_Click);
		Btn("Phone", main, ui.PhoneButton_Click);
		Btn("SelectGameMode", main, ui.SelectGameModeButtonOnClick);
		Btn("Exit", main, ui.ExitGame);
		// Only the tutorial button keeps a reference, stored as its GameObject.
		ui.tutorialButton = Btn("Tutorial", main, ui.TutorialButtonOnClick).gameObject;

		// The chained assignment gives both the manager field and the local variable the same
		// SettingPanel.
		SettingPanel settings = ui.settingsPanel = Add<SettingPanel>("Settings", ui.transform, false);
		settings.myGameObject = settings.gameObject;
		settings.contentTransform = (RectTransform)Obj("Content", settings.transform).transform;
		Transform content = settings.contentTransform;
		settings.versionFormat = "Version {0}";
		// The volume label format puts the value before a percent sign; for example, 80 gives
		// "80%".
		settings.soundVolumeFormat = "{0}%";
		settings.versionText = Label("Version", content);
		settings.soundVolumeAmountText = Label("Volume", content);
		settings.soundEnabledToggle = Tgl("Sound", content, settings.SoundEnabledToggle_Click);
		settings.soundVolumeSlider = Sld("VolumeSlider", content, settings.SoundVolume_Changed);
		Btn("Contact", content, settings.ContactUsButton_Click);
		Btn("Credits", content, settings.CreditsButton_Click);
		// Close sits on the panel itself, not in the content area that holds the other controls.
		Btn("Close", settings.transform, settings.CloseButton_Click);

		CreditsWindow credits = ui.credits = Add<CreditsWindow>("Credits", ui.transform, false);
		credits.myGameObject = credits.gameObject;
		credits.contentTransform = (RectTransform)Obj("Content", credits.transform).transform;
		Label("Text", credits.contentTransform, "Thanks for playing");
		// The credits window is given an end position of 600 and a speed of 50.
		credits.endY = 600f;
		credits.speed = 50f;
		Btn("Close", credits.transform, credits.CloseButton_Click);

		Phone phone = ui.phone = Add<Phone>("Phone", ui.transform);
		phone.myGameObject = phone.gameObject;
		// The phone's Close button calls its Deactivate method directly.
		Btn("Close", phone.transform, phone.Deactivate);

		TeamSelectPanel teams = Add<TeamSelectPanel>("TeamSelectPanel", ui.transform, false);
		// The manager keeps only the team panel's GameObject, while the team buttons call the
		// panel's own handlers.
		ui.selectTeamPanel = teams.gameObject;
		Label("Title", teams.transform, "Choose your team");
		Btn("Esteghlal", teams.transform, teams.EsteghlalOnClick);
		Btn("Persepolis", teams.transform, teams.PersepolicOnClick);
		Btn("Exit", teams.transform, teams.ExitOnClick);
	}
}
