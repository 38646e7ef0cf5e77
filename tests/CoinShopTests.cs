// Jobs 8 and 9: the coin shop (prices file, billing) and the free coins.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a new launch through Harness, whose saved game is a fresh temp file, so
/// Harness.Coins begins at zero in every test.
/// </summary>
public class CoinShopTests
{
	[Fact]
	public void ShopShowsThePricesFilesOfferAndAnUnpaidPurchaseGivesNoCoins()
	{
		Harness.ToMenu();
		// priceK is the factor from the prices file: slot 0's 2,000 Toman times 0.8 gives the
		// 1,600 shown as NewPrice, and 1 - 0.8 is the 20% in the offer text.
		Assert.Equal(0.8f, BuyCoinMenu.priceK);
		string screen = Harness.Run("tap UIManager.StoreButtonOnClick", "screen");
		Assert.Contains("BuyCoins/CoinSlot0/Price: 2,000 Toman", screen);
		Assert.Contains("BuyCoins/CoinSlot0/NewPrice/Text: 1,600 Toman", screen);
		Assert.Contains("BuyCoins/CoinSlot0/NewCoins/Text: +500", screen);
		Assert.Contains("CoinLabel/Offer/OfferText: 20% off coins", screen);
		// Opening the shop stops game time; closing it must set timeScale back to 1.
		Assert.Equal(0f, Time.timeScale);

		// Without PayNextPurchase the purchase is left unpaid, so tapping slot 1 must add no
		// coins.
		Harness.Run("tap CoinSlot.Clicked 1");
		Assert.Equal(0, Harness.Coins);
		InAppPurchases.PayNextPurchase = true;
		screen = Harness.Run("tap CoinSlot.Clicked 0", "screen");
		// A paid tap on slot 0 credits 1,500 coins, shown both as the label's total and as the
		// amount being added.
		Assert.Equal(1500, Harness.Coins);
		Assert.Contains("CoinLabel/Coins: 1,500", screen);
		Assert.Contains("CoinLabel/AddingCoins: +1,500", screen);

		Harness.Run("tap MoreCoinsMenu.CloseButton_Click");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(MainStatic.instance.moreCoinsMenu.myGameObject.activeSelf);
		Harness.Run("tap CanvasStatic.OpenStorePanel");
		Assert.True(MainStatic.instance.moreCoinsMenu.myGameObject.activeSelf);
		// Checks that no exception was recorded by EngineHost during the whole flow, not just the
		// last command.
		Harness.NoGameExceptions();
	}

	[Fact]
	public void WithoutThePricesFileTheShopHasNoOffer()
	{
		Harness.Launch();
		Harness.Run("wait 1.5");
		// The address is replaced after 1.5 s of game time, so the fetch in the next second fails
		// and must print its error.
		GeneralSettings.Instance.PricesFileUrl = "file:///no/such/prices.txt";
		Assert.Contains("error fetching prices file", Harness.Run("wait 1"));
		// With no prices file the factor stays 1, so slot 0 shows only its plain 2,000 Toman and
		// no NewPrice element.
		Assert.Equal(1f, BuyCoinMenu.priceK);
		string screen = Harness.Run("tap CanvasStatic.OpenStorePanel", "screen");
		Assert.Contains("CoinSlot0/Price: 2,000 Toman", screen);
		Assert.DoesNotContain("NewPrice", screen);
	}

	/// <summary>
	/// Returns the screen dump taken after the store and then its free-coins panel have been
	/// opened.
	/// </summary>
	static string OpenFreeCoins()
	{
		Harness.ToMenu();
		return Harness.Run("tap UIManager.StoreButtonOnClick", "tap MoreCoinsMenu.FreeCoinsButtonOnClick", "screen");
	}

