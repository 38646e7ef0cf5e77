// Jobs 12-20: the car market, its tabs and the special offer.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test drives the game through Harness.Run scripts of taps and waits, checks the dumped
/// screen, PlayerPrefs or the live managers, and finishes by asserting Harness.NoGameExceptions.
/// </summary>
public class MarketTests
{
	/// <summary>A first launch to the menu, the saved coins, then the market (which opens on its buy-cars tab).</summary>
	static string OpenMarket(int coins = 0)
	{
		Harness.ToMenu();
		// The balance is written straight into PlayerPrefs after the menu is reached, and the
		// tests check it later through Harness.Coins.
		PlayerPrefs.SetInt("coins", coins);
		// The two-second wait covers the scene load; the returned text is the harness output of
		// these steps, which a caller may put in front of a later "screen" dump.
		return Harness.Run("tap UIManager.CarMarketButtonOnClick", "wait 2");
	}

	/// <summary>The text the screen shows at that path.</summary>
	static string Shown(string screen, string path)
	{
		// Lines are split on '\n' with any trailing '\r' trimmed, so CRLF output matches too, and
		// the last line starting with the path and ": " wins, so a dump appended after older
		// output decides. For the line "BuyCars/Price: x 1,500" and the path "BuyCars/Price",
		// Substring skips the path length plus 2 and returns "x 1,500". With no matching line,
		// LastOrDefault gives null and ?. passes it on, which the tests use to assert that a label
		// is absent.
		return screen.Split('\n').Select(l => l.TrimEnd('\r')).LastOrDefault(l => l.StartsWith(path + ": "))?.Substring(path.Length + 2);
	}

	/// <summary>
	/// Sets the shared SpecialOfferManager by hand: currentOffer holds the enum as an int,
	/// itemNumber the item index and discountAmount the fraction taken off, a quarter by default.
	/// The tests read an itemNumber of -1 as no offer pending.
	/// </summary>
	static void Offer(OfferableObject offer, int item, float discount = 0.25f)
	{
		SpecialOfferManager offers = MainStatic.instance.specialOfferManager;
		offers.currentOffer = (int)offer;
		offers.itemNumber = item;
		offers.discountAmount = discount;
	}

	// ---------------------------------------------------------------- 12: open, tabs, back; the offer's tab

	[Fact]
	public void MarketOpensOnBuyCarsTabsSwitchAndBackReturnsToTheMenu()
	{
		// The market must load CarMarketScene and open on the buy tab, showing the first car of
		// the new-car list.
		string screen = OpenMarket() + Harness.Run("screen");
		Assert.Equal("CarMarketScene", Application.loadedLevelName);
		Assert.Equal("Pride", Shown(screen, "BuyCars/CarName"));

		// Each tab's manager has its own handlers for the other tabs, so the walk goes buy, my
		// cars, repairs, drivers, cassettes and horns, tapping whichever manager is current, with
		// a short wait after each switch.
		screen = Harness.Run("tap BuyCarsManager.MyCarsTabOnClick", "wait 0.1", "tap MyCarsManager.RepairshopOnClick", "wait 0.1",
			"tap RepairsManager.DriversTabOnClick", "wait 0.1", "tap DriversManager.CassettesTabOnClick", "wait 0.1",
			"tap CassettesManager.HornsTabOnClick", "wait 0.1", "screen");
		// Horn cards are named by a 1-based number plus GameData.HornWord.
		Assert.Equal("1 " + GameData.HornWord, Shown(screen, "Horns/Card/Name"));
		Assert.NotNull(Harness.Find<HornsManager>());
		// The ?? chain yields the first manager found, so the null check passes only if all five
		// other tab managers are gone; the MonoBehaviour cast gives the chain a common type.
		Assert.Null(Harness.Find<BuyCarsManager>() ?? Harness.Find<MyCarsManager>() ?? Harness.Find<RepairsManager>()
			?? Harness.Find<DriversManager>() ?? (MonoBehaviour)Harness.Find<CassettesManager>());

		Harness.Run("tap HornsManager.BuyCarsTabOnClick", "wait 0.1");
		Assert.NotNull(Harness.Find<BuyCarsManager>());
		Assert.Null(Harness.Find<HornsManager>());

		// An offer still pending when the player goes back to the menu must be cleared, which
		// shows as itemNumber -1 there.
		Offer(OfferableObject.Horn, 2);
		Harness.Run("tap StoreManager2.BackButtonOnClick", "wait 2");
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.Equal(-1, MainStatic.instance.specialOfferManager.itemNumber);
		Harness.NoGameExceptions();
	}

