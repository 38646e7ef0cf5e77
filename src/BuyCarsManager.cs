using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Dealer screen with two lists sharing one preview panel: new cars come from the store database
/// and used cars from the store manager's list. The current index of each list is kept apart, so
/// switching tabs returns to the car last viewed there.
/// </summary>
public class BuyCarsManager : MonoBehaviour 
{
	public GameObject myObject;

	//MY CARS//

	public GameObject newCarsTab; //Tab for buying new Cars
	public GameObject usedCarsTab;  //Tab for buying used Cars

	//BUY UI COMMON COMPONENTS//

	public Text buyCarNameText; //The name of the Car which is now being displayed
	public Text buyCarPriceText; //The price of the Car which is being displayed
	public Button newCarsButton; //Button to display New Cars
	public Button usedCarsButton; //Button to display Used Cars

	//STATS//

	public Image buyCarsOilBar;
	public Image buyCarsLentBar;
	public Image buyCarsTyreBar;
	public Image buyCarsShamBar;
	public Image buyCarsOilLimitBar;
	public Image buyCarsLentLimitBar;
	public Image buyCarsTyreLimitBar;
	public Image buyCarsShamLimitBar;
	public Image buyCarsOilBack;
	public Image buyCarsLentBack;
	public Image buyCarsTyreBack;
	public Image buyCarsShamBack;

	//STATS//

	public Image buyCarsBody;
	public Image buyCarsBumper;

	public RectTransform buyCarsBodyTransform;
	public RectTransform buyCarsBumperTransform;

	public Image buyCarsTyreR;
	public Image buyCarsTyreL;

	//BUY NEW CAR UI COMPONENTS//

	public Button buyCarsBuyButton; //Button which purchases a new Car clicked

	//NAVIGATION CONTROLS//

	public GameObject nextNewCarsButton; //Button to navigate to the next New Car to purchase
	public GameObject previousNewCarsButton; //Button to navigate to the previous New Car to purchase

	public GameObject nextUsedCarsButton; //Button to navigate to the next Used Car to purchase
	public GameObject previousUsedCarsButton; //Button to navigate to the previous Used Car to purchase

	//MISC VARIABLES//
	private int currentNewCar = 0; //Holds the value of a New Car to purchase
	private int currentUsedCar = 0; //Holds the index of a Used Car to purchase

	//SPECIAL OFFER//
	[Header("Special Offer")]

	public GameObject offerLabel;
	public Text offerText;

	private bool isInOffer = false;
	private int offerItem;
	private int offerPrice;


	//Awake

	void Awake()
	{
		if (!MainStatic.instance)
		{
			// Without the persistent MainStatic the screen cannot read its data, so the game is
			// loaded through the scene manager instead.
			SceneManager.LoadGame("CarMarketScene"); //Loads the CarMarketScene if the player does not have the static MainStatic in the scene //
			enabled = false; //So Start does not run before the load
		}
	}


	// Use this for initialization
	void Start () 
	{
		StoreManager2.instance.SetCurrentTab (myObject); //Switches to the MyCars Tab GameObject
		StoreManager2.instance.SetupNormalBackground (); //Sets up the normal Marketplace background

		//SPECIAL OFFER//

		if (MainStatic.instance.specialOfferManager.currentOffer == (int)OfferableObject.Car && MainStatic.instance.specialOfferManager.itemNumber != -1) //If the player has an offer for the buy cars menu and also is not freshly loaded
		{
			isInOffer = true;

			offerItem = MainStatic.instance.specialOfferManager.itemNumber; //Converts the global offer item to this script's individual offer item

			// The offer price is rounded down, so a discount never costs more than the fraction
			// implies. Example: price 10000 with discountAmount 0.25 gives 7500, and 999 with 0.1
			// gives 899.1, which becomes 899.
			offerPrice = Mathf.FloorToInt (MainStatic.instance.storeDB.cars[offerItem].carPrice * (1f - MainStatic.instance.specialOfferManager.discountAmount)); //Calculates the offer's price
			offerText.text = "ﻪﻜﺳ " + string.Format("{0:#,###0}", offerPrice); //Displays the offer text

			// Opens the list on the offered car, so its label shows at once.
			currentNewCar = offerItem; //Displays the offer item
		}
		else
		{
			isInOffer = false; //If the player is either in an offer or not in a fresh load

			currentNewCar = 0; //Displays the 0th New Car
		}

		currentUsedCar = 0; //Displays the 0th Used Car

		// The screen opens on the New Cars tab, so its button is disabled as the current tab.
		newCarsButton.interactable = false; //Makes the Store start off with buying New Cars
		usedCarsButton.interactable = true; 

		ShowBuyCarUI (); //Displays the Buy Car UI
		ShowNewCar (currentNewCar); //Displays the current (or offered) New Car
	}

