/*
 * Runs the repair shop screen, which pages through the player's saved cars kept in StoreManager2.
 * It draws the shown car's body, bumper, spoiler and tyres from storeDB and fills four property
 * bars against the model's limits. Showing a car also makes it the active car in StoreManager2 and
 * PlayerPrefs. Each repair checks the coin balance and opens the store panel when coins are short.
 * Otherwise it charges coins, restores the value in StoreManager2, saves it under per-car
 * PlayerPrefs keys (and the shared keys for the active car), and refreshes the buttons, prices and
 * renew-all total.
 */
using UnityEngine;
using UnityEngine.UI;

public class RepairsManager : MonoBehaviour
{
    /// <summary>
    /// Handed to StoreManager2 as the current tab when the screen starts.
    /// </summary>
    public GameObject myObject;

    /// <summary>
    /// Fill images whose amount is the property value divided by the model's limit, so 1 means
    /// fully serviced.
    /// </summary>
    public Image oilBar;
    public Image lentBar;
    public Image tyreBar;
    public Image shamBar;

    public Image oilLimitBar;
    public Image lentLimitBar;
    public Image tyreLimitBar;
    public Image shamLimitBar;

    public Image oilBack;
    public Image lentBack;
    public Image tyreBack;
    public Image shamBack;

    /// <summary>
    /// Shows a status word picked from the car's health against the broken and crashed thresholds.
    /// </summary>
    public Text repairHealthStatus;

    /// <summary>
    /// ShowCar hides Next on the last saved car and Previous on the first, which keeps paging
    /// inside the list.
    /// </summary>
    public GameObject nextButton;
    public GameObject previousButton;

    /// <summary>
    /// Each button is interactable only while its repair is pending: its property differs from its
    /// limit, or, for health, health is under the broken or crashed threshold.
    /// </summary>
    public Button oilRepairButton;
    public Button lentRepairButton;
    public Button tyreRepairButton;
    public Button shamRepairButton;
    public Button healthRepairButton;

    /// <summary>
    /// Each holds the formatted price while its repair is offered and is emptied otherwise.
    /// </summary>
    public Text oilPriceText;
    public Text lentPriceText;
    public Text tyrePriceText;
    public Text shamPriceText;
    public Text healthPriceText;

    /// <summary>
    /// Enabled with the summed price of every pending repair, or disabled and blank when nothing is
    /// pending.
    /// </summary>
    public Button renewAllButton;
    public Text renewAllPriceText;

    /// <summary>
    /// Layers of the shown car; the bumper and spoiler are turned off when the car has none or is
    /// broken.
    /// </summary>
    [Header("Taxi Images")]
    public Image tyreR;
    public Image tyreL;
    public Image body;
    public Image bumper;
    public Image spoiler;

    /// <summary>
    /// These get the normal body sprite's pivot, so the three layers line up whichever body sprite
    /// is shown.
    /// </summary>
    public RectTransform buyCarsBodyTransform;
    public RectTransform buyCarsBumperTransform;
    public RectTransform buyCarsSpoilerTransform;

    /// <summary>
    /// Every other method reads MainStatic.instance, so without it the screen hands off to a scene
    /// load instead of setting up.
    /// </summary>
    void Awake()
    {
        if (!MainStatic.instance)
        {
            SceneManager.LoadGame("CarMarketScene");
            enabled = false; // so Start does not run before the load
        }
    }

    /// <summary>
    /// Registers this tab and its background with StoreManager2, then shows the car at its
    /// currentCar index.
    /// </summary>
    void Start()
    {
        StoreManager2.instance.SetCurrentTab(myObject);
        StoreManager2.instance.SetupRepairsBackground();

        SetupRepairshop();
    }

    void Update()
    {

    }

    /// <summary>
    /// Each tab handler loads the market scene whose number SceneManager stores for that tab.
    /// </summary>
    public void MyCarsTabOnClick()
    {
        SceneManager.LoadMarketScene(SceneManager.myCarsSceneNumber);
    }

    public void BuyCarsTabOnClick()
    {
        SceneManager.LoadMarketScene(SceneManager.buyCarsSceneNumber);
    }

    public void DriversTabOnClick()
    {
        SceneManager.LoadMarketScene(SceneManager.driversSceneNumber);
    }