	/// <summary>
	/// Each offerable kind, at the default 0.25 discount, must open the market on its own tab and
	/// price the offer card at three quarters of the full price, rounded down. Traced with prices
	/// used elsewhere in this class: horn 2 costs 300, giving 225; cassette 3 costs 250, giving
	/// 187.5 and so 187; tyre 1 costs 200, giving 150.
	/// </summary>
	[Theory]
	[InlineData(OfferableObject.Car, 2, "BuyCars", "3,000")]
	[InlineData(OfferableObject.Bumper, 1, "MyCars", "75")]
	[InlineData(OfferableObject.Spoiler, 1, "MyCars", "60")]
	[InlineData(OfferableObject.Tyre, 1, "MyCars", "150")]
	[InlineData(OfferableObject.Driver, 2, "Drivers", "600")]
	[InlineData(OfferableObject.Cassette, 3, "Cassettes", "187")]
	[InlineData(OfferableObject.Horn, 2, "Horns", "225")]
	public void OfferOpensTheMarketOnItsTabAtAQuarterOff(OfferableObject offer, int item, string tab, string price)
	{
		Harness.ToMenu();
		Offer(offer, item);
		string screen = Harness.Run("tap UIManager.CarMarketButtonOnClick", "wait 2", "screen");
		// The price label carries text before the number, so only its ending is matched.
		Assert.EndsWith(" " + price, Shown(screen, tab + "/Offer/Price"));
		Harness.NoGameExceptions();
	}

	// ---------------------------------------------------------------- 13, 14: new and used cars

	[Fact]
	public void BuyNewCarTakesItsPriceAndMakesItTheActiveCar()
	{
		// With 2,000 coins, one step right shows the next car at 1,500, printed with a thousands
		// separator.
		OpenMarket(2000);
		string screen = Harness.Run("tap BuyCarsManager.NewCarsNextOnClick", "screen");
		Assert.Equal("Peykan", Shown(screen, "BuyCars/CarName"));
		Assert.EndsWith(" 1,500", Shown(screen, "BuyCars/Price"));

		// Buying moves to the my-cars tab with the new car shown. 2,000 less 1,500 leaves 500; the
		// model-1 count becomes 1, model 1 becomes active and the new car's oil property starts at
		// 80.
		screen = Harness.Run("tap BuyCarsManager.BuyNewCarOnClick", "wait 0.1", "screen");
		Assert.Equal(500, Harness.Coins);
		Assert.Equal(1, PlayerPrefs.GetInt("numberOfCars1"));
		Assert.Equal(1, PlayerPrefs.GetInt("activemodel"));
		Assert.Equal(80f, PlayerPrefs.GetFloat("model1car0oilprop"));
		Assert.Equal("Peykan", Shown(screen, "MyCars/CarName"));
		Harness.NoGameExceptions();
	}