	//
	//Changing between tabs
	//

	public void MyCarsTabOnClick() //Used to change the UI to MyCars Tab
	{
		SceneManager.LoadMarketScene (SceneManager.myCarsSceneNumber); //Loads the MyCars Scene
	}

	public void RepairshopOnClick() //Used to switch to the Repairshop Scene
	{
		SceneManager.LoadMarketScene(SceneManager.repairsSceneNumber); //Loads the Repairshop Scene
	}

	public void DriversTabOnClick() //Used to switch to the Drivers Tab
	{
		SceneManager.LoadMarketScene(SceneManager.driversSceneNumber); //Loads the Drivers Tab
	}

	public void CassettesTabOnClick() //Used to switch to the Cassettes Tab
	{
		SceneManager.LoadMarketScene(SceneManager.cassettesSceneNumber); //Loads the Cassettes Tab
	}

	public void HornsTabOnClick() //Used to switch to the Horns Tab
	{
		SceneManager.LoadMarketScene(SceneManager.hornsSceneNumber); //Loads the Horns Tab
	}

	//
	//Change between New Car and Used Car purchases tab
	//

	public void NewCarsButtonOnClick() //Used to switch between the Buy Tabs
	{
		newCarsTab.SetActive (true); //Activates the New Car Tab
		usedCarsTab.SetActive (false); //Deactivates the Used Car Tab

		newCarsButton.interactable = false; //Deactivates the new cars button
		usedCarsButton.interactable = true; //Activates the used cars button

		ShowBuyCarUI ();
		ShowNewCar (currentNewCar); //Displays the current (or offered) New Car
	}

	public void UsedCarsButtonOnClick()
	{
		newCarsTab.SetActive (false); //Deactivates the New Car Tab
		usedCarsTab.SetActive (true); //Activates the Used Car Tab

		newCarsButton.interactable = true; //Activates the new cars button
		usedCarsButton.interactable = false; //Deactivates the used cars button

		// With an empty used list there is no index 0 to show, so the panel is hidden instead.
		if (StoreManager2.instance.usedCars.Count > 0) //If the number of used Cars is greater than 0
		{
			ShowBuyCarUI ();
			ShowUsedCar (currentUsedCar); //Displays the current Used Car
		}
		else //Otherwise
		{
			HideBuyCarUI (); //Hides the Buy UI
		}
	}

	//
	//Display the UI
	//

	void ShowBuyCarUI() //Shows the Buy Car UI in an active status
	{
		buyCarNameText.enabled = true;
		buyCarPriceText.enabled = true;

		buyCarsBody.enabled = true;
		buyCarsBumper.enabled = true;

		buyCarsTyreR.enabled = true;
		buyCarsTyreL.enabled = true;

		buyCarsOilBar.enabled = true;
		buyCarsLentBar.enabled = true;
		buyCarsTyreBar.enabled = true;
		buyCarsShamBar.enabled = true;
	}

	/// <summary>
	/// Besides hiding the panel, this also hides the used-car arrows and resets the bar scales to
	/// 1, so no scale from the last car carries over.
	/// </summary>
	void HideBuyCarUI() //Shows the Buy Car UI in an inactive status
	{
		buyCarNameText.enabled = false;
		buyCarPriceText.enabled = false;

		buyCarsBody.enabled = false;
		buyCarsBumper.enabled = false;

		buyCarsTyreR.enabled = false;
		buyCarsTyreL.enabled = false;

		nextUsedCarsButton.SetActive (false);
		previousUsedCarsButton.SetActive (false);

		buyCarsOilBar.enabled = false;
		buyCarsLentBar.enabled = false;
		buyCarsTyreBar.enabled = false;
		buyCarsShamBar.enabled = false;

		//Then, resets the stats bars to their original scale//

		Vector3 orig = new Vector3 (1f, 1f, 1f); //Used to set the scale back to 1

		buyCarsOilBack.transform.localScale = new Vector3 (1f, 1f, 1f); //Sets the transform scale back to the original

		buyCarsOilBack.transform.localScale = orig;
		buyCarsTyreBack.transform.localScale = orig;
		buyCarsLentBack.transform.localScale = orig;
		buyCarsShamBack.transform.localScale = orig;

		buyCarsOilLimitBar.transform.localScale = orig;
		buyCarsTyreLimitBar.transform.localScale = orig;
		buyCarsLentLimitBar.transform.localScale = orig;
		buyCarsShamLimitBar.transform.localScale = orig;
	}

	//
	//Create New Car UI
	//