    public void CassettesTabOnClick()
    {
        SceneManager.LoadMarketScene(SceneManager.cassettesSceneNumber);
    }

    public void HornsTabOnClick()
    {
        SceneManager.LoadMarketScene(SceneManager.hornsSceneNumber);
    }

    /// <summary>
    /// Sets the current index, makes the car active, then redraws sprites, bars and prices.
    /// Example: with three saved cars, num 2 hides Next and num 0 hides Previous; with one car,
    /// both are hidden.
    /// </summary>
    void ShowCar(int num)
    {
        // The index is stored in StoreManager2 so the repair handlers and paging all read the same
        // car.
        StoreManager2.instance.currentCar = num;

        ActivateCar(num);

        SetCarSprites(num);

        SetPropertyBars(num);

        if (num == StoreManager2.instance.savedCars.Count - 1)
        {
            nextButton.SetActive(false);
        }
        else
        {
            nextButton.SetActive(true);
        }

        if (num == 0)
        {
            previousButton.SetActive(false);
        }
        else
        {
            previousButton.SetActive(true);
        }
    }

    /// <summary>
    /// Body value 0 draws normal sprites, 1 crashed and 2 broken. Any other value leaves the body,
    /// bumper and spoiler as they were, though the tyres are still updated. A spoilers value of 0
    /// means no spoiler; other values index the spoiler array directly.
    /// </summary>
    void SetCarSprites(int num)
    {
        int model = StoreManager2.instance.savedCars[num].model;

        // The pivot always comes from the normal body sprite, even when the crashed or broken
        // sprite is drawn.
        _SetCarSpritePivot(MainStatic.instance.storeDB.cars[model].bodyNormal);

        switch (StoreManager2.instance.savedCars[num].body)
        {
            case 0:
                body.sprite = MainStatic.instance.storeDB.cars[model].bodyNormal;

                // A model with no bumper sprites hides the bumper; otherwise the saved bumpers
                // value indexes the array.
                if (MainStatic.instance.storeDB.cars[model].bumperSprites == null || MainStatic.instance.storeDB.cars[model].bumperSprites.Length == 0)
                {
                    bumper.enabled = false;
                }
                else
                {
                    bumper.enabled = true;
                    // The saved bumpers value must be a valid index into this model's bumper
                    // array.
                    bumper.sprite = MainStatic.instance.storeDB.cars[model].bumperSprites[StoreManager2.instance.savedCars[num].bumpers];
                }

                if (StoreManager2.instance.savedCars[num].spoilers == 0)
                {
                    spoiler.enabled = false;
                }
                else
                {
                    spoiler.enabled = true;
                    // Because 0 means no spoiler, entry 0 of the spoiler array is never drawn.
                    spoiler.sprite = MainStatic.instance.storeDB.cars[model].spoilerSprites[StoreManager2.instance.savedCars[num].spoilers];
                }
                break;

            case 1: // crashed
                body.sprite = MainStatic.instance.storeDB.cars[model].bodyCrashed;

                // Presence is checked on the normal bumper array, but the sprite comes from the
                // crashed array at the same index.
                if (MainStatic.instance.storeDB.cars[model].bumperSprites == null || MainStatic.instance.storeDB.cars[model].bumperSprites.Length == 0)
                {
                    bumper.enabled = false;
                }
                else
                {
                    bumper.enabled = true;
                    bumper.sprite = MainStatic.instance.storeDB.cars[model].bumperCrashedSprites[StoreManager2.instance.savedCars[num].bumpers];
                }

                if (StoreManager2.instance.savedCars[num].spoilers == 0)
                {
                    spoiler.enabled = false;
                }
                else
                {
                    spoiler.enabled = true;
                    spoiler.sprite = MainStatic.instance.storeDB.cars[model].spoilerCrashedSprites[StoreManager2.instance.savedCars[num].spoilers];
                }
                break;

            case 2: // broken
                body.sprite = MainStatic.instance.storeDB.cars[model].bodyBroken;

                // A broken car shows neither bumper nor spoiler, whatever parts are saved.
                bumper.enabled = false;
                spoiler.enabled = false;
                break;
        }

        // Both wheels take the same sprite, looked up in the tyres table by the saved tyres value.
        tyreR.sprite = MainStatic.instance.storeDB.tyres[StoreManager2.instance.savedCars[num].tyres].sprite;
        tyreL.sprite = MainStatic.instance.storeDB.tyres[StoreManager2.instance.savedCars[num].tyres].sprite;
    }

