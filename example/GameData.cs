// The game's data in its plainest working form: what the designers filled in the inspector of the kept objects
// (StoreDB, CoinsSettings, FreeCoinsMenu, NickNameSettings, the quest pool and its texts).
using System;
using UnityEngine;

/// <summary>
/// Static fillers for the kept objects. Each Fill replaces the arrays it sets. Calling
/// Fill(StoreDB, ...) again also adds a second set of passenger blocks under prefabs.
/// </summary>
public static class GameData
{
	/// <summary>The horns' word, as StoreDB.BuildFirstCar names the first horn ("1 " + it).</summary>
	public const string HornWord = "ﻯﺭﺍﻮﺳ";

	/// <summary>StoreDB: cars, drivers, cassettes, horns, tyres and passengers. prefabs is a kept, inactive holder for
	/// the objects the data points at (passenger blocks).</summary>
	public static void Fill(StoreDB db, Transform prefabs)
	{
		// NewCar derives part prices from the car's price. Peykan's 1500 makes its bumpers 0, 250
		// and 350; Pride's 0 makes them 0, 100 and 200.
		db.cars = new[] { NewCar("Pride", 0, 2, 10f, 60f), NewCar("Peykan", 1500, 3, 15f, 80f), NewCar("Samand", 4000, 4, 20f, 100f) };
		db.drivers = new[] {
			NewDriver("Akbar", 0), NewDriver("Asghar", 300), NewDriver("Mamad", 800),
			NewDriver("Shirin", -2000),  // a negative price: sold for money; browsing skips it while locked, so more follow
			NewDriver("Hasan", 1200), NewDriver("Leila", -3000) };
		// The first three cassettes cost 0 and the fourth 250. The loop bound follows the array
		// length, so resizing the array here is enough.
		db.cassettes = new Cassette[4];
		for (int i = 0; i < db.cassettes.Length; i++)
			db.cassettes[i] = new Cassette { music = Build.Clip("music" + i, 120f), price = i < 3 ? 0 : 250, offerDescription = "Cassette " + i };
		db.horns = new HornItem[3];
		// Horn i is named i + 1, so the first reads "1 " + HornWord, the name the summary above
		// ties to StoreDB.BuildFirstCar. Prices run 0, 150 and 300.
		for (int i = 0; i < db.horns.Length; i++)
			db.horns[i] = new HornItem { name = (i + 1) + " " + HornWord, sound = Build.Clip("horn" + i), price = i * 150, offerDescription = "Horn " + (i + 1) };
		db.tyres = new Tyre[3];
		// Tyre prices run 0, 200 and 400, so the first set is free.
		for (int i = 0; i < db.tyres.Length; i++)
			db.tyres[i] = new Tyre { sprite = Build.Blank("tyre" + i), price = i * 200, offerDescription = "Tyres " + i };
		db.generalOfferDescription = "Special offer";
		// The repair factors are fractions of the car's price (crashed, broken), as the market's sums read them.
		db.RepairPriceZaribLevel1 = 0.2f;
		// With the level 1 factor above, Peykan's 1500 gives 300 crashed and 525 broken. Pride's
		// price of 0 makes both of its sums 0.
		db.RepairPriceZaribLevel2 = 0.35f;
		Passengers(db, prefabs);
	}