	void SetBuyNewCarsMot (int num) //Displays the new Mot of the Car
	{
		// Each bar shows this car's limit as a fraction of the store-wide limit. Example: limit 60
		// of 100 fills 0.6.
		buyCarsOilBar.fillAmount = MainStatic.instance.storeDB.cars [num].oilLimit / MainStatic.instance.storeDB.oilLimit; //Sets the size of the Oil/Motor Bar
		buyCarsTyreBar.fillAmount = MainStatic.instance.storeDB.cars [num].tyreLimit / MainStatic.instance.storeDB.tyreLimit; //Sets the shape of the Tyre Bar
		buyCarsLentBar.fillAmount = MainStatic.instance.storeDB.cars [num].lentLimit / MainStatic.instance.storeDB.lentLimit; //Sets the shape of the Lent Bar
		buyCarsShamBar.fillAmount = MainStatic.instance.storeDB.cars [num].shamLimit / MainStatic.instance.storeDB.shamLimit; //Sets the shape of the Sham Bar

		//Sets the limit bars//

		buyCarsOilLimitBar.transform.localScale = new Vector3 (MainStatic.instance.storeDB.cars [num].oilLimit / MainStatic.instance.storeDB.oilLimit, 1f, 1f); //Sets the scale of the back oil bar
		buyCarsTyreLimitBar.transform.localScale = new Vector3 (MainStatic.instance.storeDB.cars [num].tyreLimit / MainStatic.instance.storeDB.tyreLimit, 1f, 1f); //Sets the scale of the back tyre bar
		buyCarsLentLimitBar.transform.localScale = new Vector3 (MainStatic.instance.storeDB.cars [num].lentLimit / MainStatic.instance.storeDB.lentLimit, 1f, 1f); //Sets the scale of the back lent bar
		buyCarsShamLimitBar.transform.localScale = new Vector3 (MainStatic.instance.storeDB.cars [num].shamLimit / MainStatic.instance.storeDB.shamLimit, 1f, 1f); //Sets the scale of the back sham bar

		//Sets the background bars individually//

		buyCarsOilBack.transform.localScale = buyCarsOilLimitBar.transform.localScale; 
		buyCarsTyreBack.transform.localScale = buyCarsTyreLimitBar.transform.localScale;
		buyCarsLentBack.transform.localScale = buyCarsLentLimitBar.transform.localScale;
		buyCarsShamBack.transform.localScale = buyCarsShamLimitBar.transform.localScale;
	}

	void ShowNewCar (int num) //Displays the New Car
	{
		Vector2 bodyDims = MainStatic.instance.storeDB.cars[num].bodyNormal.bounds.size * MainStatic.instance.storeDB.cars[num].bodyNormal.pixelsPerUnit; //Reads the size of the uncrashed car
		Vector2 bodyPivot = MainStatic.instance.storeDB.cars [num].bodyNormal.pivot; //Reads the pivot coordinates of the car

		// A sprite pivot is in pixels, but a RectTransform pivot is a 0..1 fraction of its size.
		// Example: pivot (128, 64) on a 256x128 sprite gives (0.5, 0.5).
		Vector2 modifiedPivot = new Vector2 (bodyPivot.x / bodyDims.x, bodyPivot.y / bodyDims.y); //Calculates the new pivot for the bumpers and the body if they differ in size

		//Sets the pivots//

		buyCarsBodyTransform.pivot = modifiedPivot; //Sets the pivot of the body transform
		buyCarsBumperTransform.pivot = modifiedPivot; //Sets the pivot of the bumper transform

		//Sets the anchored positions back to zero//

		buyCarsBodyTransform.anchoredPosition = buyCarsBumperTransform.anchoredPosition = Vector2.zero;

		//Sets the body sprite//

		buyCarsBody.sprite = MainStatic.instance.storeDB.cars [num].bodyNormal; //Sets the body sprite to the normal sprite

		//Sets the bumper sprite//

		buyCarsBumper.enabled = true;

		// A model with no bumper sprites shows no bumper. Otherwise only its first bumper sprite
		// is shown.
		if (MainStatic.instance.storeDB.cars [num].bumperSprites == null || MainStatic.instance.storeDB.cars [num].bumperSprites.Length == 0)
		{
			buyCarsBumper.enabled = false;
		}
		else
		{
			buyCarsBumper.enabled = true;
			buyCarsBumper.sprite = MainStatic.instance.storeDB.cars [num].bumperSprites [0]; //Sets the first bumper sprite of the car
		}

		//Sets the price of the New Car//

		buyCarPriceText.text = "ﻪﻜﺳ " + string.Format("{0:#,###0}", MainStatic.instance.storeDB.cars [num].carPrice);
		buyCarNameText.text = MainStatic.instance.storeDB.cars[num].name;

		SetBuyNewCarsMot (num);

		//Sets the Next, Previous buttons

		if (num == MainStatic.instance.storeDB.cars.Length - 1)
		{
			nextNewCarsButton.SetActive (false); //Hide the New Cars next button
		}
		else
		{
			nextNewCarsButton.SetActive (true); //Otherwise, show it
		}

		if (num == 0)
		{
			previousNewCarsButton.SetActive (false); //Hide the New Cars previous button
		}
		else
		{
			previousNewCarsButton.SetActive (true); //Otherwise, show it
		}

		// Both tabs share this panel, so the other tab's arrows are hidden to stop them moving an
		// index that is not shown.
		if (nextUsedCarsButton.activeSelf) //If the Used Cars next button is active
		{
			nextUsedCarsButton.SetActive (false); //Hide it
		}
		if (previousUsedCarsButton.activeSelf) //If the Used Cars previous button is active
		{
			previousUsedCarsButton.SetActive (false); //Hide it
		}

		// Every view swaps the buy handler, so one click buys only the car shown now. Without the
		// removal, handlers would pile up and one click would buy several cars.
		buyCarsBuyButton.onClick.RemoveAllListeners ();
		// The lambda captures this call's num, so the handler buys the car that was on screen when
		// it was set.
		buyCarsBuyButton.onClick.AddListener (() => BuyNewCarOnClick(num)); //Listens to the button to initiate the car buying function

		// The label shows only while the offer is live and the offered car is the one on screen.
		if (isInOffer && num == offerItem) //If the player is allowed to view this car's offer
		{
			offerLabel.SetActive (true); //Shows the offer
		}
		else if (offerLabel.activeSelf)
		{
			offerLabel.SetActive (false); //Hides the offer
		}
	}