    /// <summary>
    /// Turns the sprite's pixel pivot into the 0 to 1 range a RectTransform uses. Example: a sprite
    /// 200 by 100 pixels with its pivot at (100, 25) gives (0.5, 0.25).
    /// </summary>
    void _SetCarSpritePivot(Sprite sprite)
    {
        Vector2 spriteSize = sprite.bounds.size * sprite.pixelsPerUnit;
        Vector2 spritePivot = sprite.pivot;
        Vector2 normalizedSpritePivot = new Vector2(spritePivot.x / spriteSize.x, spritePivot.y / spriteSize.y);

        buyCarsBodyTransform.pivot = normalizedSpritePivot;
        buyCarsBumperTransform.pivot = normalizedSpritePivot;
        buyCarsSpoilerTransform.pivot = normalizedSpritePivot;
    }

    /// <summary>
    /// Fills each bar as value over limit, so oil 30 against a limit of 60 fills half. A repair is
    /// offered whenever the value is not exactly equal to its limit. Health is then classed and
    /// priced, and the renew-all total is refreshed.
    /// </summary>
    void SetPropertyBars(int num)
    {
        int model = StoreManager2.instance.savedCars[num].model;

        oilBar.fillAmount = StoreManager2.instance.savedCars[num].oilProp / MainStatic.instance.storeDB.cars[model].oilLimit;
        tyreBar.fillAmount = StoreManager2.instance.savedCars[num].tyreProp / MainStatic.instance.storeDB.cars[model].tyreLimit;
        lentBar.fillAmount = StoreManager2.instance.savedCars[num].lentProp / MainStatic.instance.storeDB.cars[model].lentLimit;
        shamBar.fillAmount = StoreManager2.instance.savedCars[num].shamProp / MainStatic.instance.storeDB.cars[model].shamLimit;

        // The four property blocks are alike: a pending repair enables its button and shows its
        // renew price, while a full property disables it and blanks the price.
        if (StoreManager2.instance.savedCars[num].oilProp != MainStatic.instance.storeDB.cars[model].oilLimit)
        {
            oilRepairButton.interactable = true;

            // The format prints group separators and at least one digit, so 12500 shows as 12,500
            // in a culture using commas, and 0 shows as 0.
            oilPriceText.text = string.Format("{0:#,###0}", MainStatic.instance.storeDB.cars[model].renewOilPrice);
        }
        else
        {
            oilRepairButton.interactable = false;

            oilPriceText.text = string.Empty;
        }

        if (StoreManager2.instance.savedCars[num].tyreProp != MainStatic.instance.storeDB.cars[model].tyreLimit)
        {
            tyreRepairButton.interactable = true;

            tyrePriceText.text = string.Format("{0:#,###0}", MainStatic.instance.storeDB.cars[model].renewTyrePrice);
        }
        else
        {
            tyreRepairButton.interactable = false;

            tyrePriceText.text = string.Empty;
        }

        if (StoreManager2.instance.savedCars[num].lentProp != MainStatic.instance.storeDB.cars[model].lentLimit)
        {
            lentRepairButton.interactable = true;

            lentPriceText.text = string.Format("{0:#,###0}", MainStatic.instance.storeDB.cars[model].renewLentPrice);
        }
        else
        {
            lentRepairButton.interactable = false;

            lentPriceText.text = string.Empty;
        }

        if (StoreManager2.instance.savedCars[num].shamProp != MainStatic.instance.storeDB.cars[model].shamLimit)
        {
            shamRepairButton.interactable = true;

            shamPriceText.text = string.Format("{0:#,###0}", MainStatic.instance.storeDB.cars[model].renewShamPrice);
        }
        else
        {
            shamRepairButton.interactable = false;

            shamPriceText.text = string.Empty;
        }

        // Broken is tested first, so health under both thresholds is priced with Level2.
        if (StoreManager2.instance.savedCars[num].health < MainStatic.instance.brokenThreshold) // is broken
        {
            healthRepairButton.interactable = true;

            repairHealthStatus.text = "ﻰﻗﺍﺭﻭﺍ";

            // The price is the car price times a factor, floored: 10000 times 0.15 gives 1500.
            healthPriceText.text = string.Format("{0:#,###0}", Mathf.FloorToInt(MainStatic.instance.storeDB.cars[model].carPrice * MainStatic.instance.storeDB.RepairPriceZaribLevel2));
        }
        else if (StoreManager2.instance.savedCars[num].health < MainStatic.instance.crashedThreshold) // is crashed
        {
            healthRepairButton.interactable = true;

            repairHealthStatus.text = "ﻰﻓﺩﺎﺼﺗ";

            healthPriceText.text = string.Format("{0:#,###0}", Mathf.FloorToInt(MainStatic.instance.storeDB.cars[model].carPrice * MainStatic.instance.storeDB.RepairPriceZaribLevel1));
        }
        else
        {
            // A healthy car gets no health repair, so the button is off and the price blank.
            healthRepairButton.interactable = false;

            repairHealthStatus.text = "ﻢﻟﺎﺳ";

            healthPriceText.text = string.Empty;
        }

        CheckRenewAll();
    }

