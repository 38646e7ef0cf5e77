/*
 * Runs the car market store: at start it rebuilds the player's owned cars from PlayerPrefs and
 * rolls a random stock of used cars for sale, and it supplies the handlers for the drivers and
 * cassettes tabs. Awake registers the static instance, and when MainStatic is absent it calls
 * SceneManager.LoadGame and disables itself, so Start only runs when the shared MainStatic
 * services exist. Browsing a driver or cassette card reads its lock flag from PlayerPrefs. Buying
 * goes through a yes/no dialogue whose callback charges coins, writes the unlock flag and rewires
 * the card button. The background and tab-sprite helpers only move and restyle shared UI objects.
 */
using Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoreManager2 : MonoBehaviour
{
    private static StoreManager2 _instance;
    /// <summary>
    /// The one tab object kept alive by SetCurrentTab; the previous one is destroyed whenever a new
    /// one is set.
    /// </summary>
    private GameObject currentTab;

    [HideInInspector]
    public List<int> numberOfCars;
    [HideInInspector]
    public List<SavedCarProperties> savedCars;

    [Header("BuyCarsTab")]
    public int numberOfUsedCars;
    [HideInInspector]
    public List<SavedCarProperties> usedCars;

    [Header("DriversTab")]
    public Image driverPicture;
    public Text driverPriceText;
    public GameObject driverLock;
    public Button driverButton;
    public GameObject nextDriverButton;
    public GameObject previousDriverButton;
    public Text driverNameText;
    public Text driverDescriptionText;
    private int currentDriver;

    [Header("CassettesTab")]
    public Text cassettePriceText;
    public GameObject cassetteLock;
    public Button cassetteButton;
    public Button playCassetteButton;
    public GameObject nextCassetteButton;
    public GameObject previousCassetteButton;
    public Text cassetteNameText;
    private int currentCassette;

    [Header("Background")]
    public RectTransform greyFloor;
    public RectTransform yellowBar;
    public GameObject line2;

    [Header("Prefabs")]
    public GameObject carImagePrefab, storeItem, newCarPrefab, usedCarPrefab, myCarPrefab, offsetCard;

    [Header("Cars")]
    public List<MyCarInfo> myCars;
    public GameObject[] usedCarPrefabs;

    [Header("Sprites")]
    public Sprite[] tabSprites;
    public Sprite[] selectedTabSprites;
    public GameObject[] tabButtonGlow;

    [Header("TabButtonSprites")]
    public Sprite myCarsTabNormal;
    public Sprite myCarsTabSelected, repairsTabNormal, repairsTabSelected, buyCarsTabNormal, buyCarsTabSelected, driversTabNormal, driversTabSelected, cassettesTabNormal, cassettesTabSelected, hornsTabNormal, hornsTabSelected;

    [Header("Others")]
    public GameObject nextButton;
    public GameObject previousButton;

    [Header("Loading")]
    public GameObject blackBack;

    [HideInInspector]
    public int currentCar = 0, activeModel, activeLocal;

    /// <summary>
    /// Returns the instance cached by Awake, or searches the scene for one when the cache is empty
    /// or the object was destroyed.
    /// </summary>
    public static StoreManager2 instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(StoreManager2)) as StoreManager2;
            }

            return _instance;
        }
    }

    /// <summary>
    /// Passing null destroys the current tab and leaves none set.
    /// </summary>
    public void SetCurrentTab(GameObject tabObject)
    {
        if (currentTab != null)
        {
            Destroy(currentTab);
        }
        currentTab = tabObject;
    }

    private void Awake()
    {
        _instance = this;

        if (!MainStatic.instance)
        {
            SceneManager.LoadGame("CarMarketScene");
            enabled = false; // so Start does not run before the load
        }
    }

    #region Main

    private void Start()
    {
        MainStatic.instance.moneySystem.CheckForOffer();
        InitiatePlayerPrefs();
        BuildUsedCars();
    }

    /// <summary>
    /// Loads the active-car keys first, because the flattening loop compares every car against
    /// them.
    /// </summary>
    private void InitiatePlayerPrefs()
    {
        activeModel = PlayerPrefs.GetInt("activemodel", 0);
        activeLocal = PlayerPrefs.GetInt("activelocal", 0);

        savedCars = new List<SavedCarProperties>();
        numberOfCars = new List<int>();

        // k counts cars across all models. For example, counts [2, 0, 1] give savedCars entries
        // (0,0), (0,1) and (2,0) at k = 0, 1 and 2.
        int k = 0;
        for(int i = 0; i < MainStatic.instance.storeDB.cars.Length; i++)
        {
            numberOfCars.Add(PlayerPrefs.GetInt("numberOfCars" + i, 0));

            for (int j = 0; j < numberOfCars[i]; j++)
            {
                savedCars.Add(new SavedCarProperties());
                savedCars[k].model = i;
                savedCars[k].localModel = j;
                savedCars[k].bumpers = PlayerPrefs.GetInt("model" + i + "car" + j + "bumpers");
                savedCars[k].spoilers = PlayerPrefs.GetInt("model" + i +  "car" + j + "spoilers");
                savedCars[k].tyres = PlayerPrefs.GetInt("model" + i + "car" + j + "tyres");
                savedCars[k].health = PlayerPrefs.GetFloat("model" + i + "car" + j + "health");
                savedCars[k].oilProp = PlayerPrefs.GetFloat("model" + i + "car" + j + "oilprop");
                savedCars[k].tyreProp = PlayerPrefs.GetFloat("model" + i + "car" + j + "tyreprop");
                savedCars[k].lentProp = PlayerPrefs.GetFloat("model" + i + "car" + j + "lentprop");
                savedCars[k].shamProp = PlayerPrefs.GetFloat("model" + i + "car" + j + "shamprop");

                // The active car takes its condition from the unprefixed "health", "oil", "tyre",
                // "lent" and "sham" keys and copies them back to its own per-car keys, so both
                // sets of keys agree afterwards. If no owned car matches, currentCar keeps its
                // previous value, which starts at 0.
                if (i == activeModel && j == activeLocal)
                {
                    currentCar = k;
                    savedCars[k].health = PlayerPrefs.GetFloat("health");
                    savedCars[k].oilProp = PlayerPrefs.GetFloat("oil");
                    savedCars[k].tyreProp = PlayerPrefs.GetFloat("tyre");
                    savedCars[k].lentProp = PlayerPrefs.GetFloat("lent");
                    savedCars[k].shamProp = PlayerPrefs.GetFloat("sham");

                    PlayerPrefs.SetFloat("model" + i + "car" + j + "health", savedCars[k].health);
                    PlayerPrefs.SetFloat("model" + i + "car" + j + "oilprop", savedCars[k].oilProp);
                    PlayerPrefs.SetFloat("model" + i + "car" + j + "tyreprop", savedCars[k].tyreProp);
                    PlayerPrefs.SetFloat("model" + i + "car" + j + "lentprop", savedCars[k].lentProp);
                    PlayerPrefs.SetFloat("model" + i + "car" + j + "shamprop", savedCars[k].shamProp);
                }

                // The broken threshold is tested first, so any health below it gives body 2 even
                // if it also lies below the crashed threshold.
                if (savedCars[k].health < MainStatic.instance.brokenThreshold)
                    savedCars[k].body = 2;
                else if (savedCars[k].health < MainStatic.instance.crashedThreshold)
                    savedCars[k].body = 1;
                else
                    savedCars[k].body = 0;

                k++;
            }
        }
    }

    /// <summary>
    /// Builds a fresh random stock on every Start, so used cars offered for sale are not saved
    /// between visits; localModel and body stay at their default 0.
    /// </summary>
    private void BuildUsedCars()
    {
        usedCars = new List<SavedCarProperties>();

        for (int i = 0; i < numberOfUsedCars; i++)
        {
            usedCars.Add(new SavedCarProperties());

            int rand = UnityEngine.Random.Range(0, MainStatic.instance.storeDB.cars.Length);

            usedCars[i].model = rand;
            // Float Random.Range includes both ends, so each wear value falls between 30 and that
            // model's own limit.
            usedCars[i].oilProp = UnityEngine.Random.Range(30f, MainStatic.instance.storeDB.cars[rand].oilLimit);
            usedCars[i].tyreProp = UnityEngine.Random.Range(30f, MainStatic.instance.storeDB.cars[rand].tyreLimit);
            usedCars[i].lentProp = UnityEngine.Random.Range(30f, MainStatic.instance.storeDB.cars[rand].lentLimit);
            usedCars[i].shamProp = UnityEngine.Random.Range(30f, MainStatic.instance.storeDB.cars[rand].shamLimit);
            // This roll sets the condition, and that condition picks the price multiplier below.
            usedCars[i].health = UnityEngine.Random.Range(10, MainStatic.instance.brokenThreshold - 1);

            // Price is the model's carPrice scaled down by the matching repair factor. For
            // example, carPrice 10000 with a factor of 0.3 gives FloorToInt(7000) = 7000.
            if (usedCars[i].health < MainStatic.instance.brokenThreshold)
                usedCars[i].price = Mathf.FloorToInt(MainStatic.instance.storeDB.cars[usedCars[i].model].carPrice * (1 - MainStatic.instance.storeDB.RepairPriceZaribLevel2));
            else if (usedCars[i].health < MainStatic.instance.crashedThreshold)
                usedCars[i].price = Mathf.FloorToInt(MainStatic.instance.storeDB.cars[usedCars[i].model].carPrice * (1 - MainStatic.instance.storeDB.RepairPriceZaribLevel1));
            else
                usedCars[i].price = Mathf.FloorToInt(MainStatic.instance.storeDB.cars[usedCars[i].model].carPrice * .9f);
        }
    }

    #endregion

    public void BackButtonOnClick()
    {
        // Ends the special offer before leaving, because the offer is checked again in Start on
        // the next visit.
        MainStatic.instance.specialOfferManager.EndOffer();
        SceneManager.LoadScene("MenuScene");
    }

    public void SetSpriteToTabButton(Image button, Sprite sprite)
    {
        button.sprite = sprite;
        // SetNativeSize resizes the Image to the sprite's pixel size, so normal and selected
        // sprites of different sizes each show at their own size.
        button.SetNativeSize();
    }

    public void SetupNormalBackground()
    {
        greyFloor.anchoredPosition = new Vector3(0, greyFloor.anchoredPosition.y);
        greyFloor.sizeDelta = new Vector2(1752, greyFloor.sizeDelta.y);

        yellowBar.anchoredPosition = new Vector3(0, yellowBar.anchoredPosition.y);
        yellowBar.sizeDelta = new Vector2(1752, yellowBar.sizeDelta.y);

        line2.SetActive(true);
    }

    public void SetupRepairsBackground()
    {
        // The repairs layout narrows the floor and bar to 990 wide, shifts them 381 units left and
        // hides line2; SetupNormalBackground restores the full 1752 width at x 0.
        greyFloor.anchoredPosition = new Vector3(-381, greyFloor.anchoredPosition.y);
        greyFloor.sizeDelta = new Vector2(990, greyFloor.sizeDelta.y);

        yellowBar.anchoredPosition = new Vector3(-381, yellowBar.anchoredPosition.y);
        yellowBar.sizeDelta = new Vector2(990, yellowBar.sizeDelta.y);

        line2.SetActive(false);
    }

    #region Drivers/Cassettes

    public void SetupDrivers()
    {
        // Browsing resumes at the saved active driver; if the key is missing, GetInt returns 0.
        currentDriver = PlayerPrefs.GetInt("activedriver");

    }

    public void ShowDriver(int num)
    {
        driverPicture.sprite = MainStatic.instance.storeDB.drivers[num].picture;
        driverNameText.text = MainStatic.instance.storeDB.drivers[num].name;
        driverDescriptionText.text = MainStatic.instance.storeDB.drivers[num].description;

        bool isLocked = true;
        // A missing key defaults to 1, so drivers start locked; any stored value other than 0 or 1
        // also leaves the card locked.
        switch (PlayerPrefs.GetInt("driver" + num + "islocked", 1))
        {
            case 1:
                isLocked = true;
                break;
            case 0:
                isLocked = false;
                break;
        }

        if (isLocked)
        {
            driverLock.SetActive(true);
            // The "{0:#,###0}" format groups thousands, so a price of 12500 shows as 12,500 with
            // the culture's separator, and a price of 0 shows as 0.
            driverPriceText.text = "ﻪﻜﺳ "+string.Format("{0:#,###0}",MainStatic.instance.storeDB.drivers[num].price);
        }
        else
        {
            driverLock.SetActive(false);
            // Simply showing an unlocked driver makes it the active driver, with no separate
            // select step.
            PlayerPrefs.SetInt("activedriver", num);
        }

        // The arrows depend on currentDriver rather than num; the next and previous handlers pass
        // currentDriver as num, so the two match on those paths.
        if (currentDriver == MainStatic.instance.storeDB.drivers.Length - 1)
            nextDriverButton.SetActive(false);
        else
            nextDriverButton.SetActive(true);

        if (currentDriver == 0)
            previousDriverButton.SetActive(false);
        else
            previousDriverButton.SetActive(true);

        // Clearing first keeps each card showing exactly one runtime listener, so one tap opens
        // one dialogue. Persistent listeners set in the Inspector are not removed by this call.
        driverButton.onClick.RemoveAllListeners();
        driverButton.onClick.AddListener(() => DriverCardOnClick(num, isLocked));
    }

    public void NextDriverOnClick()
    {
        currentDriver++;
        ShowDriver(currentDriver);
    }

    public void PreviousDriverOnClick()
    {
        currentDriver--;
        ShowDriver(currentDriver);
    }

    public void DriverCardOnClick(int num, bool isLocked)
    {
        // Unlocked cards do nothing on tap. With enough coins, a dialogue offers the purchase and
        // passes BuyDriver and num as the yes callback. Otherwise a store dialogue shows the
        // shortfall, for example a price of 5000 with 3200 coins gives 1800, without thousands
        // grouping.
        if (isLocked)
            if (MainStatic.instance.moneySystem.CurrentCoins >= MainStatic.instance.storeDB.drivers[num].price)
                MainStatic.instance.dialogue.OpenDialogueYesNo("ﻩﺪﻨﻧﺍﺭ ﻦﻳﺍ ﺪﻳﺮﺧ ﻪﺑ ﻞﻳﺎﻣ ﺎﻳﺁ \n ؟ﺪﻴﺘﺴﻫ ﻪﻜﺳ " + string.Format("{0:#,###0}", MainStatic.instance.storeDB.drivers[num].price) + " ﺎﺑ ", BuyDriver, num);
            else
                MainStatic.instance.dialogue.OpenDialogueYesNo("ﺪﻳﺭﺍﺩ ﻢﻛ ﻪﻜﺳ " + (MainStatic.instance.storeDB.drivers[num].price - MainStatic.instance.moneySystem.CurrentCoins) + "\n؟ﺪﻴﺘﺴﻫ ﻪﻜﺳ ﺪﻳﺮﺧ ﻪﺑ ﻞﻳﺎﻣ ﺎﻳﺁ", DialogueMode.GoToStore);
    }

    /// <summary>
    /// Runs only from the yes branch of the purchase dialogue, which opens after the coin check, so
    /// coins are not checked again here.
    /// </summary>
    private void BuyDriver(int num)
    {
        QuestManager.Instance.BuySomethingFromStore();
        MainStatic.instance.statsManager.AddItemsBought(1);
        MainStatic.instance.moneySystem.DecreaseCoins(MainStatic.instance.storeDB.drivers[num].price);
        driverLock.SetActive(false);
        // Writing 0 unlocks the driver for later ShowDriver calls; the card is wired again as
        // unlocked, so tapping it again buys nothing.
        PlayerPrefs.SetInt("driver" + num + "islocked", 0);
        PlayerPrefs.SetInt("activedriver", num);
        driverButton.onClick.RemoveAllListeners();
        driverButton.onClick.AddListener(() => DriverCardOnClick(num, false));
    }

    public void SetupCassettes()
    {
        // Unlike drivers, cassette browsing always restarts at the first cassette.
        currentCassette = 0;
    }

    public void ShowCassette(int num)
    {
        // The name is the 1-based cassette number followed by a fixed label.
        cassetteNameText.text = (num + 1) + " ﺭﺍﻮﻧ";

        bool isLocked = true;
        switch (PlayerPrefs.GetInt("music" + num + "islocked", 1))
        {
            case 1:
                isLocked = true;
                break;
            case 0:
                isLocked = false;
                break;
        }

        if (isLocked)
        {
            cassetteLock.SetActive(true);
            cassettePriceText.text = "ﻪﻜﺳ "+string.Format("{0:#,###0}",MainStatic.instance.storeDB.cassettes[num].price);
        }
        else
            cassetteLock.SetActive(false);

        if (currentCassette == MainStatic.instance.storeDB.cassettes.Length - 1)
            nextCassetteButton.SetActive(false);
        else
            nextCassetteButton.SetActive(true);

        if (currentCassette == 0)
            previousCassetteButton.SetActive(false);
        else
            previousCassetteButton.SetActive(true);

        cassetteButton.onClick.RemoveAllListeners();
        cassetteButton.onClick.AddListener(() => CassetteCardOnClick(num,isLocked));

        playCassetteButton.onClick.RemoveAllListeners();
        // The play button is rewired on every show, so it always plays the cassette currently on
        // screen.
        playCassetteButton.onClick.AddListener(() => PlayCassetteOnClick(num));
    }

    public void NextCassetteOnClick()
    {
        currentCassette++;
        ShowCassette(currentCassette);
    }

    public void PreviousCassetteOnClick()
    {
        currentCassette--;
        ShowCassette(currentCassette);
    }

    public void CassetteCardOnClick(int num, bool isLocked)
    {
        if (isLocked)
            if (MainStatic.instance.moneySystem.CurrentCoins >= MainStatic.instance.storeDB.cassettes[num].price)
                MainStatic.instance.dialogue.OpenDialogueYesNo("ﺭﺍﻮﻧ ﻦﻳﺍ ﺪﻳﺮﺧ ﻪﺑ ﻞﻳﺎﻣ ﺎﻳﺁ \n ؟ﺪﻴﺘﺴﻫ ﻪﻜﺳ " + string.Format("{0:#,###0}", MainStatic.instance.storeDB.cassettes[num].price) + " ﺎﺑ ", BuyCassette, num);
            else
                MainStatic.instance.dialogue.OpenDialogueYesNo("ﺪﻳﺭﺍﺩ ﻢﻛ ﻪﻜﺳ " + (MainStatic.instance.storeDB.cassettes[num].price - MainStatic.instance.moneySystem.CurrentCoins) + "\n؟ﺪﻴﺘﺴﻫ ﻪﻜﺳ ﺪﻳﺮﺧ ﻪﺑ ﻞﻳﺎﻣ ﺎﻳﺁ", DialogueMode.GoToStore);
    }

    /// <summary>
    /// Besides saving the unlock flag, it adds the track to SoundManager's availableMusic right
    /// away, so the track can be used without reloading the flags.
    /// </summary>
    private void BuyCassette(int num)
    {
        QuestManager.Instance.BuySomethingFromStore();
        MainStatic.instance.statsManager.AddItemsBought(1);
        MainStatic.instance.moneySystem.DecreaseCoins(MainStatic.instance.storeDB.cassettes[num].price);
        cassetteLock.SetActive(false);
        PlayerPrefs.SetInt("music" + num + "islocked", 0);
        SoundManager.instance.availableMusic.Add(SoundManager.instance.music[num]);
        cassetteButton.onClick.RemoveAllListeners();
        cassetteButton.onClick.AddListener(() => CassetteCardOnClick(num, false));
    }

    public void PlayCassetteOnClick(int num)
    {
        SoundManager.instance.PlayMusic(num);
    }


    #endregion
}

/// <summary>
/// Plain record for one owned or used car. body is 0, 1 or 2, taken from health against the two
/// MainStatic thresholds, and price is filled in only for used cars.
/// </summary>
public class SavedCarProperties
{
    /// <summary>
    /// model indexes storeDB.cars; localModel is the car's number within that model and forms part
    /// of its PlayerPrefs keys.
    /// </summary>
    public int model, localModel;

    public int body;
    public int bumpers;
    public int spoilers;
    public int tyres;

    public float health;

    public float oilProp, tyreProp, lentProp, shamProp;

    public int price;
}