	public void BuyNewCarOnClick(int num) 
	{
		int price = MainStatic.instance.storeDB.cars [num].carPrice;

		// The discounted price applies only to the offered car and only until that offer ends.
		if (isInOffer && num == offerItem) //If there is an offer and it is the item being viewed
		{
			price = offerPrice; //Sets the price to the offer price
		}

		// A free car skips the coin check, so it can be taken even with no coins.
		if (price == 0) //If the price is free
		{
			BuyNewCar (num); //Back end function to purchase the Car
		}
		else if (MainStatic.instance.moneySystem.CurrentCoins >= price) //If the player has enough gold to purchase the Car
		{
			BuyNewCar (num); //Back end function to purchase the Car
		}
		else //Otherwise
		{
			// When coins are short, nothing is bought and the store panel opens instead.
			CanvasStatic.instance.OpenStorePanel (); //Prompt to go the Store tab of the Shop
		}
	}

	public void BuyNewCar(int num) //New Car back end function
	{
		// The price is worked out again here because BuyNewCar is public and may be called without
		// BuyNewCarOnClick.
		int priceToDecrease = MainStatic.instance.storeDB.cars [num].carPrice;

		if (isInOffer && num == offerItem) //If there is an offer and it is the item being viewed
		{
			priceToDecrease = offerPrice; //Sets the price to the offer price

			offerLabel.SetActive (false); //Hides the offer label

			//End the offer//

			MainStatic.instance.specialOfferManager.EndOffer ();
			isInOffer = false;
		}

		QuestManager.Instance.BuySomethingFromStore ();
		MainStatic.instance.statsManager.AddItemsBought (1);

		MainStatic.instance.moneySystem.DecreaseCoins (priceToDecrease); //Decreases the balance of the player

		// The count is raised first, so localModel = count - 1 gives the new car the next free
		// slot for its model. Example: with 2 cars of the model owned, the new one is slot 2.
		StoreManager2.instance.numberOfCars [num]++; //Increases the amount of Cars of the current model

		StoreManager2.instance.savedCars.Add (new SavedCarProperties ()); //Adds a new SavedCarProperty object to savedCars

		int lastOne = StoreManager2.instance.savedCars.Count - 1; //Stores the last SavedCarProperty created
		StoreManager2.instance.savedCars [lastOne].model = num; //Sets the model of the last SavedCarProperty created
		StoreManager2.instance.savedCars [lastOne].localModel = StoreManager2.instance.numberOfCars [num] - 1; //Sets the local model of the last SavedCarProperty created
		StoreManager2.instance.savedCars [lastOne].body = 0;
		StoreManager2.instance.savedCars [lastOne].bumpers = 0;
		StoreManager2.instance.savedCars [lastOne].spoilers = 0;
		StoreManager2.instance.savedCars [lastOne].tyres = 0;
		StoreManager2.instance.savedCars [lastOne].health = 100f;

		// A new car starts at its model's full limits, while a used car keeps its worn values.
		StoreManager2.instance.savedCars [lastOne].oilProp = MainStatic.instance.storeDB.cars [num].oilLimit; //Gives the purchased car max oil
		StoreManager2.instance.savedCars [lastOne].tyreProp = MainStatic.instance.storeDB.cars [num].tyreLimit; //Gives the purchased car max tyres
		StoreManager2.instance.savedCars [lastOne].lentProp = MainStatic.instance.storeDB.cars [num].lentLimit; //Gives the purchased car max lent
		StoreManager2.instance.savedCars [lastOne].shamProp = MainStatic.instance.storeDB.cars [num].shamLimit; //Gives the purchased car max sham

		//Setting the values in PlayerPrefs//

		int localPos = StoreManager2.instance.numberOfCars [num] - 1; //The number of cars of that particular type

		// Keys follow "model{num}car{slot}{field}", with num the model index and slot the
		// per-model index. The count must be saved too, or a reload would not know the slot
		// exists.
		PlayerPrefs.SetInt ("numberOfCars" + num, StoreManager2.instance.numberOfCars [num]); //Saves the No. of Cars

		PlayerPrefs.SetInt ("model" + num + "car" + localPos + "body", StoreManager2.instance.savedCars [lastOne].body); //Saves the body type of the current SavedCar
		PlayerPrefs.SetInt ("model" + num + "car" + localPos + "bumpers", StoreManager2.instance.savedCars [lastOne].bumpers); //Saves the bumpers type of the current SavedCar
		PlayerPrefs.SetInt ("model" + num + "car" + localPos + "spoilers", StoreManager2.instance.savedCars [lastOne].spoilers); //Saves the spoilers type of the current SavedCar
		PlayerPrefs.SetInt ("model" + num + "car" + localPos + "tyres", StoreManager2.instance.savedCars [lastOne].tyres); //Saves the tyres type of the current SavedCar
		PlayerPrefs.SetFloat ("model" + num + "car" + localPos + "health", StoreManager2.instance.savedCars [lastOne].health); //Saves the health of the current SavedCar
		PlayerPrefs.SetFloat ("model" + num + "car" + localPos + "oilprop", StoreManager2.instance.savedCars [lastOne].oilProp); //Saves the oilProp of the current SavedCar
		PlayerPrefs.SetFloat ("model" + num + "car" + localPos + "tyreprop", StoreManager2.instance.savedCars [lastOne].tyreProp); //Saves the tyreProp of the current SavedCar
		PlayerPrefs.SetFloat ("model" + num + "car" + localPos + "lentprop", StoreManager2.instance.savedCars [lastOne].lentProp); //Saves the lentProp of the current SavedCar
		PlayerPrefs.SetFloat ("model" + num + "car" + localPos + "shamprop", StoreManager2.instance.savedCars [lastOne].shamProp); //Saves the shamProp of the current SavedCar

		// The unprefixed keys hold the active car and are overwritten by each purchase, so the
		// bought car becomes the one in use.
		PlayerPrefs.SetInt ("activemodel", StoreManager2.instance.savedCars [lastOne].model); //Sets the model as the active one
		PlayerPrefs.SetInt ("activelocal", StoreManager2.instance.savedCars [lastOne].localModel); //Sets the localModel as the active one
		PlayerPrefs.SetFloat ("health", StoreManager2.instance.savedCars [lastOne].health); //Sets the health as the active one
		PlayerPrefs.SetFloat ("oil", StoreManager2.instance.savedCars [lastOne].oilProp); //Sets the oilProp as the active one
		PlayerPrefs.SetFloat ("tyre", StoreManager2.instance.savedCars [lastOne].tyreProp); //Sets the tyreProp as the active one
		PlayerPrefs.SetFloat ("lent", StoreManager2.instance.savedCars [lastOne].lentProp); //Sets the lentProp as the active one
		PlayerPrefs.SetFloat ("sham", StoreManager2.instance.savedCars [lastOne].shamProp); //Sets the shamProp as the active one

		StoreManager2.instance.activeModel = StoreManager2.instance.savedCars [lastOne].model; //Sets the active model
		StoreManager2.instance.activeLocal = StoreManager2.instance.savedCars [lastOne].localModel; //Sets the active local model

		// Writes the prefs to disk now, so the purchase survives a crash before the scene change.
		PlayerPrefs.Save (); //Saves PlayerPrefs

		// Leaving the scene right after a purchase means this screen is never left showing a sold
		// car.
		MyCarsTabOnClick(); //Switches to the MyCars Tab GameObject
	}