    /// <summary>
    /// Copies the car's model, local index, health and four properties into the shared PlayerPrefs
    /// keys and StoreManager2's active fields.
    /// </summary>
    public void ActivateCar(int num)
    {
        // These keys are shared by all cars, so they only hold the values of the car activated
        // last.
        PlayerPrefs.SetInt("activemodel", StoreManager2.instance.savedCars[num].model);
        PlayerPrefs.SetInt("activelocal", StoreManager2.instance.savedCars[num].localModel);

        PlayerPrefs.SetFloat("health", StoreManager2.instance.savedCars[num].health);
        PlayerPrefs.SetFloat("oil", StoreManager2.instance.savedCars[num].oilProp);
        PlayerPrefs.SetFloat("tyre", StoreManager2.instance.savedCars[num].tyreProp);
        PlayerPrefs.SetFloat("lent", StoreManager2.instance.savedCars[num].lentProp);
        PlayerPrefs.SetFloat("sham", StoreManager2.instance.savedCars[num].shamProp);

        StoreManager2.instance.activeModel = StoreManager2.instance.savedCars[num].model;
        // The repair methods compare against these two fields to decide whether the shared keys
        // also need a new value.
        StoreManager2.instance.activeLocal = StoreManager2.instance.savedCars[num].localModel;
    }

    /// <summary>
    /// Relies on ShowCar hiding Next on the last car to keep the index inside the list.
    /// </summary>
    public void NextCarButtonOnClick()
    {
        ShowCar(StoreManager2.instance.currentCar + 1);
    }

    /// <summary>
    /// Relies on Previous being hidden on the first car to keep the index at zero or above.
    /// </summary>
    public void PreviousCarButtonOnClick()
    {
        ShowCar(StoreManager2.instance.currentCar - 1);
    }

    /// <summary>
    /// Reuses ShowCar, so the opening state matches paging to the current car.
    /// </summary>
    void SetupRepairshop()
    {
        ShowCar(StoreManager2.instance.currentCar);
    }