	[Fact]
	public void ALinkPaysOnceWhenThePlayerComesBack()
	{
		string screen = OpenFreeCoins();
		Assert.Contains("Free Coin Slot 0/Line1: Follow us on Instagram", screen);
		Assert.Contains("Free Coin Slot 0/Line2: +100 coins", screen);
		string log = Harness.Run("tap FreeCoinSlot.Click 0");
		Assert.Contains("Application.OpenURL: http://127.0.0.1/instagram", log);
		// Payment for a link comes on the return to the game, so the pause and resume stand in for
		// the player leaving for the link and coming back.
		screen = Harness.Run("app pause", "app resume", "screen", "tap Dialogue.OKButtonOnClick");
		Assert.Contains("Dialogue/Line: Thanks! 100 coins", screen);
		Assert.Equal(100, Harness.Coins);
		// The tick on the slot marks the link as already paid.
		Assert.True(MainStatic.instance.moreCoinsMenu.freeCoinsMenu.sample.tikSprite.enabled);

		// A second tap and return must only show the refusal, leaving the total at 100.
		screen = Harness.Run("tap FreeCoinSlot.Click 0", "app resume", "screen", "tap Dialogue.OKButtonOnClick");
		Assert.Contains("Dialogue/Line: You already got these coins", screen);
		Assert.Equal(100, Harness.Coins);
	}

	[Fact]
	public void AVideoAdPaysEachTime()
	{
		OpenFreeCoins();
		// Two views, each confirmed with OK, must add up to 100 coins, and the later resume must
		// add nothing.
		Harness.Run("tap FreeCoinSlot.Click 2", "tap Dialogue.OKButtonOnClick", "tap FreeCoinSlot.Click 2", "tap Dialogue.OKButtonOnClick");
		EngineHost.ApplicationPause(false);
		Assert.Equal(100, Harness.Coins);
		Assert.False(MainStatic.instance.dialogue.gameObject.activeSelf);
	}

	[Fact]
	public void Motori2PaysOnlyWhenInstalledAndTheUpdateNever()
	{
		OpenFreeCoins();
		// Slot 4 first asks, and Yes opens the Motori 2 address; slot 5 only opens the store
		// address.
		string log = Harness.Run("tap FreeCoinSlot.Click 4", "screen", "tap Dialogue.YesButtonOnClick");
		Assert.Contains("Dialogue/Line: Install Motori 2 and get coins?", log);
		Assert.Contains("Application.OpenURL: http://127.0.0.1/motori2", log);
		log = Harness.Run("tap FreeCoinSlot.Click 5");
		Assert.Contains("Application.OpenURL: http://127.0.0.1/store", log);
		EngineHost.ApplicationPause(false);
		// The package is not installed yet, so neither tap nor the resume pays.
		Assert.Equal(0, Harness.Coins);

		// Once the package is listed as installed, the same tap pays 300 at once, without a
		// resume, closes the coins menu and thanks the player.
		FindGameInstalled.InstalledPackages.Add("com.sytavel.motori2");
		Harness.Run("tap FreeCoinSlot.Click 4");
		Assert.Equal(300, Harness.Coins);
		Assert.False(MainStatic.instance.moreCoinsMenu.myGameObject.activeSelf);
		Assert.Equal("Thanks! 300 coins", MainStatic.instance.dialogue.lineText.text);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void TheGameOverVideoAdAsksThenPays()
	{
		Harness.ToMenu();
		// Clears the tutorial flag before the run starts.
		PlayerPrefs.SetInt("istutorial", 0);
		Harness.Run("tap UIManager.StartButtonOnClick", "wait 3");
		// Ends the run directly; the wait then lets the game-over panel and its video-ad button
		// come up.
		GameManager.instance.GameOver(GameOverReason.Debugging);
		string screen = Harness.Run("wait 1", "tap VideoAdNotifier.Button_Click", "screen", "tap Dialogue.YesButtonOnClick");
		Assert.Contains("Dialogue/Line: 50", screen);
		Assert.Equal(50, Harness.Coins);
		// The notifier must still be shown after the payment.
		Assert.True(GameManager.instance.gameOverPanel.GetComponent<GameOverPanel>().videoAdNotifer.gameObject.activeSelf);
	}
}