	//
	//New Car Naviation functions
	//

	public void NewCarsNextOnClick ()
	{
		currentNewCar++; //Goes to the next index of the New Car
		ShowNewCar (currentNewCar); //Shows that new New Car
	}

	public void NewCarsPreviousOnClick ()
	{
		currentNewCar--; //Goes to the previous index of the New Car
		ShowNewCar (currentNewCar); //Shows that new New
	}

	//
	//Create Used Car UI
	//

	void SetBuyUsedCarsMot (int num) //Displays the new Mot of the Car
	{
		// A used car fills to its current worn value, while the limit bar below still shows its
		// model's full limit, so the gap shows the wear.
		buyCarsOilBar.fillAmount = StoreManager2.instance.usedCars [num].oilProp / MainStatic.instance.storeDB.oilLimit; //Sets the size of the Oil/Motor Bar
		buyCarsTyreBar.fillAmount = StoreManager2.instance.usedCars [num].tyreProp / MainStatic.instance.storeDB.tyreLimit; //Sets the shape of the Tyre Bar
		buyCarsLentBar.fillAmount = StoreManager2.instance.usedCars [num].lentProp / MainStatic.instance.storeDB.lentLimit; //Sets the shape of the Lent Bar
		buyCarsShamBar.fillAmount = StoreManager2.instance.usedCars [num].shamProp / MainStatic.instance.storeDB.shamLimit; //Sets the shape of the Sham Bar

		//Sets the limit bars//

		buyCarsOilLimitBar.transform.localScale = new Vector3 (MainStatic.instance.storeDB.cars [StoreManager2.instance.usedCars [num].model].oilLimit / MainStatic.instance.storeDB.oilLimit, 1f, 1f); //Sets the scale of the back oil bar
		buyCarsTyreLimitBar.transform.localScale = new Vector3 (MainStatic.instance.storeDB.cars [StoreManager2.instance.usedCars [num].model].tyreLimit / MainStatic.instance.storeDB.tyreLimit, 1f, 1f); //Sets the scale of the back tyre bar
		buyCarsLentLimitBar.transform.localScale = new Vector3 (MainStatic.instance.storeDB.cars [StoreManager2.instance.usedCars [num].model].lentLimit / MainStatic.instance.storeDB.lentLimit, 1f, 1f); //Sets the scale of the back lent bar
		buyCarsShamLimitBar.transform.localScale = new Vector3 (MainStatic.instance.storeDB.cars [StoreManager2.instance.usedCars [num].model].shamLimit / MainStatic.instance.storeDB.shamLimit, 1f, 1f); //Sets the scale of the back sham bar

		//Sets the background bars individually//

		buyCarsOilBack.transform.localScale = buyCarsOilLimitBar.transform.localScale;
		buyCarsTyreBack.transform.localScale = buyCarsTyreLimitBar.transform.localScale;
		buyCarsLentBack.transform.localScale = buyCarsLentLimitBar.transform.localScale;
		buyCarsShamBack.transform.localScale = buyCarsShamLimitBar.transform.localScale;
	}

