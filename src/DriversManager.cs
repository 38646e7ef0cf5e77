/*
 * Runs the drivers store tab, which shows one entry of storeDB.drivers with its picture, name and
 * description and a random store dialogue. Lock state is kept in PlayerPrefs under
 * "driver{n}islocked", and the unlocked driver on screen is saved as "activedriver". Start opens
 * on the offered driver when a driver offer is active, otherwise on the saved active driver. A
 * price of zero or more is in coins. A negative price marks a driver sold by in-app purchase: its
 * absolute value is shown with a different label, and its card goes to
 * BuyDriverWithRealMoneyOnClick. A successful purchase callback then goes through BuyDriver.
 * Navigation skips index 3 while it is locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class DriversManager : MonoBehaviour {

	public GameObject myObject;
	public Image driverPicture;
	public Text driverPriceText;
	public GameObject driverLock;
	public Button driverButton;
	public GameObject nextDriverButton;
	public GameObject previousDriverButton;
	public Text driverNameText;
	public Text driverDescriptionText;

	private int currentDriver;
	/// <summary>
	/// Holds the index across the asynchronous purchase request, because BoughtDriver reads this
	/// field and ignores its own index argument.
	/// </summary>
	private int driverBeingBought;

	[Header("Special Offer")]
	public GameObject offerLabel;
	public Text offerText;
	private bool isInOffer;
	private int offerItem;
	private int offerPrice;

	[Multiline]
	public string girlMoharramMessage;

	void Awake(){
		if(!MainStatic.instance){
			SceneManager.LoadGame("CarMarketScene");
			enabled = false; // so Start does not run before the load
		}
	}
	void Start () {
		StoreManager2.instance.SetCurrentTab(myObject);
		StoreManager2.instance.SetupNormalBackground();

		// GetInt defaults to 0, so with no saved value the tab opens on driver 0.
		int activeDriver = PlayerPrefs.GetInt("activedriver");

		if(MainStatic.instance.specialOfferManager.currentOffer == (int)OfferableObject.Driver &&
			MainStatic.instance.specialOfferManager.itemNumber != -1){
			isInOffer = true;
			offerItem = MainStatic.instance.specialOfferManager.itemNumber;
			// Floored discount, for example FloorToInt(2000 * 0.9f) = 1800.
			offerPrice = Mathf.FloorToInt(MainStatic.instance.storeDB.drivers[offerItem].price * (1f - MainStatic.instance.specialOfferManager.discountAmount));
			offerText.text = "ﻪﻜﺳ " + string.Format("{0:#,###0}", offerPrice);
			currentDriver = offerItem;
		}
		else{
			isInOffer = false;
			currentDriver = activeDriver;
		}
		ShowDriver(currentDriver);
	}

	public void MyCarsTabOnClick(){
		SceneManager.LoadMarketScene(SceneManager.myCarsSceneNumber);
	}
	public void RepairshopOnClick(){
		SceneManager.LoadMarketScene(SceneManager.repairsSceneNumber);
	}
	public void BuyCarsTabOnClick(){
		SceneManager.LoadMarketScene(SceneManager.buyCarsSceneNumber);
	}
	public void CassettesTabOnClick(){
		SceneManager.LoadMarketScene(SceneManager.cassettesSceneNumber);
	}
	public void HornsTabOnClick(){
		SceneManager.LoadMarketScene(SceneManager.hornsSceneNumber);
	}

	public void ShowDriver(int num){
		driverPicture.sprite = MainStatic.instance.storeDB.drivers[num].picture;
		driverNameText.text = MainStatic.instance.storeDB.drivers[num].name;
		driverDescriptionText.text = MainStatic.instance.storeDB.drivers[num].description;

		// In the IsMoharramVersion build, driver 3 plays no dialogue and any playing store sound
		// is stopped; every other case plays a random dialogue.
		if(!MainStatic.instance.IsMoharramVersion || num != 3){
			PlayDriverDialogue(num);
		}
		else{
			SoundManager.instance.StopStoreDriverSound();
		}

		bool isLocked = true;
		// A missing key defaults to 1, so drivers start locked.
		switch(PlayerPrefs.GetInt("driver"+num+"islocked", 1)){
		case 1:
			isLocked = true;
			break;
		case 0:
			isLocked = false;
			break;
		}
		if(isLocked){
			driverLock.SetActive(true);
			// A negative price is shown as its absolute value, for example -3 shows as 3.
			if(MainStatic.instance.storeDB.drivers[num].price >= 0){
				driverPriceText.text = "ﻪﻜﺳ " + string.Format ("{0:#,###0}", MainStatic.instance.storeDB.drivers[num].price);
			}
			else{
				driverPriceText.text = "ﻦﻣﻮﺗ " + string.Format ("{0:#,###0}", Mathf.Abs(MainStatic.instance.storeDB.drivers[num].price));
			}
		}
		else{
			driverLock.SetActive(false);
			// Just viewing an unlocked driver makes it active, so the last unlocked driver browsed
			// stays selected after the tab is left.
			PlayerPrefs.SetInt("activedriver", num);
		}

		if(currentDriver == MainStatic.instance.storeDB.drivers.Length - 1){
			nextDriverButton.SetActive(false);
		}
		else{
			nextDriverButton.SetActive(true);
		}
		if(currentDriver == 0){
			previousDriverButton.SetActive(false);
		}
		else{
			previousDriverButton.SetActive(true);
		}

		driverButton.onClick.RemoveAllListeners();
		// A locked driver with a negative price is sent to the in-app route. All other drivers use
		// the coin route, which ignores clicks on unlocked cards.
		if(MainStatic.instance.storeDB.drivers[num].price >= 0 || !isLocked){
			driverButton.onClick.AddListener(delegate { DriverCardOnClick(num, isLocked);});
		}
		else{
			driverButton.onClick.AddListener(delegate { BuyDriverWithRealMoneyOnClick(num);});
		}
		if(isInOffer && num == offerItem){
			offerLabel.SetActive(true);
		}
		else if(offerLabel.activeSelf){
			offerLabel.SetActive(false);
		}
	}
	/// <summary>
	/// While driver 3 is locked it is skipped. From 2, the index becomes 3, is found locked and
	/// moves on to 4. There is no end check; this relies on the hidden arrows.
	/// </summary>
	public void NextDriverOnClick(){
		currentDriver ++;
		if(currentDriver == 3){
			bool isLocked = PlayerPrefs.GetInt("driver"+currentDriver+"islocked", 1) == 1;
			if(isLocked){
				currentDriver ++;
			}
		}
		ShowDriver(currentDriver);
	}
	public void PreviousDriverOnClick(){
		currentDriver --;
		if(currentDriver == 3){
			bool isLocked = PlayerPrefs.GetInt("driver"+currentDriver+"islocked", 1) == 1;
			if(isLocked){
				currentDriver --;
			}
		}
		ShowDriver(currentDriver);
	}
	public void DriverCardOnClick(int num, bool isLocked){
		if(isLocked){
			int price = MainStatic.instance.storeDB.drivers[num].price;
			if(isInOffer && num == offerItem){
				price = offerPrice;
			}
			if(MainStatic.instance.moneySystem.CurrentCoins >= price){
				BuyDriver(num);
			}
			else{
				CanvasStatic.instance.OpenStorePanel();
			}
		}
	}
	private void BuyDriver(int num){
		int priceOfBuyingDriver = MainStatic.instance.storeDB.drivers[num].price;
		if(isInOffer && num == offerItem){
			priceOfBuyingDriver = offerPrice;
			MainStatic.instance.specialOfferManager.EndOffer();
			isInOffer = false;
		}
		// Negative prices belong to drivers paid outside coins, so coins are deducted only for
		// prices of zero or more.
		if(priceOfBuyingDriver >= 0){
			MainStatic.instance.moneySystem.DecreaseCoins(priceOfBuyingDriver);
		}

		QuestManager.Instance.BuySomethingFromStore();
		MainStatic.instance.statsManager.AddItemsBought(1);
		driverLock.SetActive(false);
		PlayerPrefs.SetInt("driver"+num+"islocked", 0);
		// A bought driver becomes the active one straight away.
		PlayerPrefs.SetInt("activedriver", num);
		driverButton.onClick.RemoveAllListeners();
		driverButton.onClick.AddListener(delegate { DriverCardOnClick(num, false);});
	}
	private void BuyDriverWithRealMoneyOnClick(int num){
		// Only indices 3 and 5 have purchase requests, with products 5 and 7. Any other
		// negative-price index does nothing here.
		if(MainStatic.instance.IsMoharramVersion){
			MainStatic.instance.dialogue.OpenDialogueOK(girlMoharramMessage);
		}
		else{
			driverBeingBought = num;
			if(driverBeingBought == 3){
				InAppPurchases.Instance.RequestInAppPurchase(5, BoughtDriver);
			}
			else if(driverBeingBought == 5){
				InAppPurchases.Instance.RequestInAppPurchase(7, BoughtDriver);
			}
		}
	}
	private void BoughtDriver(int index, bool successful){
		// A failed purchase changes nothing. A success unlocks the driver stored in
		// driverBeingBought.
		if(successful){
			BuyDriver(driverBeingBought);
		}
	}
	private void PlayDriverDialogue(int num){
		// Random.Range with int bounds excludes the maximum, so rand lies in 0..Length-1. A driver
		// with no dialogues stays silent.
		if(MainStatic.instance.storeDB.drivers[num].storeDialogues.Length > 0){
			int rand = Random.Range(0, MainStatic.instance.storeDB.drivers[num].storeDialogues.Length);
			SoundManager.instance.PlayStoreDriverSound(MainStatic.instance.storeDB.drivers[num].storeDialogues[rand]);
		}
	}
}
