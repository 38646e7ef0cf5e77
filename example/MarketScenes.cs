// The car market: CarMarketScene holds StoreManager2 (owned and used cars, the background, the back button); each tab is a
// scene loaded additively on top of it (SceneManager.LoadMarketScene), whose root is the tab manager's myObject, so the
// next tab's Start destroys the last one (StoreManager2.SetCurrentTab). Buy, card and play buttons get their handlers
// from the code (RemoveAllListeners/AddListener); the rest are wired here as the scene file wires them.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each method marked with Scene builds one scene's objects under a single manager component and
/// fills that manager's fields. The attribute gives the scene name and build index. The Tabs helper
/// adds the shared tab bar to every tab scene.
/// </summary>
public static class MarketScenes
{
	/// <summary>
	/// The base scene has build index 4 and uses a store manager with no tab bar. It holds three
	/// used cars.
	/// </summary>
	[Scene("CarMarketScene", 4)]
	public static void CarMarket()
	{
		StoreManager2 store = Build.Add<StoreManager2>("CarMarket");
		Transform root = store.transform;
		store.numberOfUsedCars = 3;
		// The cast requires these objects to carry a RectTransform; with a plain Transform it
		// throws InvalidCastException.
		store.greyFloor = (RectTransform)Build.Obj("GreyFloor", root).transform;
		store.yellowBar = (RectTransform)Build.Obj("YellowBar", root).transform;
		store.line2 = Build.Obj("Line2", root);
		// The Back handler is a method of the store, so it acts on the base scene rather than on a
		// tab.
		Build.Btn("Back", root, store.BackButtonOnClick);
	}

	[Scene("MyCarsScene", SceneManager.myCarsSceneNumber)]
	public static void MyCars()
	{
		MyCarsManager m = Build.Add<MyCarsManager>("MyCars");
		Transform root = m.transform;
		// myObject is set to the root the whole tab is built under, so removing it takes every
		// child built below with it.
		m.myObject = m.gameObject;
		// Arguments run in the order MyCars, Repairs, BuyCars, Drivers, Cassettes, Horns. The own
		// tab's slot is null, so its MyCars button gets no handler.
		Tabs(root, null, m.RepairshopOnClick, m.BuyCarsTabOnClick, m.DriversTabOnClick, m.CassettesTabOnClick, m.HornsTabOnClick);

		m.myCarNameLabel = Build.Label("CarName", root);
		// Only the GameObject of the car arrows is kept. For bumpers and spoilers, both the Button
		// and its GameObject are stored.
		m.nextButton = Build.Btn("NextCar", root, m.NextCarButtonOnClick).gameObject;
		m.previousButton = Build.Btn("PreviousCar", root, m.PreviousCarButtonOnClick).gameObject;
		// The Sell button is wired but no field keeps it.
		Build.Btn("Sell", root, m.DeleteCarOnClick);

		m.bumpersButton = Build.Btn("Bumpers", root, m.BumperViewOnClick);
		m.bumpersButtonGameObject = m.bumpersButton.gameObject;
		m.spoilersButton = Build.Btn("Spoilers", root, m.SpoilerViewOnClick);
		m.spoilersButtonGameObject = m.spoilersButton.gameObject;
		m.tyresButton = Build.Btn("Tyres", root, m.TyreViewOnClick);

		m.accessoriesImage = Build.Img("Accessory", root);
		// The accessory Buy button gets no handler here. Its Price label is built as its child.
		m.accessoryBuyButton = Build.Btn("Buy", m.accessoriesImage.transform);
		m.accessoryPriceText = Build.Label("Price", m.accessoryBuyButton.transform);
		m.nextAccessoryButton = Build.Btn("Next", m.accessoriesImage.transform, m.AccessoriesNextOnClick).gameObject;
		m.previousAccessoryButton = Build.Btn("Previous", m.accessoriesImage.transform, m.AccessoriesPreviousOnClick).gameObject;
		// Bumper and tyre previews start at scale 1.
		m.bumperPreviewScale = 1f;
		m.tyrePreviewScale = 1f;

		// The Offer object gets false as Build.Obj's third argument. Its Price label is a child of
		// that object. The same pair is built in the buy, drivers, cassettes and horns tabs.
		m.offerLabel = Build.Obj("Offer", root, false);
		m.offerText = Build.Label("Price", m.offerLabel.transform);
	}