	public void DeleteUsedCard (int num) //Function to delete used Cars from the system
	{
		// The index goes back to 0 because RemoveAt shifts later entries, so the old index may
		// point past the end.
		currentUsedCar = 0; //Resets the running Current Used Car item to 0
		StoreManager2.instance.usedCars.RemoveAt (num); //Removes the Used Car at index num
	}

	void ShowUsedCar (int num) //Displays the Used Car upon switches
	{
		//Sets the body sprite and the bumper sprite if necessary//

		//Sets the body sprite according to the damage//

		bool noBumperSprites = MainStatic.instance.storeDB.cars [StoreManager2.instance.usedCars [num].model].bumperSprites == null || MainStatic.instance.storeDB.cars [StoreManager2.instance.usedCars [num].model].bumperSprites.Length == 0;
		if (StoreManager2.instance.usedCars [num].health < MainStatic.instance.brokenThreshold) //If the car is totally crashed
		{
			buyCarsBody.sprite = MainStatic.instance.storeDB.cars [StoreManager2.instance.usedCars[num].model].bodyBroken; //Sets the body sprite to the smashed Image
			buyCarsBumper.enabled = false; //Hides the bumper sprite
		}
		else if (StoreManager2.instance.usedCars [num].health < MainStatic.instance.crashedThreshold) //Otherwise, if the car is moderately crashed
		{
			buyCarsBody.sprite = MainStatic.instance.storeDB.cars [StoreManager2.instance.usedCars[num].model].bodyCrashed; //Sets the body sprite to the crashed Image
			buyCarsBumper.enabled = true; //Keeps the bumper sprite
			if (noBumperSprites)
				buyCarsBumper.enabled = false; //A model with no bumper sprites shows no bumper, as a new car does
			else
				buyCarsBumper.sprite = MainStatic.instance.storeDB.cars [StoreManager2.instance.usedCars[num].model].bumperCrashedSprites [0]; //Sets the bumper sprite to the broken bumper sprite
		}
		else //Otherwise, when the car is fine
		{
			buyCarsBody.sprite = MainStatic.instance.storeDB.cars [StoreManager2.instance.usedCars[num].model].bodyNormal; //Sets the body sprite to the normal Image
			buyCarsBumper.enabled = true; //Keeps the bumper sprite
			if (noBumperSprites)
				buyCarsBumper.enabled = false; //A model with no bumper sprites shows no bumper, as a new car does
			else
				buyCarsBumper.sprite = MainStatic.instance.storeDB.cars [StoreManager2.instance.usedCars [num].model].bumperSprites [0]; //Sets the bumper sprite to the first Image
		}

		//Sets the price of the Used Car//

		buyCarPriceText.text = "ﻪﻜﺳ " + string.Format("{0:#,###0}", StoreManager2.instance.usedCars [num].price);
		buyCarNameText.text = MainStatic.instance.storeDB.cars[StoreManager2.instance.usedCars[num].model].name;

		SetBuyUsedCarsMot (num);

		//Sets the Next, Previous buttons

		if (num == StoreManager2.instance.usedCars.Count - 1)
		{
			nextUsedCarsButton.SetActive (false); //Hide the Used Cars next button
		}
		else
		{
			nextUsedCarsButton.SetActive (true); //Otherwise, show it
		}

		if (num == 0)
		{
			previousUsedCarsButton.SetActive (false); //Hide the Used Cars previous button
		}
		else
		{
			previousUsedCarsButton.SetActive (true); //Otherwise, show it
		}

		// Hides the new-car arrows while a used car is shown, for the same reason.
		if (nextNewCarsButton.activeSelf) //If the New Cars next button is active
		{
			nextNewCarsButton.SetActive (false); //Hide it
		}
		if (previousNewCarsButton.activeSelf) //If the New Cars previous button is active
		{
			previousNewCarsButton.SetActive (false); //Hide it
		}

		buyCarsBuyButton.onClick.RemoveAllListeners ();
		// The same listener swap as for new cars, with the handler bound to the used-car index
		// shown.
		buyCarsBuyButton.onClick.AddListener (() => BuyUsedCarOnClick(num)); //Listens to the button to initiate the car buying function
	}