	static Car NewCar(string name, int price, int capacity, float dropOffReward, float limit)
	{
		// price / 10 is integer division. Each car's four wear limits share one value: 60, 80 or
		// 100.
		Car car = new Car {
			name = name, carPrice = price, capacity = capacity, dropOffReward = dropOffReward, offerDescription = name + " on offer",
			bodyNormal = Build.Blank(name), bodyCrashed = Build.Blank(name + "Crashed"), bodyBroken = Build.Blank(name + "Broken"),
			offerSprite = Build.Blank(name + "Offer"),
			bumperPrices = new[] { 0, 100 + price / 10, 200 + price / 10 }, spoilerPrices = new[] { 0, 80 + price / 10, 160 + price / 10 },
			renewOilPrice = 20, renewLentPrice = 30, renewTyrePrice = 40, renewShamPrice = 50,
			oilLimit = limit, lentLimit = limit, tyreLimit = limit, shamLimit = limit };
		// Three entries per part, matching the three prices; index 0 is the one that costs 0.
		car.bumperDescriptions = new[] { "Plain bumper", "Sport bumper", "Chrome bumper" };
		car.spoilerDescriptions = new[] { "No spoiler", "Small spoiler", "Big spoiler" };
		car.bumperSprites = Build.Sprites(name + "Bumper", 3);
		car.bumperCrashedSprites = Build.Sprites(name + "BumperCrashed", 3);
		car.bumperPreviews = Build.Sprites(name + "BumperPreview", 3);
		car.spoilerSprites = Build.Sprites(name + "Spoiler", 3);
		car.spoilerCrashedSprites = Build.Sprites(name + "SpoilerCrashed", 3);
		car.spoilerPreviews = Build.Sprites(name + "SpoilerPreview", 3);
		return car;
	}

	static Driver NewDriver(string name, int price)
	{
		// Each driver gets one store dialogue clip.
		return new Driver { name = name, price = price, picture = Build.Blank(name), storeDialogues = Build.Clips(name + "Line", 1),
			description = name + " drives your taxi", offerDescription = name + " on offer" };
	}

	public static void Fill(CoinsSettings coins)
	{
		coins.DefaultCoins = 0;
		coins.SecondChancePrice = 100;
		coins.SecondChancePriceMultiplyer = 2f;
		// inAppCoins[i] is sold for inAppPrices[i], so the two arrays keep one length. 1000 for
		// 2000 is 0.5 coins a unit of price, and 6000 for 8000 is 0.75.
		coins.inAppCoins = new[] { 1000, 2500, 6000 };
		coins.inAppPrices = new[] { 2000, 4000, 8000 };
		coins.UpdateReward = 200;
	}

	public static FreeCoinItem[] FreeCoinItems()
	{
		return new[] {
			FreeCoin(FreeCoinItemType.FollowInstagram, "Follow us on Instagram", 100),
			FreeCoin(FreeCoinItemType.JoinTelegram, "Join our Telegram channel", 100),
			FreeCoin(FreeCoinItemType.VideoAd, "Watch a video", 50),
			FreeCoin(FreeCoinItemType.VoteUs, "Rate the game", 150),
			FreeCoin(FreeCoinItemType.InstallMotori2, "Install Motori 2", 300),
			FreeCoin(FreeCoinItemType.UpdateTheGame, "Update the game", 200) };
	}

	static FreeCoinItem FreeCoin(FreeCoinItemType type, string line, int coins)
	{
		// The thanks line is built from the same coins as rewardCoins, so the two always agree.
		// Icon names follow the enum member's name, for example "VideoAdIcon".
		return new FreeCoinItem { type = type, line = line, thankyouLine = "Thanks! " + coins + " coins", rewardCoins = coins,
			icon = Build.Blank(type + "Icon"), deactiveIcon = Build.Blank(type + "Off"), isAvailable = true };
	}

	public static NickNameStructure[] Nicknames()
	{
		// Titles and points pair by index. The loop runs over titles, so points needs at least as
		// many entries. The first title at 0 points gives every player one from the start.
		string[] titles = { "Rookie", "Cabbie", "Road Runner", "Street King", "Legend" };
		int[] points = { 0, 100, 200, 400, 800 };
		NickNameStructure[] nicknames = new NickNameStructure[titles.Length];
		for (int i = 0; i < titles.Length; i++) nicknames[i] = new NickNameStructure { title = titles[i], points = points[i] };
		return nicknames;
	}