	[Fact]
	public void OfferedCarCostsItsDiscountOnceAndAFreeCarNeedsNoCoins()
	{
		// The 3,000 coins match car 2's offer price exactly, a quarter off 4,000, so the purchase
		// leaves 0 and clears the offer.
		Harness.ToMenu();
		PlayerPrefs.SetInt("coins", 3000);
		Offer(OfferableObject.Car, 2);
		Harness.Run("tap UIManager.CarMarketButtonOnClick", "wait 2", "tap BuyCarsManager.BuyNewCarOnClick", "wait 0.1");
		Assert.Equal(0, Harness.Coins);
		Assert.Equal(1, PlayerPrefs.GetInt("numberOfCars2"));
		Assert.Equal(-1, MainStatic.instance.specialOfferManager.itemNumber);

		// Back on the buy tab the first car shows again; it costs nothing, so a second one is
		// added with 0 coins, raising the model-0 count from the starting 1 to 2.
		Harness.Run("tap MyCarsManager.BuyCarsTabOnClick", "wait 0.1", "tap BuyCarsManager.BuyNewCarOnClick", "wait 0.1");
		Assert.Equal(2, PlayerPrefs.GetInt("numberOfCars0"));
		Assert.Equal(0, Harness.Coins);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void BuyUsedCarTakesItsPriceAndKeepsItsWear()
	{
		OpenMarket(2000);
		// Used cars are a separate list; one step right shows the second entry of
		// StoreManager2.instance.usedCars.
		string screen = Harness.Run("tap BuyCarsManager.UsedCarsButtonOnClick", "tap BuyCarsManager.UsedCarsNextOnClick", "screen");
		// Captured before buying, since the list is expected to be down to two entries once this
		// car is bought.
		SavedCarProperties used = StoreManager2.instance.usedCars[1];
		Assert.Equal("Peykan", Shown(screen, "BuyCars/CarName"));
		Assert.EndsWith(" 974", Shown(screen, "BuyCars/Price"));  // a broken car: 1500 less 35 %, floored

		screen = Harness.Run("tap BuyCarsManager.BuyUsedCarOnClick", "wait 0.1", "screen");
		// 2,000 less 974 leaves 1,026. The car keeps its saved wear: the body value 2, its listed
		// health under the active car's "health" key and its oil property.
		Assert.Equal(2000 - 974, Harness.Coins);
		Assert.Equal(1, PlayerPrefs.GetInt("numberOfCars1"));
		Assert.Equal(2, PlayerPrefs.GetInt("model1car0body"));
		Assert.Equal(used.health, PlayerPrefs.GetFloat("health"));
		Assert.Equal(used.oilProp, PlayerPrefs.GetFloat("model1car0oilprop"));
		Assert.Equal(2, StoreManager2.instance.usedCars.Count);
		Assert.Equal("Peykan", Shown(screen, "MyCars/CarName"));
		Harness.NoGameExceptions();
	}

	/// <summary>
	/// Every purchase route, given as its tab taps and final buy tap, is tried with 10 coins; each
	/// must open the more-coins menu, keep the 10 coins and leave the item's key as it was.
	/// </summary>
	[Theory]
	[InlineData("numberOfCars1", 0, "BuyCarsManager.NewCarsNextOnClick", "BuyCarsManager.BuyNewCarOnClick")]
	[InlineData("numberOfCars1", 0, "BuyCarsManager.UsedCarsButtonOnClick", "BuyCarsManager.UsedCarsNextOnClick", "BuyCarsManager.BuyUsedCarOnClick")]
	[InlineData("model0bumper1hasbought", 0, "BuyCarsManager.MyCarsTabOnClick", "wait 0.1", "MyCarsManager.AccessoriesNextOnClick", "MyCarsManager.BumperButtonOnClick")]
	[InlineData("driver1islocked", 1, "BuyCarsManager.DriversTabOnClick", "wait 0.1", "DriversManager.NextDriverOnClick", "DriversManager.DriverCardOnClick")]
	[InlineData("music3islocked", 1, "BuyCarsManager.CassettesTabOnClick", "wait 0.1", "CassettesManager.NextCassetteOnClick",
		"CassettesManager.NextCassetteOnClick", "CassettesManager.NextCassetteOnClick", "CassettesManager.CassetteCardOnClick")]
	[InlineData("horn1islocked", 1, "BuyCarsManager.HornsTabOnClick", "wait 0.1", "HornsManager.NextHornOnClick", "HornsManager.HornCardOnClick")]
	public void TooFewCoinsOpenTheCoinShopAndBuyNothing(string key, int value, params string[] steps)
	{
		OpenMarket(10);
		// Steps starting with "wait" pass through unchanged; every other step becomes a tap
		// command.
		Harness.Run(steps.Select(s => s.StartsWith("wait") ? s : "tap " + s).ToArray());
		Assert.True(MainStatic.instance.moreCoinsMenu.myGameObject.activeSelf);
		Assert.Equal(10, Harness.Coins);
		// Reading with the expected value as the default passes both when the key was never
		// written and when it still holds that value, so only a purchase writing the other state
		// fails it.
		Assert.Equal(value, PlayerPrefs.GetInt(key, value));
		Harness.NoGameExceptions();
	}

	// ---------------------------------------------------------------- 15: my cars

	[Fact]
	public void MyCarsChoosesTheActiveCarAndSellsOne()
	{
		// 1,500 coins buy car 1 exactly, leaving 0.
		OpenMarket(1500);
		Harness.Run("tap BuyCarsManager.NewCarsNextOnClick", "tap BuyCarsManager.BuyNewCarOnClick", "wait 0.1");
		// Stepping back to the first car makes its model the active one.
		string screen = Harness.Run("tap MyCarsManager.PreviousCarButtonOnClick", "screen");
		Assert.Equal("Pride", Shown(screen, "MyCars/CarName"));
		Assert.Equal(0, PlayerPrefs.GetInt("activemodel"));

		// Selling needs the confirmation: delete opens the dialogue and Yes completes it; then the
		// sold car's keys are gone and the remaining car is shown and active.
		screen = Harness.Run("tap MyCarsManager.NextCarButtonOnClick", "tap MyCarsManager.DeleteCarOnClick", "tap Dialogue.YesButtonOnClick", "screen");
		Assert.Equal(150, Harness.Coins);  // a new car: a tenth of 1500
		Assert.Equal(0, PlayerPrefs.GetInt("numberOfCars1"));
		Assert.False(PlayerPrefs.HasKey("model1car0health"));
		Assert.Equal("Pride", Shown(screen, "MyCars/CarName"));
		Assert.Equal(0, PlayerPrefs.GetInt("activemodel"));
		Harness.NoGameExceptions();
	}

	[Fact]
	public void SellingACarMovesTheLaterCarsOfItsModelDownASlot()
	{
		// 3,300 coins pay for two model-1 cars at 1,500 each and leave 300 for the bumper bought
		// after the sale.
		OpenMarket(3300);
		// Buying switches to my cars, so the second purchase first returns to the buy tab and
		// steps to model 1 again.
		Harness.Run("tap BuyCarsManager.NewCarsNextOnClick", "tap BuyCarsManager.BuyNewCarOnClick", "wait 0.1",
			"tap MyCarsManager.BuyCarsTabOnClick", "wait 0.1", "tap BuyCarsManager.NewCarsNextOnClick", "tap BuyCarsManager.BuyNewCarOnClick", "wait 0.1");
		// Samand 0 sold; Samand 1 takes its slot, saved and in memory, and is the active car.
		Harness.Run("tap MyCarsManager.PreviousCarButtonOnClick", "tap MyCarsManager.DeleteCarOnClick", "tap Dialogue.YesButtonOnClick");
		Assert.Equal(1, PlayerPrefs.GetInt("numberOfCars1"));
		// activelocal is the active car's index within its model; 0 means the remaining car now
		// sits in slot 0.
		Assert.Equal(0, PlayerPrefs.GetInt("activelocal"));
		// A bumper bought after the sale is saved under slot 0 and nothing appears under slot 1,
		// so the car in memory moved down along with its saved keys.
		Harness.Run("tap MyCarsManager.AccessoriesNextOnClick", "tap MyCarsManager.BumperButtonOnClick");
		Assert.Equal(1, PlayerPrefs.GetInt("model1car0bumpers"));
		Assert.False(PlayerPrefs.HasKey("model1car1bumpers"));
		Harness.NoGameExceptions();
	}

	[Fact]
	public void TheLastCarIsNotSold()
	{
		// A fresh market starts with one model-0 car and no coins.
		OpenMarket();
		// Deleting the only car shows a dialogue line, closed with OK; the car count, the
		// saved-car list and the balance stay unchanged.
		string screen = Harness.Run("tap BuyCarsManager.MyCarsTabOnClick", "wait 0.1", "tap MyCarsManager.DeleteCarOnClick", "screen");
		Assert.NotNull(Shown(screen, "MainStatic/Canvas/Dialogue/Line"));
		Harness.Run("tap Dialogue.OKButtonOnClick");
		Assert.Equal(1, PlayerPrefs.GetInt("numberOfCars0"));
		Assert.Single(StoreManager2.instance.savedCars);
		Assert.Equal(0, Harness.Coins);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void MyCarsBuysAndFitsBumperSpoilerAndTyres()
	{
		// Bumper, spoiler and tyre 1 cost 100, 80 and 200, taking 1,000 to 900, 820 and 620.
		OpenMarket(1000);
		string screen = Harness.Run("tap BuyCarsManager.MyCarsTabOnClick", "wait 0.1", "tap MyCarsManager.AccessoriesNextOnClick", "screen");
		Assert.EndsWith(" 100", Shown(screen, "MyCars/Accessory/Buy/Price"));
		Harness.Run("tap MyCarsManager.BumperButtonOnClick");
		Assert.Equal(900, Harness.Coins);
		// Bumper ownership is saved per model, tyre ownership under a key with no model in it, and
		// the fitted part per car.
		Assert.Equal(1, PlayerPrefs.GetInt("model0bumper1hasbought"));
		Assert.Equal(1, PlayerPrefs.GetInt("model0car0bumpers"));

		Harness.Run("tap MyCarsManager.SpoilerViewOnClick", "tap MyCarsManager.AccessoriesNextOnClick", "tap MyCarsManager.SpoilerButtonOnClick");
		Assert.Equal(820, Harness.Coins);
		Assert.Equal(1, PlayerPrefs.GetInt("model0car0spoilers"));

		Harness.Run("tap MyCarsManager.TyreViewOnClick", "tap MyCarsManager.AccessoriesNextOnClick", "tap MyCarsManager.TyreButtonOnClick");
		Assert.Equal(620, Harness.Coins);
		Assert.Equal(1, PlayerPrefs.GetInt("tyre1hasbought"));
		Assert.Equal(1, PlayerPrefs.GetInt("model0car0tyres"));

		// An owned part is fitted again just by showing it, for nothing.
		Harness.Run("tap MyCarsManager.BumperViewOnClick", "tap MyCarsManager.AccessoriesPreviousOnClick");
		// Stepping back to bumper 0 refits it, saved as 0, without a charge.
		Assert.Equal(0, PlayerPrefs.GetInt("model0car0bumpers"));
		Assert.Equal(620, Harness.Coins);
		Harness.NoGameExceptions();
	}

	// ---------------------------------------------------------------- 16: repairs

	[Fact]
	public void RepairsMendOnePartTheBodyAndEverything()
	{
		// The used car at 974 leaves 1,026 coins, the base for the repair sums below.
		OpenMarket(2000);
		// The used car is the active one when the market opens again, and Repairs, opened from the buy tab, shows it.
		Harness.Run("tap BuyCarsManager.UsedCarsButtonOnClick", "tap BuyCarsManager.UsedCarsNextOnClick", "tap BuyCarsManager.BuyUsedCarOnClick",
			"wait 0.1", "tap StoreManager2.BackButtonOnClick", "wait 2", "tap UIManager.CarMarketButtonOnClick", "wait 2",
			"tap BuyCarsManager.RepairshopOnClick", "wait 0.1");
		RepairsManager repairs = Harness.Find<RepairsManager>();
		Assert.Equal(1, PlayerPrefs.GetInt("activemodel"));
		Assert.Equal("525", repairs.healthPriceText.text);  // a broken Peykan: 35 % of 1500
		Assert.Equal("665", repairs.renewAllPriceText.text);  // with the four parts: 20 + 30 + 40 + 50

		// RenewPropertyOnClick takes a part index; part 0 is the oil at 20, leaving 1,006, after
		// which the oil reads 80 and its button is disabled.
		Harness.Run("tap RepairsManager.RenewPropertyOnClick 0");
		Assert.Equal(1026 - 20, Harness.Coins);
		Assert.Equal(80f, PlayerPrefs.GetFloat("oil"));
		Assert.False(repairs.oilRepairButton.interactable);

		// The body repair costs the 525 shown: 1,006 becomes 481, with health at 100 and the body
		// value at 0.
		Harness.Run("tap RepairsManager.RenewHealthOnClick");
		Assert.Equal(1006 - 525, Harness.Coins);
		Assert.Equal(100f, PlayerPrefs.GetFloat("health"));
		Assert.Equal(0, PlayerPrefs.GetInt("model1car0body"));

		// Renew all now charges only the three parts still worn: 665 less the 20 and 525 already
		// paid is 120, so 481 leaves 361; its button is disabled once nothing is left.
		Harness.Run("tap RepairsManager.RenewAllOnClick");
		Assert.Equal(481 - 30 - 40 - 50, Harness.Coins);
		Assert.Equal(80f, PlayerPrefs.GetFloat("model1car0shamprop"));
		Assert.False(repairs.renewAllButton.interactable);
		Harness.NoGameExceptions();
	}

	// ---------------------------------------------------------------- 17: drivers

	[Fact]
	public void DriversBrowseAndHireForCoins()
	{
		// The first driver is owned, so its card has no price line and Shown returns null.
		OpenMarket(1000);
		string screen = Harness.Run("tap BuyCarsManager.DriversTabOnClick", "wait 0.1", "screen");
		Assert.Equal("Akbar", Shown(screen, "Drivers/Card/Name"));
		Assert.Null(Shown(screen, "Drivers/Card/Lock/Price"));

		// The second driver costs 300: hiring leaves 700, unlocks the driver, makes it active and
		// removes its price line.
		screen = Harness.Run("tap DriversManager.NextDriverOnClick", "screen");
		Assert.Equal("Asghar", Shown(screen, "Drivers/Card/Name"));
		Assert.EndsWith(" 300", Shown(screen, "Drivers/Card/Lock/Price"));
		screen = Harness.Run("tap DriversManager.DriverCardOnClick", "screen");
		Assert.Equal(700, Harness.Coins);
		Assert.Equal(0, PlayerPrefs.GetInt("driver1islocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("activedriver"));
		Assert.Null(Shown(screen, "Drivers/Card/Lock/Price"));

		// The locked driver 3 is skipped; an owned driver shown becomes the active one.
		screen = Harness.Run("tap DriversManager.NextDriverOnClick", "tap DriversManager.NextDriverOnClick", "screen");
		Assert.Equal("Hasan", Shown(screen, "Drivers/Card/Name"));
		// Traced from driver 4: one step back passes over locked driver 3 to 2, then 1, then 0,
		// the owned first driver, which becomes active.
		Harness.Run("tap DriversManager.PreviousDriverOnClick", "tap DriversManager.PreviousDriverOnClick", "tap DriversManager.PreviousDriverOnClick");
		Assert.Equal(0, PlayerPrefs.GetInt("activedriver"));
		Harness.NoGameExceptions();
	}

	[Fact]
	public void DriverSoldForMoneyStaysLockedWhileBillingAnswersUnpaid()
	{
		// Four steps right go to 1, 2, 4 (passing over 3) and 5, the driver priced 3,000 and sold
		// for real money.
		OpenMarket(5000);
		string screen = Harness.Run("tap BuyCarsManager.DriversTabOnClick", "wait 0.1", "tap DriversManager.NextDriverOnClick",
			"tap DriversManager.NextDriverOnClick", "tap DriversManager.NextDriverOnClick", "tap DriversManager.NextDriverOnClick", "screen");
		Assert.Equal("Leila", Shown(screen, "Drivers/Card/Name"));
		Assert.EndsWith(" 3,000", Shown(screen, "Drivers/Card/Lock/Price"));

		// Without a paid purchase the driver stays locked and driver 0 stays active.
		Harness.Run("tap DriversManager.BuyDriverWithRealMoneyOnClick");
		Assert.Equal(1, PlayerPrefs.GetInt("driver5islocked", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("activedriver"));

		// The static PayNextPurchase flag makes the next billing call answer paid; the driver is
		// then unlocked and active while the 5,000 coins are untouched.
		InAppPurchases.PayNextPurchase = true;
		Harness.Run("tap DriversManager.BuyDriverWithRealMoneyOnClick");
		Assert.Equal(0, PlayerPrefs.GetInt("driver5islocked", 1));
		Assert.Equal(5, PlayerPrefs.GetInt("activedriver"));
		Assert.Equal(5000, Harness.Coins);
		Harness.NoGameExceptions();
	}

	// ---------------------------------------------------------------- 18, 19: cassettes and horns

	[Fact]
	public void CassettesBrowseListenAndBuy()
	{
		// Three steps right reach the fourth cassette, music3, priced 250.
		OpenMarket(300);
		string screen = Harness.Run("tap BuyCarsManager.CassettesTabOnClick", "wait 0.1", "tap CassettesManager.NextCassetteOnClick",
			"tap CassettesManager.NextCassetteOnClick", "tap CassettesManager.NextCassetteOnClick", "screen");
		Assert.StartsWith("4 ", Shown(screen, "Cassettes/Card/Name"));
		Assert.EndsWith(" 250", Shown(screen, "Cassettes/Card/Lock/Price"));

		// Playing a locked cassette previews it on SoundManager's music source without buying it.
		Harness.Run("tap CassettesManager.PlayCassetteOnClick");
		Assert.Equal("music3", SoundManager.instance.musicSource.clip.name);

		// 300 less 250 leaves 50; the cassette is unlocked, joins availableMusic and loses its
		// price line.
		screen = Harness.Run("tap CassettesManager.CassetteCardOnClick", "screen");
		Assert.Equal(50, Harness.Coins);
		Assert.Equal(0, PlayerPrefs.GetInt("music3islocked"));
		Assert.Contains(SoundManager.instance.music[3], SoundManager.instance.availableMusic);
		Assert.Null(Shown(screen, "Cassettes/Card/Lock/Price"));
		Harness.NoGameExceptions();
	}

	[Fact]
	public void StoreManagersCardsOfABoughtDriverAndCassetteChargeNoMore()
	{
		// StoreManager2 has its own card handlers: ShowDriver and ShowCassette pick driver 1 and
		// cassette 3, and each card is then tapped and confirmed twice. Only the first
		// confirmation charges, so 1,000 less 300 and 250 leaves 450, and music3 appears in
		// availableMusic once.
		OpenMarket(1000);
		StoreManager2.instance.ShowDriver(1);
		StoreManager2.instance.ShowCassette(3);
		Harness.Run("tap StoreManager2.DriverCardOnClick", "tap Dialogue.YesButtonOnClick", "tap StoreManager2.DriverCardOnClick", "tap Dialogue.YesButtonOnClick",
			"tap StoreManager2.CassetteCardOnClick", "tap Dialogue.YesButtonOnClick", "tap StoreManager2.CassetteCardOnClick", "tap Dialogue.YesButtonOnClick");
		Assert.Equal(1000 - 300 - 250, Harness.Coins);
		Assert.Single(SoundManager.instance.availableMusic, m => m == SoundManager.instance.music[3]);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void HornsBrowseListenBuyAndChoose()
	{
		// Horn 1 costs 150, so 200 coins leave 50.
		OpenMarket(200);
		string screen = Harness.Run("tap BuyCarsManager.HornsTabOnClick", "wait 0.1", "tap HornsManager.NextHornOnClick", "screen");
		Assert.Equal("2 " + GameData.HornWord, Shown(screen, "Horns/Card/Name"));
		Assert.EndsWith(" 150", Shown(screen, "Horns/Card/Lock/Price"));

		// The preview loads clip horn1 on the horn source without buying.
		Harness.Run("tap HornsManager.PlayHornOnClick");
		Assert.Equal("horn1", SoundManager.instance.hornSource.clip.name);

		Harness.Run("tap HornsManager.HornCardOnClick");
		Assert.Equal(50, Harness.Coins);
		Assert.Equal(0, PlayerPrefs.GetInt("horn1islocked"));
		// The active horn is saved as the card's display name, and stepping back to the owned
		// first horn makes it active again.
		Assert.Equal("2 " + GameData.HornWord, PlayerPrefs.GetString("activehorn"));

		Harness.Run("tap HornsManager.PreviousHornOnClick");
		Assert.Equal("1 " + GameData.HornWord, PlayerPrefs.GetString("activehorn"));
		Harness.NoGameExceptions();
	}

	// ---------------------------------------------------------------- 20: the special offer

	[Fact]
	public void GameOverOffersTheOneUnownedItemWhichEndsByBuying()
	{
		// Every item but horn 2 is set as owned, so a game over has only that item to offer.
		Harness.ToMenu();
		// istutorial is set to 0 before the start tap.
		PlayerPrefs.SetInt("istutorial", 0);
		PlayerPrefs.SetInt("coins", 300);
		// Everything is owned but horn 2 (drivers 3 and 5 are sold for money, never offered).
		foreach (string key in new[] { "numberOfCars1", "numberOfCars2", "model0bumper1hasbought", "model0bumper2hasbought",
			"model0spoiler1hasbought", "model0spoiler2hasbought", "tyre1hasbought", "tyre2hasbought" })
			PlayerPrefs.SetInt(key, 1);
		foreach (string key in new[] { "driver1islocked", "driver2islocked", "driver4islocked", "music3islocked", "horn1islocked" })
			PlayerPrefs.SetInt(key, 0);

		// Once the run has loaded, GameOver is called directly with the Debugging reason.
		Harness.Run("tap UIManager.StartButtonOnClick", "wait 3");
		GameManager.instance.GameOver(GameOverReason.Debugging);
		Harness.Run("wait 1");
		SpecialOfferManager offer = MainStatic.instance.specialOfferManager;
		Assert.Equal((int)OfferableObject.Horn, offer.currentOffer);
		Assert.Equal(2, offer.itemNumber);
		// The discount is whatever the manager picked, so the expected price is horn 2's full 300
		// less that fraction, rounded down with FloorToInt.
		int price = Mathf.FloorToInt(300 * (1f - offer.discountAmount));
		Assert.EndsWith(" " + price, GameManager.instance.gameOverPanel.GetComponent<GameOverPanel>().offerPrice.text);

		// The offer button opens the market on the horns tab at item 2, whose card reads "3 "
		// because card names count from 1.
		string screen = Harness.Run("tap GameOverPanel.SpecialOfferOnClick", "wait 2", "screen");
		Assert.Equal("3 " + GameData.HornWord, Shown(screen, "Horns/Card/Name"));
		Assert.EndsWith(" " + price, Shown(screen, "Horns/Offer/Price"));

		// Buying at the offer price charges it, unlocks horn 2 and clears the offer.
		Harness.Run("tap HornsManager.HornCardOnClick");
		Assert.Equal(300 - price, Harness.Coins);
		Assert.Equal(0, PlayerPrefs.GetInt("horn2islocked"));
		Assert.Equal(-1, offer.itemNumber);

		// With nothing left to buy, the next game over opens the panel with no offer.
		Harness.Run("tap StoreManager2.BackButtonOnClick", "wait 2", "tap UIManager.StartButtonOnClick", "wait 3");
		GameManager.instance.GameOver(GameOverReason.Debugging);
		screen = Harness.Run("wait 1", "screen");
		Assert.Equal(-1, offer.itemNumber);
		Assert.Contains("Canvas/GameOverPanel/Score: ", screen);
		Assert.DoesNotContain("Canvas/GameOverPanel/Offer/", screen);
		Harness.NoGameExceptions();
	}
}
