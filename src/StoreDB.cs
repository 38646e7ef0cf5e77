using UnityEngine;

/// <summary>
/// Inspector-filled store catalogue. Start derives the shared property limits and seeds the
/// first-run player data.
/// </summary>
public class StoreDB : MonoBehaviour {

	public Stores store;

	public Car[] cars;
	public Passenger[] passengers;
	public Passenger[] footballPassengers;
	public Driver[] drivers;
	public Cassette[] cassettes;
	public HornItem[] horns;
	public Tyre[] tyres;

	public string generalOfferDescription;

	public float RepairPriceZaribLevel1;
	public float RepairPriceZaribLevel2;

	[HideInInspector] public float oilLimit;//the maximum limit for all cars
	[HideInInspector] public float tyreLimit;//the maximum limit for all cars
	[HideInInspector] public float lentLimit;//the maximum limit for all cars
	[HideInInspector] public float shamLimit;//the maximum limit for all cars
	
	public bool IsAnythingLeftToBuy{
		get{Debug.Log("TODO: implement is anything left to buy property");return true;}
	}

	void Start(){
		SetPropertyLimits();
		CheckFirstTime();

		// This overwrites whatever store value the Inspector holds.
		store = Stores.CafeBazaar;
	}
	private void SetPropertyLimits(){
		//check all the cars to find the maximum property
		oilLimit = 0;lentLimit = 0; tyreLimit = 0; shamLimit = 0;
		// Each limit is the highest value across all cars, starting from 0, so an empty cars array
		// leaves every limit at 0.
		for (int i = cars.Length-1; i >= 0; i--) {
			if(cars[i].oilLimit > oilLimit)
				oilLimit = cars[i].oilLimit;
			if(cars[i].lentLimit > lentLimit)
				lentLimit = cars[i].lentLimit;
			if(cars[i].tyreLimit > tyreLimit)
				tyreLimit = cars[i].tyreLimit;
			if(cars[i].shamLimit > shamLimit)
				shamLimit = cars[i].shamLimit;
		}
	}

	/// <summary>
	/// This will happen if the game is running for the first time.
	/// </summary>
	private void CheckFirstTime(){
		// The "activemodel" key marks that first-run setup is done. A player who has a car but no
		// name is asked for a name again.
		if (!PlayerPrefs.HasKey ("activemodel")) {
			//this will build the first car
			BuildFirstCar ();
		}else if(!PlayerPrefs.HasKey("playername")){
			//this will ask for the user's name
			MainStatic.instance.OpenSetNamePanel(false);
		}
	}