	/// <summary>The quest pool (the first three are a new player's) and the per-type texts.</summary>
	public static void Fill(QuestManager manager, QuestSettings settings, QuestTextTranslator translator)
	{
		// Each entry holds the type, the coin reward, the xp, then the quest's parameters.
		// CrashObstacle carries a second parameter, the obstacle type as an int, and its text
		// below has a {1} beside {0}.
		manager.quests = new[] {
			Quest(QuestType.CoverDistance, 20, 40, 500),
			Quest(QuestType.PickUpPassengers, 20, 40, 2),
			Quest(QuestType.MakeMoney, 30, 50, 50),
			Quest(QuestType.Horn, 30, 50, 5),
			Quest(QuestType.TakePassengersToDestination, 40, 60, 2),
			Quest(QuestType.BuySomething, 40, 60, 100),
			Quest(QuestType.Brake, 50, 70, 3),
			Quest(QuestType.CrashObstacle, 50, 70, 1, (int)ObstacleType.ParkedCar),
			Quest(QuestType.PlayGames, 60, 80, 3),
			Quest(QuestType.NearMiss, 60, 80, 3) };
		manager.translator = translator;
		manager.repeatQuestsTimes = 1;
		manager.testMode = false;

		// There is one slot per QuestType value below LastItem. Values serve as indexes, so the
		// enum must run 0, 1, 2 and on up to LastItem.
		int count = (int)QuestType.LastItem;
		settings.descText = new string[count];
		settings.editorDescText = new string[count];
		settings.toGoText = new string[count];
		settings.isOneGameRoundQuest = new bool[count];
		settings.IsNotAvailable = new bool[count];
		// Defaults come first and the overrides after; in the other order the defaults would
		// overwrite the specific texts. editorDescText keeps the default, since only descText is
		// overridden.
		for (int i = 0; i < count; i++)
		{
			string name = ((QuestType)i).ToString();
			settings.descText[i] = settings.editorDescText[i] = name + " {0}";
			settings.toGoText[i] = "{0} to go";
			// Whether a quest lasts one round rests only on its member name ending in "OneGame",
			// so renaming a member changes it.
			settings.isOneGameRoundQuest[i] = name.EndsWith("OneGame");
		}
		settings.descText[(int)QuestType.CoverDistance] = "Drive {0} metres";
		settings.descText[(int)QuestType.PickUpPassengers] = "Pick up {0} passengers";
		settings.descText[(int)QuestType.MakeMoney] = "Earn {0} coins";
		settings.descText[(int)QuestType.Horn] = "Honk {0} times";
		settings.descText[(int)QuestType.TakePassengersToDestination] = "Take {0} passengers to their destination";
		settings.descText[(int)QuestType.BuySomething] = "Buy something in the car market";
		settings.descText[(int)QuestType.Brake] = "Brake {0} times";
		settings.descText[(int)QuestType.CrashObstacle] = "Crash into a {1} {0} times";
		settings.descText[(int)QuestType.PlayGames] = "Play {0} games";
		settings.descText[(int)QuestType.NearMiss] = "Make {0} near misses";

		// GetNames lists names in value order, so indexing these by an enum value finds the right
		// name only while that enum has no gaps.
		translator.obstacles = Enum.GetNames(typeof(ObstacleType));
		translator.brakeAreas = Enum.GetNames(typeof(BrakeAreas));
		translator.people = Enum.GetNames(typeof(PeopleType));
		translator.genders = new[] { "men", "women" };
		translator.arrowColors = Enum.GetNames(typeof(PassengerArrowColor));
	}

	/// <summary>
	/// params lets a quest take its parameters inline: Quest(QuestType.CoverDistance, 20, 40, 500)
	/// gets param { 500 }.
	/// </summary>
	static Quest Quest(QuestType type, int coins, int xp, params int[] param)
	{
		return new Quest { type = type, param = param, rewardCoins = coins, xp = xp };
	}