	[Scene("RepairsScene", SceneManager.repairsSceneNumber)]
	public static void Repairs()
	{
		RepairsManager m = Build.Add<RepairsManager>("Repairs");
		Transform root = m.transform;
		m.myObject = m.gameObject;
		// The Repairs slot is null here, the second of the six.
		Tabs(root, m.MyCarsTabOnClick, null, m.BuyCarsTabOnClick, m.DriversTabOnClick, m.CassettesTabOnClick, m.HornsTabOnClick);

		m.nextButton = Build.Btn("NextCar", root, m.NextCarButtonOnClick).gameObject;
		m.previousButton = Build.Btn("PreviousCar", root, m.PreviousCarButtonOnClick).gameObject;
		m.repairHealthStatus = Build.Label("Health", root);

		// Property numbers as RenewPropertyOnClick reads them: 0 oil, 1 lent, 2 tyre, 3 sham.
		m.oilRepairButton = Build.Btn("Oil", root, () => m.RenewPropertyOnClick(0));
		// Each price label is a child of the button it prices, so it moves and hides with that
		// button.
		m.oilPriceText = Build.Label("Price", m.oilRepairButton.transform);
		m.lentRepairButton = Build.Btn("Lent", root, () => m.RenewPropertyOnClick(1));
		m.lentPriceText = Build.Label("Price", m.lentRepairButton.transform);
		m.tyreRepairButton = Build.Btn("Tyre", root, () => m.RenewPropertyOnClick(2));
		m.tyrePriceText = Build.Label("Price", m.tyreRepairButton.transform);
		m.shamRepairButton = Build.Btn("Sham", root, () => m.RenewPropertyOnClick(3));
		m.shamPriceText = Build.Label("Price", m.shamRepairButton.transform);
		// Body repair calls RenewHealthOnClick, not RenewPropertyOnClick, so it takes no property
		// number.
		m.healthRepairButton = Build.Btn("Body", root, m.RenewHealthOnClick);
		m.healthPriceText = Build.Label("Price", m.healthRepairButton.transform);
		m.renewAllButton = Build.Btn("All", root, m.RenewAllOnClick);
		m.renewAllPriceText = Build.Label("Price", m.renewAllButton.transform);
	}

	[Scene("BuyCarsScene", SceneManager.buyCarsSceneNumber)]
	public static void BuyCars()
	{
		BuyCarsManager m = Build.Add<BuyCarsManager>("BuyCars");
		Transform root = m.transform;
		m.myObject = m.gameObject;
		// The BuyCars slot, the third argument, is null here.
		Tabs(root, m.MyCarsTabOnClick, m.RepairshopOnClick, null, m.DriversTabOnClick, m.CassettesTabOnClick, m.HornsTabOnClick);

		m.newCarsButton = Build.Btn("NewCars", root, m.NewCarsButtonOnClick);
		m.usedCarsButton = Build.Btn("UsedCars", root, m.UsedCarsButtonOnClick);
		m.buyCarNameText = Build.Label("CarName", root);
		m.buyCarPriceText = Build.Label("Price", root);
		// The Buy button has no handler here, unlike the tab buttons.
		m.buyCarsBuyButton = Build.Btn("Buy", root);
		m.nextNewCarsButton = Build.Btn("NextNew", root, m.NewCarsNextOnClick).gameObject;
		m.previousNewCarsButton = Build.Btn("PreviousNew", root, m.NewCarsPreviousOnClick).gameObject;
		// The used-car arrows get false as the extra argument, while the new-car arrows use
		// Build.Btn's default.
		m.nextUsedCarsButton = Build.Btn("NextUsed", root, m.UsedCarsNextOnClick, false).gameObject;
		m.previousUsedCarsButton = Build.Btn("PreviousUsed", root, m.UsedCarsPreviousOnClick, false).gameObject;

		m.offerLabel = Build.Obj("Offer", root, false);
		m.offerText = Build.Label("Price", m.offerLabel.transform);
	}