    /// <summary>
    /// The cost follows the body state, while the displayed price follows health against the
    /// thresholds. A body value of 0 does nothing.
    /// </summary>
    public void RenewHealthOnClick()
    {
        if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].body != 0)
        {
            // Stays 0 for any body value other than 1 or 2.
            int cost = 0;

            if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].body == 1)
            {
                cost = Mathf.FloorToInt(MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].carPrice * MainStatic.instance.storeDB.RepairPriceZaribLevel1);
            }
            else if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].body == 2)
            {
                cost = Mathf.FloorToInt(MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].carPrice * MainStatic.instance.storeDB.RepairPriceZaribLevel2);
            }

            // When coins fall short, the store panel opens and nothing is charged.
            if (MainStatic.instance.moneySystem.CurrentCoins >= cost)
            {
                RenewHealth(cost);
            }
            else
            {
                CanvasStatic.instance.OpenStorePanel();
            }
        }
    }

    /// <summary>
    /// Charges without checking the balance, so callers must check it first. It sets body to 0 and
    /// health to 100, redraws the normal parts, saves both values under per-car keys, then
    /// refreshes every bar and price.
    /// </summary>
    void RenewHealth(int price)
    {
        // The quest manager is told about the service before the coins are taken.
        QuestManager.Instance.ServiceTheCar();
        MainStatic.instance.moneySystem.DecreaseCoins(price);

        int model = StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model;

        // Body 0 makes SetCarSprites draw the normal sprites the next time this car is shown.
        StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].body = 0;
        StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].health = 100f;

        body.sprite = MainStatic.instance.storeDB.cars[model].bodyNormal;

        if (MainStatic.instance.storeDB.cars[model].bumperSprites == null || MainStatic.instance.storeDB.cars[model].bumperSprites.Length == 0)
        {
            bumper.enabled = false;
        }
        else
        {
            bumper.enabled = true;
            // Redraws the normal parts the same way case 0 of SetCarSprites does, leaving the
            // tyres untouched.
            bumper.sprite = MainStatic.instance.storeDB.cars[model].bumperSprites[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].bumpers];
        }

        if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].spoilers == 0)
        {
            spoiler.enabled = false;
        }
        else
        {
            spoiler.enabled = true;
            spoiler.sprite = MainStatic.instance.storeDB.cars[model].spoilerSprites[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].spoilers];
        }

        // The shared health key is updated only when this car is the active one; the per-car keys
        // below are written for any car.
        if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model == StoreManager2.instance.activeModel &&
            StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].localModel == StoreManager2.instance.activeLocal)
        {
            PlayerPrefs.SetFloat("health", StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].health);
        }
        // Per-car keys join the model and local index, so model 3, local car 1 saves under
        // model3car1health.
        PlayerPrefs.SetFloat("model" + StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model + "car" + StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].localModel + "health",
                             StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].health);
        PlayerPrefs.SetInt("model" + StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model + "car" + StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].localModel + "body", 0);

        // Refreshing the bars also disables the health button and updates the renew-all total.
        SetPropertyBars(StoreManager2.instance.currentCar);
    }

    /// <summary>
    /// Index 0 is oil, 1 lent, 2 tyre and 3 sham; other values do nothing. A property already at
    /// its limit does nothing and does not open the store.
    /// </summary>
    public void RenewPropertyOnClick(int property)
    {
        switch (property)
        {
            case 0: // oil
                if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].oilProp != MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].oilLimit)
                {
                    // The balance must cover the renew price; otherwise the store panel opens.
                    if (MainStatic.instance.moneySystem.CurrentCoins >= MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].renewOilPrice)
                    {
                        RenewProperty(0);
                    }
                    else
                    {
                        CanvasStatic.instance.OpenStorePanel();
                    }
                }
                break;

            case 1: // lent
                if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].lentProp != MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].lentLimit)
                {
                    if (MainStatic.instance.moneySystem.CurrentCoins >= MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].renewLentPrice)
                    {
                        RenewProperty(1);
                    }
                    else
                    {
                        CanvasStatic.instance.OpenStorePanel();
                    }
                }
                break;

            case 2: // tyre
                if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].tyreProp != MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].tyreLimit)
                {
                    if (MainStatic.instance.moneySystem.CurrentCoins >= MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].renewTyrePrice)
                    {
                        RenewProperty(2);
                    }
                    else
                    {
                        CanvasStatic.instance.OpenStorePanel();
                    }
                }
                break;

            case 3: // sham
                if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].shamProp != MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].shamLimit)
                {
                    if (MainStatic.instance.moneySystem.CurrentCoins >= MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].renewShamPrice)
                    {
                        RenewProperty(3);
                    }
                    else
                    {
                        CanvasStatic.instance.OpenStorePanel();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Repeats the at-limit check, so RenewAll can call every index and only pending properties are
    /// charged. Each case charges the price and sets the value to the limit. It saves the value
    /// under a per-car key such as model3car1oilprop, and under the shared key for the active car.
    /// It then fills the bar and turns off the button.
    /// </summary>
    void RenewProperty(int property)
    {
        switch (property)
        {
            case 0: // oil
                if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].oilProp != MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].oilLimit)
                {
                    // Coins are taken before the value is restored, and the balance is not
                    // rechecked here.
                    MainStatic.instance.moneySystem.DecreaseCoins(MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].renewOilPrice);
                    StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].oilProp = MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].oilLimit;

                    // A car counts as active only when both its model and local index match.
                    if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model == StoreManager2.instance.activeModel &&
                        StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].localModel == StoreManager2.instance.activeLocal)
                    {
                        PlayerPrefs.SetFloat("oil", StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].oilProp);
                    }
                    PlayerPrefs.SetFloat("model" + StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model + "car" + StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].localModel + "oilprop",
                                         StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].oilProp);

                    // The value now equals the limit, so the fill is 1.
                    oilBar.fillAmount = StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].oilProp / MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].oilLimit;

                    oilRepairButton.interactable = false;
                    oilPriceText.text = string.Empty;
                }
                break;

            case 1: // lent
                if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].lentProp != MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].lentLimit)
                {
                    MainStatic.instance.moneySystem.DecreaseCoins(MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].renewLentPrice);
                    StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].lentProp = MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].lentLimit;

                    if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model == StoreManager2.instance.activeModel &&
                        StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].localModel == StoreManager2.instance.activeLocal)
                    {
                        PlayerPrefs.SetFloat("lent", StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].lentProp);
                    }
                    PlayerPrefs.SetFloat("model" + StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model + "car" + StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].localModel + "lentprop",
                                         StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].lentProp);

                    lentBar.fillAmount = StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].lentProp / MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].lentLimit;

                    lentRepairButton.interactable = false;
                    lentPriceText.text = string.Empty;
                }
                break;

            case 2: // tyre
                if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].tyreProp != MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].tyreLimit)
                {
                    MainStatic.instance.moneySystem.DecreaseCoins(MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].renewTyrePrice);
                    StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].tyreProp = MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].tyreLimit;

                    if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model == StoreManager2.instance.activeModel &&
                        StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].localModel == StoreManager2.instance.activeLocal)
                    {
                        PlayerPrefs.SetFloat("tyre", StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].tyreProp);
                    }
                    PlayerPrefs.SetFloat("model" + StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model + "car" + StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].localModel + "tyreprop",
                                         StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].tyreProp);

                    tyreBar.fillAmount = StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].tyreProp / MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].tyreLimit;

                    tyreRepairButton.interactable = false;
                    tyrePriceText.text = string.Empty;
                }
                break;

            case 3: // sham
                if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].shamProp != MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].shamLimit)
                {
                    MainStatic.instance.moneySystem.DecreaseCoins(MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].renewShamPrice);
                    StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].shamProp = MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].shamLimit;

                    if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model == StoreManager2.instance.activeModel &&
                        StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].localModel == StoreManager2.instance.activeLocal)
                    {
                        PlayerPrefs.SetFloat("sham", StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].shamProp);
                    }
                    PlayerPrefs.SetFloat("model" + StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model + "car" + StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].localModel + "shamprop",
                                         StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].shamProp);

                    shamBar.fillAmount = StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].shamProp / MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].shamLimit;

                    shamRepairButton.interactable = false;
                    shamPriceText.text = string.Empty;
                }
                break;
        }

        // Runs after any index, matching or not, so the renew-all total stays current.
        CheckRenewAll();
    }

    /// <summary>
    /// Sums the price of each pending repair using the same tests SetPropertyBars uses. Example:
    /// oil 200 and tyre 300 pending on a crashed car priced 10000, with factor 0.1, gives 1500.
    /// </summary>
    void CheckRenewAll()
    {
        int currentCar = StoreManager2.instance.currentCar;
        int model = StoreManager2.instance.savedCars[currentCar].model;

        bool willRenewAll = false;
        int amount = 0;

        if (StoreManager2.instance.savedCars[currentCar].oilProp != MainStatic.instance.storeDB.cars[model].oilLimit)
        {
            willRenewAll = true;
            amount += MainStatic.instance.storeDB.cars[model].renewOilPrice;
        }
        if (StoreManager2.instance.savedCars[currentCar].tyreProp != MainStatic.instance.storeDB.cars[model].tyreLimit)
        {
            willRenewAll = true;
            amount += MainStatic.instance.storeDB.cars[model].renewTyrePrice;
        }
        if (StoreManager2.instance.savedCars[currentCar].lentProp != MainStatic.instance.storeDB.cars[model].lentLimit)
        {
            willRenewAll = true;
            amount += MainStatic.instance.storeDB.cars[model].renewLentPrice;
        }
        if (StoreManager2.instance.savedCars[currentCar].shamProp != MainStatic.instance.storeDB.cars[model].shamLimit)
        {
            willRenewAll = true;
            amount += MainStatic.instance.storeDB.cars[model].renewShamPrice;
        }
        // Like SetPropertyBars, health under both thresholds adds only the Level2 price.
        if (StoreManager2.instance.savedCars[currentCar].health < MainStatic.instance.brokenThreshold) // is broken
        {
            willRenewAll = true;
            amount += Mathf.FloorToInt(MainStatic.instance.storeDB.cars[model].carPrice * MainStatic.instance.storeDB.RepairPriceZaribLevel2);
        }
        else if (StoreManager2.instance.savedCars[currentCar].health < MainStatic.instance.crashedThreshold) // is crashed
        {
            willRenewAll = true;
            amount += Mathf.FloorToInt(MainStatic.instance.storeDB.cars[model].carPrice * MainStatic.instance.storeDB.RepairPriceZaribLevel1);
        }

        // When nothing is pending, the button is off and its price blank.
        if (willRenewAll)
        {
            renewAllButton.interactable = true;
            // Uses the same grouping format as the single repair prices.
            renewAllPriceText.text = string.Format("{0:#,###0}", amount);
        }
        else
        {
            renewAllButton.interactable = false;
            renewAllPriceText.text = string.Empty;
        }
    }

    /// <summary>
    /// Recomputes the total instead of reading the shown text, and buys everything only when the
    /// whole total is affordable.
    /// </summary>
    public void RenewAllOnClick()
    {
        int currentCar = StoreManager2.instance.currentCar;
        int model = StoreManager2.instance.savedCars[currentCar].model;

        int amount = 0;

        // These tests must stay in step with CheckRenewAll and RenewProperty, or the checked total
        // and the actual charges will differ.
        if (StoreManager2.instance.savedCars[currentCar].oilProp != MainStatic.instance.storeDB.cars[model].oilLimit)
        {
            amount += MainStatic.instance.storeDB.cars[model].renewOilPrice;
        }
        if (StoreManager2.instance.savedCars[currentCar].tyreProp != MainStatic.instance.storeDB.cars[model].tyreLimit)
        {
            amount += MainStatic.instance.storeDB.cars[model].renewTyrePrice;
        }
        if (StoreManager2.instance.savedCars[currentCar].lentProp != MainStatic.instance.storeDB.cars[model].lentLimit)
        {
            amount += MainStatic.instance.storeDB.cars[model].renewLentPrice;
        }
        if (StoreManager2.instance.savedCars[currentCar].shamProp != MainStatic.instance.storeDB.cars[model].shamLimit)
        {
            amount += MainStatic.instance.storeDB.cars[model].renewShamPrice;
        }
        if (StoreManager2.instance.savedCars[currentCar].health < MainStatic.instance.brokenThreshold) // is broken
        {
            amount += Mathf.FloorToInt(MainStatic.instance.storeDB.cars[model].carPrice * MainStatic.instance.storeDB.RepairPriceZaribLevel2);
        }
        else if (StoreManager2.instance.savedCars[currentCar].health < MainStatic.instance.crashedThreshold) // is crashed
        {
            amount += Mathf.FloorToInt(MainStatic.instance.storeDB.cars[model].carPrice * MainStatic.instance.storeDB.RepairPriceZaribLevel1);
        }

        // An affordable total buys every pending repair; a short one buys none.
        if (MainStatic.instance.moneySystem.CurrentCoins >= amount)
        {
            RenewAll();
        }
        else
        {
            CanvasStatic.instance.OpenStorePanel();
        }
    }

    /// <summary>
    /// Properties are renewed first, so RenewHealth's closing bar refresh sees them all at their
    /// limits.
    /// </summary>
    void RenewAll()
    {
        // Indices 0 to 3 cover oil, lent, tyre and sham.
        for (int i = 0; i < 4; i++)
        {
            RenewProperty(i);
        }

        // The health cost is picked by body state: Level1 for 1 and Level2 for any other non-zero
        // value.
        if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].body != 0)
        {
            if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].body == 1)
            {
                RenewHealth(Mathf.FloorToInt(MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].carPrice * MainStatic.instance.storeDB.RepairPriceZaribLevel1));
            }
            else
            {
                RenewHealth(Mathf.FloorToInt(MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].carPrice * MainStatic.instance.storeDB.RepairPriceZaribLevel2));
            }
        }
    }
}