	/// <summary>Who waits by the road, each with the block PassengerGenerator copies into its pool (in football the fans
	/// of each team). A block boards from its own lane: its figure walks to the taxi's door, then gets on.</summary>
	static void Passengers(StoreDB db, Transform prefabs)
	{
		// Both lists start with a Paperboy of the same team, so two separate blocks share one name
		// under prefabs.
		db.passengers = new[] {
			NewPassenger(prefabs, PeopleType.Paperboy, PassengerCondition.Young, 1, false, FootballTeam.Esteghlal),
			NewPassenger(prefabs, PeopleType.Oldman, PassengerCondition.Old, 1, true, FootballTeam.Esteghlal),
			NewPassenger(prefabs, PeopleType.HajiFirooz, PassengerCondition.Normal, 2, false, FootballTeam.Esteghlal) };
		db.footballPassengers = new[] {
			NewPassenger(prefabs, PeopleType.Paperboy, PassengerCondition.Young, 1, false, FootballTeam.Esteghlal),
			NewPassenger(prefabs, PeopleType.Begger, PassengerCondition.Young, 1, false, FootballTeam.Persepolis) };
		FootballResults();
	}

	static Passenger NewPassenger(Transform prefabs, PeopleType type, PassengerCondition condition, int people, bool scared, FootballTeam team)
	{
		string name = type.ToString();
		PassengerBlockProperties block = Build.Add<PassengerBlockProperties>(name + team, prefabs);
		block.myGameObject = block.gameObject;
		block.myTransform = block.transform;
		// leftX and rightX match the box below: 2 units wide, like the taxi.
		block.leftX = -1f;
		block.rightX = 1f;
		block.type = type;
		block.passengerTeam = team;
		block.gameObject.tag = "Passenger";
		// dy 0.14 centres the box 0.44 below the pivot. A block that SetPosition lifts 0.14 over
		// lane i therefore covers -i - 0.55 to -i - 0.05.
		GameScenes.Box(block.gameObject, -1f, 1f, 0.14f);
		GameObject figure = Build.Obj("Figure", block.transform);
		block.characterHolder = figure.transform;
		// The get-on clip raises AfterGetOnAnimation as it ends.
		block.animator = Build.Anim(figure, ("GetOn", 0.5f, "AfterGetOnAnimation"));
		figure.AddComponent<PassCharacter>().passProperties = block;
		block.avatarHead = Build.Blank(name + "Head");
		block.patch = Build.Obj("Patch", block.transform);
		block.glow = Build.Obj("Glow", block.transform);

		// The figure that gets off at the drop-off point.
		People jumper = Build.Add<People>(name + "Jumper", prefabs, false);
		// The jumper is built inactive under prefabs, beside its block.
		jumper.myGameObject = jumper.gameObject;
		jumper.myTransform = jumper.transform;
		jumper.passengerName = name;
		jumper.type = type;
		jumper.isJumper = 1;
		jumper.speed = 1f;
		jumper.myAnimator = Build.Anim(jumper.gameObject);
		block.jumper = jumper.gameObject;

		return new Passenger { passName = name, condition = condition, type = type, willGetScared = scared, numberOfPassengers = people,
			passBlocks = new[] { block.gameObject } };
	}

	/// <summary>The server's one FootballResult row per team, fans carried so far.</summary>
	static void FootballResults()
	{
		// Result waits for the count before going on. Any existing row, even one team's, skips
		// creating both rows.
		if (Parse.ParseObject.GetQuery("FootballResult").CountAsync().Result > 0)
			return;
		// These strings are the FootballTeam member names used above. Each row starts at 0
		// passengers.
		foreach (string team in new[] { "Esteghlal", "Persepolis" })
		{
			Parse.ParseObject row = new Parse.ParseObject("FootballResult");
			row["Team"] = team;
			row["Passengers"] = 0;
			row.SaveAsync();
		}
	}
}