	/// <summary>
	/// This function will be called only when the game starts for the first time.
	/// It sets what the player should own in the start.
	/// It automatically starts the setname panel.
	/// </summary>
	private void BuildFirstCar(){

		//set the model and local variable of the cars
		PlayerPrefs.SetInt ("activemodel", 0);
		// Per-car keys follow "model" + model index + "car" + car index + part, as in
		// model0car0body.
		PlayerPrefs.SetInt ("activelocal", 0);

		//set the number of cars
		PlayerPrefs.SetInt ("numberOfCars0", 1);

		//set the body and bumper and spoiler
		PlayerPrefs.SetInt ("model0car0body", 0);
		PlayerPrefs.SetInt ("model0car0bumpers", 0);
		PlayerPrefs.SetInt ("model0car0spoilers", 0);
		PlayerPrefs.SetInt ("model0car0tyres", 0);
		PlayerPrefs.SetFloat ("model0car0health", 100);
		
		// The first car starts with every property full at cars[0]'s limits, so cars must hold at
		// least one entry.
		PlayerPrefs.SetFloat ("model0car0oilprop", cars [0].oilLimit);
		PlayerPrefs.SetFloat ("model0car0tyreprop", cars [0].tyreLimit);
		PlayerPrefs.SetFloat ("model0car0lentprop", cars [0].lentLimit);
		PlayerPrefs.SetFloat ("model0car0shamprop", cars [0].shamLimit);
		
		PlayerPrefs.SetFloat ("health", 100);
		PlayerPrefs.SetFloat ("oil", cars [0].oilLimit);
		PlayerPrefs.SetFloat ("tyre", cars [0].tyreLimit);
		PlayerPrefs.SetFloat ("lent", cars [0].lentLimit);
		PlayerPrefs.SetFloat ("sham", cars [0].shamLimit);

		//set the driver
		PlayerPrefs.SetInt ("activedriver", 0);
		// Driver 0 starts unlocked and drivers 1 to 3 start locked. Indices of 4 or more get no
		// key here.
		PlayerPrefs.SetInt ("driver" + 0 + "islocked", 0);

		for (int i = 1; i < 4; i++) {
			PlayerPrefs.SetInt ("driver" + i + "islocked", 1);
		}

		//set the cassettes
		PlayerPrefs.SetInt ("music" + 0 + "islocked", 0);
		// Cassettes 0 to 2 and horn 0 start unlocked.
		PlayerPrefs.SetInt ("music" + 1 + "islocked", 0);
		PlayerPrefs.SetInt ("music" + 2 + "islocked", 0);

		//set the horns
		PlayerPrefs.SetInt ("horn" + 0 + "islocked", 0);
		PlayerPrefs.SetString ("activehorn", "1 ﻯﺭﺍﻮﺳ");

		//set the tutorial mode
		PlayerPrefs.SetInt ("istutorial", 1);
		
		//start the set name panel
		MainStatic.instance.OpenSetNamePanel(false);

	}

}
/// <summary>
/// One car model's store data. The bumper arrays and the spoiler arrays are indexed by the same
/// part number, so each group must be equally long.
/// </summary>
[System.Serializable]
public class Car{

	[Header("Properties")]

	public string name;
	
	public float dropOffReward;
	public int capacity;

	public string offerDescription;//the description of the offer panel

	public string[] bumperDescriptions;
	public string[] spoilerDescriptions;

	[Header("Sprites")]

	public Sprite bodyNormal;
	public Sprite bodyCrashed;
	public Sprite bodyBroken;
	public Sprite[] bumperSprites;
	public Sprite[] bumperCrashedSprites;
	public Sprite[] spoilerSprites;
	public Sprite[] spoilerCrashedSprites;

	public Sprite offerSprite;

	[Header("PreviewSprites")]

	public Sprite[] bumperPreviews;
	public Sprite[] spoilerPreviews;

	[Header("Prices")]

	public int carPrice;

	public int[] bumperPrices;
	public int[] spoilerPrices;

	public int renewOilPrice;
	public int renewLentPrice;
	public int renewTyrePrice;
	public int renewShamPrice;

	[Header("PropertyLimits")]

	public float oilLimit;
	public float lentLimit;
	public float tyreLimit;
	public float shamLimit;
	
}
[System.Serializable]
public class Tyre{

	public Sprite sprite;
	public int price;

	/// <summary>
	/// When this is empty, the offer panel shows the store's generalOfferDescription.
	/// </summary>
	public string offerDescription;//the description of the offer panel

}
[System.Serializable]
public class Passenger{

	/// <summary>
	/// Defaults to 1 unless set.
	/// </summary>
	public float coinCoefficient = 1;
	public string passName;
	public PassengerCondition condition;
	public PeopleType type;
	public PeopleGender gender;
	public bool willGetScared;
	public int numberOfPassengers;
	public GameObject[] passBlocks;

}
[System.Serializable]
public class Driver{

	public string name;
	
	public Sprite picture;
	public int price;

	public AudioClip[] storeDialogues;

	[Multiline]public string description;
	[Multiline]public string offerDescription;

}
[System.Serializable]
public class Cassette{

	public AudioClip music;
	public int price;

	public string offerDescription;//the description of the offer panel
	
}
[System.Serializable]
public class HornItem{

	public string name;
	
	public AudioClip sound;
	public int price;
	
	public string offerDescription;//the description of the offer panel

}