	public void BuyUsedCarOnClick (int num) // Used to buy a Used Car
	{
		// A used car has no offer, so its listed price is always what is checked and paid.
		if (MainStatic.instance.moneySystem.CurrentCoins >= StoreManager2.instance.usedCars [num].price) //If the player has enough gold to purchase the Car
		{
			BuyUsedCar (num);
		}
		else //Otherwise
		{
			CanvasStatic.instance.OpenStorePanel(); //Prompt to go the Store tab of the Shop
		}
	}

	public void BuyUsedCar(int num) //Used Car back end function
	{
		QuestManager.Instance.BuySomethingFromStore ();
		MainStatic.instance.statsManager.AddItemsBought (1);

		MainStatic.instance.moneySystem.DecreaseCoins (StoreManager2.instance.usedCars [num].price); //Decreases the player gold by the price of the Car

		int newCarModel = StoreManager2.instance.usedCars [num].model; //Reads the model of the car to purchase

		StoreManager2.instance.numberOfCars [newCarModel]++; //Increases the amount of Cars of the current model

		StoreManager2.instance.savedCars.Add (new SavedCarProperties ()); //Adds a new SavedCarProperty object to savedCars

		int lastOne = StoreManager2.instance.savedCars.Count - 1; //Stores the last SavedCarProperty created
		StoreManager2.instance.savedCars [lastOne].model = newCarModel; //Sets the model of the last SavedCarProperty created to the model of the car

		int newLocalModel = StoreManager2.instance.numberOfCars [newCarModel] - 1;
		StoreManager2.instance.savedCars [lastOne].localModel = newLocalModel; //Sets the local model of the last SavedCarProperty created as newLocalModel

		StoreManager2.instance.savedCars [lastOne].bumpers = 0;
		StoreManager2.instance.savedCars [lastOne].spoilers = 0;
		StoreManager2.instance.savedCars [lastOne].tyres = 0;
		StoreManager2.instance.savedCars [lastOne].health = StoreManager2.instance.usedCars [num].health;

		// The car's wear is carried over as it is, not reset to full.
		StoreManager2.instance.savedCars [lastOne].oilProp = StoreManager2.instance.usedCars [num].oilProp;
		StoreManager2.instance.savedCars [lastOne].tyreProp = StoreManager2.instance.usedCars [num].tyreProp;
		StoreManager2.instance.savedCars [lastOne].lentProp = StoreManager2.instance.usedCars [num].lentProp;
		StoreManager2.instance.savedCars [lastOne].shamProp = StoreManager2.instance.usedCars [num].shamProp;

		// Body codes match the preview: 2 is broken, 1 is crashed, 0 is normal, using the same
		// thresholds in the same order.
		if (StoreManager2.instance.savedCars [lastOne].health < MainStatic.instance.brokenThreshold) //Sets the body according to the health of the car
		{
			StoreManager2.instance.savedCars [lastOne].body = 2; 
		}
		else if (StoreManager2.instance.savedCars [lastOne].health < MainStatic.instance.crashedThreshold) 
		{
			StoreManager2.instance.savedCars [lastOne].body = 1;
		}
		else
		{
			StoreManager2.instance.savedCars [lastOne].body = 0;
		}

		//Setting the values in PlayerPrefs//

		PlayerPrefs.SetInt ("numberOfCars" + newCarModel, StoreManager2.instance.numberOfCars [newCarModel]); //Saves the No. of Cars

		PlayerPrefs.SetInt ("model" + newCarModel + "car" + newLocalModel + "body", StoreManager2.instance.savedCars [lastOne].body); //Saves the body type of the current SavedCar
		PlayerPrefs.SetInt ("model" + newCarModel + "car" + newLocalModel + "bumpers", StoreManager2.instance.savedCars [lastOne].bumpers); //Saves the bumpers type of the current SavedCar
		PlayerPrefs.SetInt ("model" + newCarModel + "car" + newLocalModel + "spoilers", StoreManager2.instance.savedCars [lastOne].spoilers); //Saves the spoilers type of the current SavedCar
		PlayerPrefs.SetInt ("model" + newCarModel + "car" + newLocalModel + "tyres", StoreManager2.instance.savedCars [lastOne].tyres); //Saves the tyres type of the current SavedCar
		PlayerPrefs.SetFloat ("model" + newCarModel + "car" + newLocalModel + "health", StoreManager2.instance.savedCars [lastOne].health); //Saves the health of the current SavedCar
		PlayerPrefs.SetFloat ("model" + newCarModel + "car" + newLocalModel + "oilprop", StoreManager2.instance.savedCars [lastOne].oilProp); //Saves the oilProp of the current SavedCar
		PlayerPrefs.SetFloat ("model" + newCarModel + "car" + newLocalModel + "tyreprop", StoreManager2.instance.savedCars [lastOne].tyreProp); //Saves the tyreProp of the current SavedCar
		PlayerPrefs.SetFloat ("model" + newCarModel + "car" + newLocalModel + "lentprop", StoreManager2.instance.savedCars [lastOne].lentProp); //Saves the lentProp of the current SavedCar
		PlayerPrefs.SetFloat ("model" + newCarModel + "car" + newLocalModel + "shamprop", StoreManager2.instance.savedCars [lastOne].shamProp); //Saves the shamProp of the current SavedCar

		PlayerPrefs.SetInt ("activemodel", newCarModel); //Sets the model as the active one
		PlayerPrefs.SetInt ("activelocal", newLocalModel); //Sets the localModel as the active one
		PlayerPrefs.SetFloat ("health", StoreManager2.instance.savedCars [lastOne].health); //Sets the health as the active one
		PlayerPrefs.SetFloat ("oil", StoreManager2.instance.savedCars [lastOne].oilProp); //Sets the oilProp as the active one
		PlayerPrefs.SetFloat ("tyre", StoreManager2.instance.savedCars [lastOne].tyreProp); //Sets the tyreProp as the active one
		PlayerPrefs.SetFloat ("lent", StoreManager2.instance.savedCars [lastOne].lentProp); //Sets the lentProp as the active one
		PlayerPrefs.SetFloat ("sham", StoreManager2.instance.savedCars [lastOne].shamProp); //Sets the shamProp as the active one

		StoreManager2.instance.activeModel = newCarModel; //Sets the active model
		StoreManager2.instance.activeLocal = newLocalModel; //Sets the active local model

		PlayerPrefs.Save();

		// The removal comes after all reads of usedCars[num]. Removing it earlier would shift the
		// list, and the reads would hit the next car.
		DeleteUsedCard (num); //Removes the purchased car from the system

		MyCarsTabOnClick(); //Switches to the MyCars Tab GameObject
	}

	//
	//Used Car Naviation functions
	//

	public void UsedCarsNextOnClick ()
	{
		currentUsedCar++; //Goes to the next index of the Used Car
		ShowUsedCar (currentUsedCar); //Shows that new Used Car
	}

	public void UsedCarsPreviousOnClick ()
	{
		currentUsedCar--; //Goes to the previous index of the Used
		ShowUsedCar (currentUsedCar); //Shows that new Used Car
	}
}