	[Scene("DriversScene", SceneManager.driversSceneNumber)]
	public static void Drivers()
	{
		DriversManager m = Build.Add<DriversManager>("Drivers");
		Transform root = m.transform;
		m.myObject = m.gameObject;
		// The Drivers slot, the fourth argument, is null here.
		Tabs(root, m.MyCarsTabOnClick, m.RepairshopOnClick, m.BuyCarsTabOnClick, null, m.CassettesTabOnClick, m.HornsTabOnClick);

		// The Card button gets no handler here. Picture, Name, Description and Lock are its
		// children, and the price label sits under Lock.
		m.driverButton = Build.Btn("Card", root);
		m.driverPicture = Build.Img("Picture", m.driverButton.transform);
		m.driverNameText = Build.Label("Name", m.driverButton.transform);
		m.driverDescriptionText = Build.Label("Description", m.driverButton.transform);
		m.driverLock = Build.Obj("Lock", m.driverButton.transform);
		m.driverPriceText = Build.Label("Price", m.driverLock.transform);
		m.nextDriverButton = Build.Btn("Next", root, m.NextDriverOnClick).gameObject;
		m.previousDriverButton = Build.Btn("Previous", root, m.PreviousDriverOnClick).gameObject;

		m.offerLabel = Build.Obj("Offer", root, false);
		m.offerText = Build.Label("Price", m.offerLabel.transform);
	}

	[Scene("CassettesScene", SceneManager.cassettesSceneNumber)]
	public static void Cassettes()
	{
		CassettesManager m = Build.Add<CassettesManager>("Cassettes");
		Transform root = m.transform;
		m.myObject = m.gameObject;
		// The Cassettes slot, the fifth argument, is null here.
		Tabs(root, m.MyCarsTabOnClick, m.RepairshopOnClick, m.BuyCarsTabOnClick, m.DriversTabOnClick, null, m.HornsTabOnClick);

		// The card and Play buttons are built without handlers; the cassette's price sits under
		// its Lock.
		m.cassetteButton = Build.Btn("Card", root);
		m.cassetteNameText = Build.Label("Name", m.cassetteButton.transform);
		m.cassetteLock = Build.Obj("Lock", m.cassetteButton.transform);
		m.cassettePriceText = Build.Label("Price", m.cassetteLock.transform);
		m.playCassetteButton = Build.Btn("Play", root);
		m.nextCassetteButton = Build.Btn("Next", root, m.NextCassetteOnClick).gameObject;
		m.previousCassetteButton = Build.Btn("Previous", root, m.PreviousCassetteOnClick).gameObject;

		m.offerLabel = Build.Obj("Offer", root, false);
		m.offerText = Build.Label("Price", m.offerLabel.transform);
	}

	[Scene("HornsScene", SceneManager.hornsSceneNumber)]
	public static void Horns()
	{
		HornsManager m = Build.Add<HornsManager>("Horns");
		Transform root = m.transform;
		m.myObject = m.gameObject;
		// The Horns slot, the last argument, is null here.
		Tabs(root, m.MyCarsTabOnClick, m.RepairshopOnClick, m.BuyCarsTabOnClick, m.DriversTabOnClick, m.CassettesTabOnClick, null);

		// The horn card and Play buttons are built without handlers, mirroring the cassettes tab.
		m.hornButton = Build.Btn("Card", root);
		m.hornNameText = Build.Label("Name", m.hornButton.transform);
		m.hornLock = Build.Obj("Lock", m.hornButton.transform);
		m.hornPriceText = Build.Label("Price", m.hornLock.transform);
		m.playHornButton = Build.Btn("Play", root);
		m.nextHornButton = Build.Btn("Next", root, m.NextHornOnClick).gameObject;
		m.previousHornButton = Build.Btn("Previous", root, m.PreviousHornOnClick).gameObject;

		m.offerLabel = Build.Obj("Offer", root, false);
		m.offerText = Build.Label("Price", m.offerLabel.transform);
	}

	/// <summary>The tab bar: a button for each other tab (null for the tab itself, which has no handler).</summary>
	static void Tabs(Transform root, UnityAction myCars, UnityAction repairs, UnityAction buyCars, UnityAction drivers,
		UnityAction cassettes, UnityAction horns)
	{
		// All six tab buttons go under one Tabs object on the tab's root, in a fixed order.
		Transform bar = Build.Obj("Tabs", root).transform;
		// Every call builds six buttons, including one for the own tab whose handler is null.
		Build.Btn("MyCars", bar, myCars);
		Build.Btn("Repairs", bar, repairs);
		Build.Btn("BuyCars", bar, buyCars);
		Build.Btn("Drivers", bar, drivers);
		Build.Btn("Cassettes", bar, cassettes);
		Build.Btn("Horns", bar, horns);
	}
}
