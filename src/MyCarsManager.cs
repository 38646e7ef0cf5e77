/*
 * Runs the owned-cars screen of the car market. It pages through the player's saved cars held by
 * StoreManager2, draws each car's body, bumper, spoiler and tyre sprites and its four property
 * bars, and lets the player sell the shown car or browse, buy and equip accessories. Start first
 * shows the car matching StoreManager2's active model and local slot; then, if the special offer
 * manager holds an item, it works out a discounted price and opens that accessory's view. ShowCar
 * writes StoreManager2.instance.currentCar, which the accessory methods read. Ownership, equipped
 * parts and car properties are stored in PlayerPrefs under keys built from model, local slot and
 * item number.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyCarsManager : MonoBehaviour
{
    /// <summary>
    /// Handed to StoreManager2.SetCurrentTab in Start.
    /// </summary>
    public GameObject myObject;

    public RectTransform taxiParent;

    public Button bumpersButton;
    public Button spoilersButton;
    public Button tyresButton;

    public Text myCarNameLabel;

    public GameObject nextButton;
    public GameObject previousButton;

    public GameObject bumpersButtonGameObject;
    public GameObject spoilersButtonGameObject;

    /// <summary>
    /// Each fill is the car's saved property divided by its model's limit, set in SetPropertyBars.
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

    public GameObject brokenText;

    public Animator brokenAnimator;

    public Image accessoriesImage;

    public Text accessoryPriceText;

    public Button accessoryBuyButton;

    public GameObject nextAccessoryButton;
    public GameObject previousAccessoryButton;

    /// <summary>
    /// Uniform scales applied to the accessory preview after SetNativeSize; bumperPreviewScale is
    /// used for both bumper and spoiler previews, tyrePreviewScale for tyres.
    /// </summary>
    public float bumperPreviewScale;
    public float tyrePreviewScale;

    /// <summary>
    /// Index of the item in the accessory preview. The next and previous handlers step it by one,
    /// and the Show* methods hide those buttons at the first and last index, which keeps it in
    /// range.
    /// </summary>
    int currentAccessory;

    /// <summary>
    /// Category that the accessory next and previous buttons page through; each *ViewOnClick sets
    /// it.
    /// </summary>
    ShowingAccessory showingAccessory;

    public TabButtons tabButtons;

    [Header("Taxi Images")]
    public Image tyreR;
    public Image tyreL;
    public Image body;
    public Image bumper;
    public Image spoiler;

    public RectTransform buyCarsBodyTransform;
    public RectTransform buyCarsBumperTransform;
    public RectTransform buyCarsSpoilerTransform;

    [Header("Special Offer")]
    public GameObject offerLabel;
    public Text offerText;

    /// <summary>
    /// Set by SetOffer in Start and cleared when the offered item is bought here, so the offer
    /// label stops appearing for the rest of the scene.
    /// </summary>
    bool isInOffer;

    // one of the following are in offer
    int offerItem;
    /// <summary>
    /// Discounted price worked out in Start. The *ButtonOnClick methods charge it instead of the
    /// catalogue price when the clicked item is the offer item.
    /// </summary>
    int offerPrice;

    /// <summary>
    /// Model of the car shown when Start ran. Bumper and spoiler offers match only this model;
    /// ShowTyre doesn't compare it, so a tyre offer shows on any car.
    /// </summary>
    int offerModel;

    private void Awake()
    {
        // Start and every later method reach through MainStatic.instance. When it doesn't exist,
        // this loads CarMarketScene through the project's SceneManager and stops here.
        if (!MainStatic.instance)
        {
            SceneManager.LoadGame("CarMarketScene");
            enabled = false; // so Start does not run before the load
            return;
        }
    }

    void Start()
    {
        StoreManager2.instance.SetCurrentTab(myObject);
        StoreManager2.instance.SetupNormalBackground();
        // Must run before the offer setup, because offerModel is read from savedCars[currentCar]
        // and ShowCar is what sets currentCar.
        GoToActivatedCar();

        // set offers
        if (MainStatic.instance.specialOfferManager.itemNumber != -1)
        {
            // lets setup our offer
            offerModel = StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model;

            // currentOffer is compared with the OfferableObject values cast to int, so exactly one
            // of these branches or none runs.
            if (MainStatic.instance.specialOfferManager.currentOffer == (int)OfferableObject.Bumper)
            {
                // offer is bumper
                SetOffer();
                // Discounted price, floored to whole coins. A bumper priced 2000 with
                // discountAmount 0.25 costs 2000 * 0.75 = 1500; one priced 999 with 0.3 gives
                // 699.3, floored to 699.
                offerPrice = Mathf.FloorToInt(
                    MainStatic.instance.storeDB.cars[offerModel].bumperPrices[offerItem] * (1 - MainStatic.instance.specialOfferManager.discountAmount));
                // "{0:#,###0}" groups thousands, so 1500 prints as "1,500" with the culture's
                // separator, and 0 still prints as "0".
                offerText.text = "ﻪﻜﺳ " + string.Format("{0:#,###0}", offerPrice);
                // Opens the preview on the offered item rather than the equipped one, so the offer
                // label and the discounted buy button appear at once.
                BumperViewOnClick(offerItem);
            }
            else if (MainStatic.instance.specialOfferManager.currentOffer == (int)OfferableObject.Spoiler)
            {
                // offer is spoiler
                SetOffer();
                offerPrice = Mathf.FloorToInt(
                    MainStatic.instance.storeDB.cars[offerModel].spoilerPrices[offerItem] * (1 - MainStatic.instance.specialOfferManager.discountAmount));
                offerText.text = "ﻪﻜﺳ " + string.Format("{0:#,###0}", offerPrice);
                SpoilerViewOnClick(offerItem);
            }
            else if (MainStatic.instance.specialOfferManager.currentOffer == (int)OfferableObject.Tyre)
            {
                // offer is tyre
                SetOffer();
                offerPrice = Mathf.FloorToInt(
                    MainStatic.instance.storeDB.tyres[offerItem].price * (1 - MainStatic.instance.specialOfferManager.discountAmount));
                offerText.text = "ﻪﻜﺳ " + string.Format("{0:#,###0}", offerPrice);
                TyreViewOnClick(offerItem);
            }
        }
        else
        {
            isInOffer = false;
        }
    }

    /// <summary>
    /// Called before each price line because those lines index the catalogue with offerItem.
    /// </summary>
    private void SetOffer()
    {
        isInOffer = true;
        offerItem = MainStatic.instance.specialOfferManager.itemNumber;
    }

    #region Button Functions

    /// <summary>
    /// The tab buttons each load a market scene through SceneManager.LoadMarketScene with that
    /// scene's number.
    /// </summary>
    public void RepairshopOnClick()
    {
        SceneManager.LoadMarketScene(SceneManager.repairsSceneNumber);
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

    #endregion

    #region Cars Functions

    /// <summary>
    /// Shows saved car num. SetCarSprites, SetPropertyBars and ActivateCar clamp num, but
    /// currentCar, SetBrokenText and the name lookup use it as given. Callers keep it in range
    /// through the next and previous buttons, which this method hides at the list ends.
    /// </summary>
    void ShowCar(int num)
    {
        // Written first because the *ViewOnClick methods called below read the car through
        // currentCar, not through num.
        StoreManager2.instance.currentCar = num;

        // activate this car
        ActivateCar(num);

        // replace the sprites
        SetCarSprites(num);

        // set propert bars
        SetPropertyBars(num);

        // set the broken text
        SetBrokenText(num);

        // set the car name
        myCarNameLabel.text = MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[num].model].name;

        // viewing options
        int option = 0;

        // bumper
        if(MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[num].model].bumperSprites != null
            && MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[num].model].bumperSprites.Length > 0)
        {
            bumpersButtonGameObject.SetActive(true);
            // option picks the first accessory tab: 1 when the model has bumper sprites, else 2
            // when it has spoiler sprites, else 3 for tyres. For a model with no bumper sprites
            // but some spoiler sprites, option ends as 2 and the spoiler view opens.
            option = 1;
        }
        else
        {
            bumpersButtonGameObject.SetActive(false);
        }

        // spoiler
        if (MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[num].model].spoilerSprites != null
            && MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[num].model].spoilerSprites.Length > 0)
        {
            // Keeps bumpers first when the model has both kinds.
            if(option == 0)
            {
                option = 2;
            }

            spoilersButtonGameObject.SetActive(true);
        }
        else
        {
            spoilersButtonGameObject.SetActive(false);
        }
        if (option == 0)
        {
            option = 3;
        }

        // Set the initial view
        switch (option)
        {
            case 1:
                // bumper
                BumperViewOnClick();
                break;
            case 2:
                // spoiler
                SpoilerViewOnClick();
                break;
            default:
                // tyre
                TyreViewOnClick();
                break;
        }

        // Hides next on the last saved car and previous on the first, so the next and previous
        // handlers never step past the list.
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
    /// Body index 0 uses the normal sprites, 1 the crashed ones, and 2 the broken body with bumper
    /// and spoiler hidden. The tyre sprite is set for every body state.
    /// </summary>
    void SetCarSprites(int num)
    {
        num = Mathf.Clamp(num, 0, StoreManager2.instance.savedCars.Count - 1);

        int model = StoreManager2.instance.savedCars[num].model;

        // The pivot always comes from the normal body sprite, whichever body state is drawn, so
        // the crashed and broken bodies line up with the same placement.
        _SetCarSpritePivot(MainStatic.instance.storeDB.cars[model].bodyNormal);

        switch (StoreManager2.instance.savedCars[num].body)
        {
            case 0:
                body.sprite = MainStatic.instance.storeDB.cars[model].bodyNormal;

                // The bumper shows whenever the model has bumper sprites, including index 0. The
                // spoiler below treats index 0 as no spoiler and hides it.
                if (MainStatic.instance.storeDB.cars[model].bumperSprites == null ||
                    MainStatic.instance.storeDB.cars[model].bumperSprites.Length == 0)
                {
                    bumper.enabled = false;
                }
                else
                {
                    bumper.enabled = true;
                    bumper.sprite = MainStatic.instance.storeDB.cars[model].bumperSprites[StoreManager2.instance.savedCars[num].bumpers];
                }
                if (StoreManager2.instance.savedCars[num].spoilers == 0)
                {
                    spoiler.enabled = false;
                }
                else
                {
                    spoiler.enabled = true;
                    spoiler.sprite = MainStatic.instance.storeDB.cars[model].spoilerSprites[StoreManager2.instance.savedCars[num].spoilers];
                }
                break;
            case 1:
                body.sprite = MainStatic.instance.storeDB.cars[model].bodyCrashed;

                if (MainStatic.instance.storeDB.cars[model].bumperSprites == null ||
                    MainStatic.instance.storeDB.cars[model].bumperSprites.Length == 0)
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
            case 2:
                body.sprite = MainStatic.instance.storeDB.cars[model].bodyBroken;

                bumper.enabled = false;
                spoiler.enabled = false;
                break;
        }

        tyreR.sprite = MainStatic.instance.storeDB.tyres[StoreManager2.instance.savedCars[num].tyres].sprite;
        tyreL.sprite = MainStatic.instance.storeDB.tyres[StoreManager2.instance.savedCars[num].tyres].sprite;
    }

    /// <summary>
    /// Turns the sprite's pixel pivot into the normalized 0..1 pivot a RectTransform uses, and
    /// gives it to the body, bumper and spoiler transforms so the parts stay aligned. A 200 by 100
    /// pixel sprite with its pivot at (50, 25) gives (0.25, 0.25).
    /// </summary>
    void _SetCarSpritePivot(Sprite sprite)
    {
        // bounds.size is in world units, and multiplying by pixelsPerUnit turns it back into
        // pixels to match sprite.pivot.
        Vector2 _spriteSize = sprite.bounds.size * sprite.pixelsPerUnit;  // the size in pixels of the sprite
        Vector2 _pivotPixel = sprite.pivot;     // exemple (12, 24), this value is the position in pixel of the pivot from the bottom left!

        // Normalize
        Vector2 normalizeSize = new Vector2(_pivotPixel.x / _spriteSize.x, _pivotPixel.y / _spriteSize.y);

        buyCarsBodyTransform.pivot = normalizeSize;
        buyCarsBumperTransform.pivot = normalizeSize;
        buyCarsSpoilerTransform.pivot = normalizeSize;
    }

    void SetPropertyBars(int num)
    {
        num = Mathf.Clamp(num, 0, StoreManager2.instance.savedCars.Count - 1);
        // The property is a float (ActivateCar stores it with SetFloat), so the ratio is
        // fractional: oilProp 30 with oilLimit 60 fills half the bar. Image clamps fillAmount to
        // 0..1.
        oilBar.fillAmount = StoreManager2.instance.savedCars[num].oilProp /
                            MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[num].model].oilLimit;
        tyreBar.fillAmount = StoreManager2.instance.savedCars[num].tyreProp /
                            MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[num].model].tyreLimit;
        lentBar.fillAmount = StoreManager2.instance.savedCars[num].lentProp /
                            MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[num].model].lentLimit;
        shamBar.fillAmount = StoreManager2.instance.savedCars[num].shamProp /
                            MainStatic.instance.storeDB.cars[StoreManager2.instance.savedCars[num].model].shamLimit;
    }

    void SetBrokenText(int num)
    {
        // Body index 2 is the broken state, the same one SetCarSprites draws with bodyBroken.
        if (StoreManager2.instance.savedCars[num].body == 2)
        {
            brokenText.SetActive(true);
        }
        else
        {
            brokenText.SetActive(false);
        }
    }

    /// <summary>
    /// Makes the car the active one in two places: PlayerPrefs gets its identifiers and four
    /// properties plus health, and StoreManager2 gets activeModel and activeLocal, which
    /// GoToActivatedCar matches on the next Start.
    /// </summary>
    public void ActivateCar(int num)
    {
        num = Mathf.Clamp(num, 0, StoreManager2.instance.savedCars.Count - 1);

        PlayerPrefs.SetInt("activemodel", StoreManager2.instance.savedCars[num].model);
        PlayerPrefs.SetInt("activelocal", StoreManager2.instance.savedCars[num].localModel);
        PlayerPrefs.SetFloat("health", StoreManager2.instance.savedCars[num].health);
        PlayerPrefs.SetFloat("oil", StoreManager2.instance.savedCars[num].oilProp);
        PlayerPrefs.SetFloat("tyre", StoreManager2.instance.savedCars[num].tyreProp);
        PlayerPrefs.SetFloat("lent", StoreManager2.instance.savedCars[num].lentProp);
        PlayerPrefs.SetFloat("sham", StoreManager2.instance.savedCars[num].shamProp);

        StoreManager2.instance.activeModel = StoreManager2.instance.savedCars[num].model;
        StoreManager2.instance.activeLocal = StoreManager2.instance.savedCars[num].localModel;
    }

    /// <summary>
    /// Finds the saved car whose model and local slot equal the active pair and shows it. If none
    /// matches, ShowCar isn't called, and currentCar and the views keep their earlier values.
    /// </summary>
    void GoToActivatedCar()
    {
        for (int i = 0; i < StoreManager2.instance.savedCars.Count; i++)
        {
            if (StoreManager2.instance.savedCars[i].model == StoreManager2.instance.activeModel
                && StoreManager2.instance.savedCars[i].localModel == StoreManager2.instance.activeLocal)
            {
                ShowCar(i);
                break;
            }
        }
    }

    /// <summary>
    /// No bounds check here; ShowCar hides this button on the last car and the previous button on
    /// the first.
    /// </summary>
    public void NextCarButtonOnClick()
    {
        ShowCar(StoreManager2.instance.currentCar + 1);
    }

    public void PreviousCarButtonOnClick()
    {
        ShowCar(StoreManager2.instance.currentCar - 1);
    }

    public void DeleteCarOnClick()
    {
        // The last remaining car can't be sold; the dialog only offers OK, and DoNothing is its
        // callback.
        if (StoreManager2.instance.savedCars.Count == 1)
        {
            MainStatic.instance.dialogue.OpenDialogueOK("ﺪﻴﻧﺍﻮﺗ ﻰﻤﻧ ﺎﻤﺷ\nﺪﻴﺷﻭﺮﻔﺑ ﺍﺭ ﻥﺎﺘﻳﺎﻫ ﻦﻴﺷﺎﻣ ﻪﻤﻫ", DoNothing);
            return;
        }

        int price = 0;

        // Sale price is a tenth of the car's price, reduced by a repair factor depending on the
        // body state: 0 is new, 1 is crashed, 2 is destroyed. For example, with carPrice 50000 and
        // a factor of 0.2, the price is 5000 * 0.8, floored to 4000. A new car gets the
        // plain tenth, 5000.
        if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].body == 2) // if destroyed
        {
            price = Mathf.FloorToInt(MainStatic.instance.storeDB.cars[
                StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].carPrice / 10 * (1 - MainStatic.instance.storeDB.RepairPriceZaribLevel2));
        }
        else if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].body == 1) // if crashed
        {
            price = Mathf.FloorToInt(MainStatic.instance.storeDB.cars[
                StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].carPrice / 10 * (1 - MainStatic.instance.storeDB.RepairPriceZaribLevel1));
        }
        else if (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].body == 0) // if it's new
        {
            price = Mathf.FloorToInt(MainStatic.instance.storeDB.cars[
                StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model].carPrice / 10);
        }

        // The sale happens only in DeleteCar, which the yes/no dialog calls with the price worked
        // out here. If the body index is none of 0, 1 or 2, the price stays 0.
        MainStatic.instance.dialogue.OpenDialogueYesNo(" ﺎﺑ ﻦﻴﺷﺎﻣ ﻦﻳﺍ ﺵﻭﺮﻓ ﻪﺑ ﻞﻳﺎﻣ ﺎﻳﺁ\n ؟ﺪﻴﺘﺴﻫ ﻪﻜﺳ " + string.Format("{0:#,###0}", price),
            DeleteCar, price);
    }

    /// <summary>
    /// Pays the player, then closes the gap left by the sold car in both stores: the PlayerPrefs
    /// records of that model's later slots move down one, and so do the in-memory localModel
    /// values. Ownership flags ("hasbought" keys) are kept per model or per tyre, so they aren't
    /// touched.
    /// </summary>
    void DeleteCar(int price)
    {
        // add money
        MainStatic.instance.moneySystem.AddCoins(price, CoinEarnedMethod.InGame);

        // remove the data
        int model = StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model;

        // numberOfCars[model] is the model's slot count. After the decrement it is also the index
        // of the now-unused top slot.
        StoreManager2.instance.numberOfCars[model]--;

        int localModel = StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].localModel;

        PlayerPrefs.SetInt("numberOfCars" + model, StoreManager2.instance.numberOfCars[model]);

        // Shifts every later slot down by one. With three cars of a model in slots 0, 1 and 2,
        // selling slot 0 drops the count to 2, the loop copies slot 1 to 0 and slot 2 to 1, and
        // the keys of slot 2 are deleted below.
        for (int i = localModel; i < StoreManager2.instance.numberOfCars[model]; i++)
        {
            int b = PlayerPrefs.GetInt("model" + model + "car" + (i + 1) + "body");
            PlayerPrefs.SetInt("model" + model + "car" + (i) + "body", b);
            b = PlayerPrefs.GetInt("model" + model + "car" + (i + 1) + "bumpers");
            PlayerPrefs.SetInt("model" + model + "car" + (i) + "bumpers", b);
            b = PlayerPrefs.GetInt("model" + model + "car" + (i + 1) + "spoilers");
            PlayerPrefs.SetInt("model" + model + "car" + (i) + "spoilers", b);
            b = PlayerPrefs.GetInt("model" + model + "car" + (i + 1) + "tyres");
            PlayerPrefs.SetInt("model" + model + "car" + (i) + "tyres", b);

            float b2 = PlayerPrefs.GetFloat("model" + model + "car" + (i + 1) + "health");
            PlayerPrefs.SetFloat("model" + model + "car" + (i) + "health", b2);
            b2 = PlayerPrefs.GetFloat("model" + model + "car" + (i + 1) + "oilprop");
            PlayerPrefs.SetFloat("model" + model + "car" + (i) + "oilprop", b2);
            b2 = PlayerPrefs.GetFloat("model" + model + "car" + (i + 1) + "tyreprop");
            PlayerPrefs.SetFloat("model" + model + "car" + (i) + "tyreprop", b2);
            b2 = PlayerPrefs.GetFloat("model" + model + "car" + (i + 1) + "lentprop");
            PlayerPrefs.SetFloat("model" + model + "car" + (i) + "lentprop", b2);
            b2 = PlayerPrefs.GetFloat("model" + model + "car" + (i + 1) + "shamprop");
            PlayerPrefs.SetFloat("model" + model + "car" + (i) + "shamprop", b2);
        }

        localModel = StoreManager2.instance.numberOfCars[model];

        PlayerPrefs.DeleteKey("model" + model + "car" + localModel + "body");
        PlayerPrefs.DeleteKey("model" + model + "car" + localModel + "bumpers");
        PlayerPrefs.DeleteKey("model" + model + "car" + localModel + "spoilers");
        PlayerPrefs.DeleteKey("model" + model + "car" + localModel + "tyres");

        PlayerPrefs.DeleteKey("model" + model + "car" + localModel + "health");
        PlayerPrefs.DeleteKey("model" + model + "car" + localModel + "oilprop");
        PlayerPrefs.DeleteKey("model" + model + "car" + localModel + "tyreprop");
        PlayerPrefs.DeleteKey("model" + model + "car" + localModel + "lentprop");
        PlayerPrefs.DeleteKey("model" + model + "car" + localModel + "shamprop");

        // Flushes the shifted and deleted keys to disk together with the new count.
        PlayerPrefs.Save();

        int temp = StoreManager2.instance.currentCar;

        // When the sold car is last in the list, currentCar steps back so it stays a valid index
        // after RemoveAt. Otherwise the same index now points at the car that followed.
        if (StoreManager2.instance.currentCar == StoreManager2.instance.savedCars.Count - 1)
        {
            StoreManager2.instance.currentCar--;
        }
        // Read before RemoveAt, because the localModel variable above now holds the top slot
        // instead.
        int soldSlot = StoreManager2.instance.savedCars[temp].localModel;
        StoreManager2.instance.savedCars.RemoveAt(temp);

        // The later cars of the sold car's model follow their saved data down one slot.
        foreach (SavedCarProperties car in StoreManager2.instance.savedCars)
        {
            if (car.model == model && car.localModel > soldSlot)
                car.localModel--;
        }

        ShowCar(StoreManager2.instance.currentCar);
    }

    void DoNothing()
    {
    }

    #endregion

    #region Bumper-Spoiler stufe

    /// <summary>
    /// The parameterless view methods start on the accessory the car has equipped; the overloads
    /// taking itemNumber start on a given item, which Start uses for offers. In each, the open
    /// tab's button is made non-interactable and the other two interactable.
    /// </summary>
    public void BumperViewOnClick()
    {
        bumpersButton.interactable = false;
        spoilersButton.interactable = true;
        tyresButton.interactable = true;

        showingAccessory = ShowingAccessory.Bumper;
        currentAccessory = StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].bumpers;
        ShowAccessory(ShowingAccessory.Bumper, currentAccessory);
        
    }

    public void BumperViewOnClick(int itemNumber)
    {
        bumpersButton.interactable = false;
        spoilersButton.interactable = true;
        tyresButton.interactable = true;

        showingAccessory = ShowingAccessory.Bumper;
        currentAccessory = itemNumber;
        ShowAccessory(ShowingAccessory.Bumper, currentAccessory);
    }

    public void SpoilerViewOnClick()
    {
        bumpersButton.interactable = true;
        spoilersButton.interactable = false;
        tyresButton.interactable = true;

        showingAccessory = ShowingAccessory.Spoiler;
        currentAccessory = StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].spoilers;
        ShowAccessory(ShowingAccessory.Spoiler, currentAccessory);
        
    }

    public void SpoilerViewOnClick(int itemNumber)
    {
        bumpersButton.interactable = true;
        spoilersButton.interactable = false;
        tyresButton.interactable = true;

        showingAccessory = ShowingAccessory.Spoiler;
        currentAccessory = itemNumber;
        ShowAccessory(ShowingAccessory.Spoiler, currentAccessory);
    }

    public void TyreViewOnClick()
    {
        bumpersButton.interactable = true;
        spoilersButton.interactable = true;
        tyresButton.interactable = false;

        showingAccessory = ShowingAccessory.Tyre;
        currentAccessory = StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].tyres;
        ShowAccessory(ShowingAccessory.Tyre, currentAccessory);
    }

    public void TyreViewOnClick(int itemNumber)
    {
        bumpersButton.interactable = true;
        spoilersButton.interactable = true;
        tyresButton.interactable = false;

        showingAccessory = ShowingAccessory.Tyre;
        currentAccessory = itemNumber;
        ShowAccessory(ShowingAccessory.Tyre, currentAccessory);
    }

    void ShowAccessory(ShowingAccessory acc, int num)
    {
        switch (acc)
        {
            case ShowingAccessory.Bumper:
                ShowBumper(num);
                break;
            case ShowingAccessory.Spoiler:
                ShowSpoiler(num);
                break;
            case ShowingAccessory.Tyre:
                ShowTyre(num);
                break;
        }
    }

    #region bumpers
    /// <summary>
    /// Shows bumper num of the current car's model. Item 0 is marked bought the first time it is
    /// viewed, so it is always free. An unbought item gets a buy button bound to this item; an
    /// owned item is equipped at once by SetBumper, so browsing owned bumpers changes the car.
    /// </summary>
    void ShowBumper(int num)
    {
        int model = StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model;

        // When the model has no bumper previews, the preview image is hidden.
        if(MainStatic.instance.storeDB.cars[model].bumperPreviews == null
            || MainStatic.instance.storeDB.cars[model].bumperPreviews.Length == 0)
        {
            accessoriesImage.enabled = false;
        }
        else
        {
            accessoriesImage.sprite = MainStatic.instance.storeDB.cars[model].bumperPreviews[num];
            accessoriesImage.enabled = true;
            accessoriesImage.SetNativeSize();
            accessoriesImage.transform.localScale = new Vector3(bumperPreviewScale, bumperPreviewScale, 1);
        }

        int hasbought = PlayerPrefs.GetInt("model" + model + "bumper" + num + "hasbought", 0);

        if (num == 0 && hasbought == 0)
        {
            PlayerPrefs.SetInt("model" + model + "bumper" + num + "hasbought", 1);
            hasbought = 1;
        }

        bool isOfferItem = false;

        // The offer label appears only when the offer is still open in this scene and it is a
        // bumper offer for this item on the model that Start recorded.
        if(isInOffer && num == offerItem && model == offerModel &&
            MainStatic.instance.specialOfferManager.currentOffer == (int)OfferableObject.Bumper)
        {
            offerLabel.SetActive(true);
            isOfferItem = true;
        }
        else
        {
            if (offerLabel.activeSelf)
            {
                offerLabel.SetActive(false);
            }
        }

        if (hasbought == 0)
        {
            accessoryBuyButton.gameObject.SetActive(true);
            accessoryPriceText.text = "ﻪﻜﺳ " + string.Format("{0:#,###0}", 
                MainStatic.instance.storeDB.cars[model].bumperPrices[num]);
            // The one buy button serves every item and category, so old listeners are cleared
            // first; otherwise one click would run several earlier purchases. The lambda captures
            // this call's num and isOfferItem.
            accessoryBuyButton.onClick.RemoveAllListeners();
            accessoryBuyButton.onClick.AddListener(() => BumperButtonOnClick(num, isOfferItem));
        }
        else
        {
            accessoryBuyButton.gameObject.SetActive(false);
            SetBumper(num);
        }

        if(num == MainStatic.instance.storeDB.cars[model].bumperPreviews.Length - 1)
        {
            nextAccessoryButton.SetActive(false);
        }
        else
        {
            nextAccessoryButton.SetActive(true);
        }

        if(num == 0)
        {
            previousAccessoryButton.SetActive(false);
        }
        else
        {
            previousAccessoryButton.SetActive(true);
        }
    }

    /// <summary>
    /// Charges offerPrice for the offer item and the catalogue price otherwise. Equal coins are
    /// enough: 1500 coins buy a 1500 item. When coins are short, the store panel opens and nothing
    /// is bought.
    /// </summary>
    public void BumperButtonOnClick(int num, bool isOfferItem)
    {
        int model = StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model;

        int price = MainStatic.instance.storeDB.cars[model].bumperPrices[num];

        if (isOfferItem)
        {
            price = offerPrice;
        }

        if (MainStatic.instance.moneySystem.CurrentCoins >= price)
        {
            BuyBumper(num, price, isOfferItem);
        }
        else
        {
            CanvasStatic.instance.OpenStorePanel();
        }
    }

    /// <summary>
    /// Ends the offer both in the shared offer manager and in this scene, counts the purchase for
    /// quests and stats, takes the coins, records ownership for the model and equips the item.
    /// </summary>
    void BuyBumper(int num, int price, bool isOfferItem)
    {
        if (isOfferItem)
        {
            MainStatic.instance.specialOfferManager.EndOffer();
            isInOffer = false;
        }

        int model = StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model;

        QuestManager.Instance.BuySomethingFromStore();
        MainStatic.instance.statsManager.AddItemsBought(1);

        MainStatic.instance.moneySystem.DecreaseCoins(price);

        accessoryBuyButton.gameObject.SetActive(false);

        PlayerPrefs.SetInt("model" + model + "bumper" + num + "hasbought", 1);

        SetBumper(num);
    }

    /// <summary>
    /// Equips bumper num on the current car: the shown sprite follows the body state, and the
    /// choice is saved in memory and under the car's slot key. On a broken body (index 2) the
    /// bumper stays hidden and the broken animator gets its "Buzz" trigger, but the choice is still
    /// saved.
    /// </summary>
    void SetBumper(int num)
    {
        int model = StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model;

        switch (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].body)
        {
            case 0:
                if (MainStatic.instance.storeDB.cars[model].bumperSprites == null ||
                    MainStatic.instance.storeDB.cars[model].bumperSprites.Length == 0)
                {
                    bumper.enabled = false;
                }
                else
                {
                    bumper.enabled = true;
                    bumper.sprite = MainStatic.instance.storeDB.cars[model].bumperSprites[num];
                }
                break;
            case 1:
                if (MainStatic.instance.storeDB.cars[model].bumperSprites == null ||
                    MainStatic.instance.storeDB.cars[model].bumperSprites.Length == 0)
                {
                    bumper.enabled = false;
                }
                else
                {
                    bumper.enabled = true;
                    bumper.sprite = MainStatic.instance.storeDB.cars[model].bumperCrashedSprites[num];
                }
                break;
            case 2:
                bumper.enabled = false;
                brokenAnimator.SetTrigger("Buzz");
                break;
        }

        StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].bumpers = num;

        PlayerPrefs.SetInt("model" + model + "car" +
            StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].localModel + "bumpers", num);
    }

    #endregion

    #region spoilers

    /// <summary>
    /// Follows ShowBumper, except that the previews are used without an emptiness check and are
    /// scaled by bumperPreviewScale. Spoiler 0 is free and stands for no spoiler, as SetSpoiler
    /// hides it.
    /// </summary>
    void ShowSpoiler(int num)
    {
        int model = StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model;

        accessoriesImage.sprite = MainStatic.instance.storeDB.cars[model].spoilerPreviews[num];
        accessoriesImage.SetNativeSize();
        accessoriesImage.transform.localScale = new Vector3(bumperPreviewScale, bumperPreviewScale, 1);

        int hasbought = PlayerPrefs.GetInt("model" + model + "spoiler" + num + "hasbought", 0);

        if (num == 0 && hasbought == 0)
        {
            PlayerPrefs.SetInt("model" + model + "spoiler" + num + "hasbought", 1);
            hasbought = 1;
        }

        bool isOfferItem = false;

        if (isInOffer && num == offerItem && model == offerModel &&
            MainStatic.instance.specialOfferManager.currentOffer == (int)OfferableObject.Spoiler)
        {
            offerLabel.SetActive(true);
            isOfferItem = true;
        }
        else
        {
            if (offerLabel.activeSelf)
            {
                offerLabel.SetActive(false);
            }
        }

        if (hasbought == 0)
        {
            accessoryBuyButton.gameObject.SetActive(true);
            accessoryPriceText.text = "ﻪﻜﺳ " + string.Format("{0:#,###0}",
                MainStatic.instance.storeDB.cars[model].spoilerPrices[num]);
            accessoryBuyButton.onClick.RemoveAllListeners();
            accessoryBuyButton.onClick.AddListener(() => SpoilerButtonOnClick(num, isOfferItem));
        }
        else
        {
            accessoryBuyButton.gameObject.SetActive(false);
            SetSpoiler(num);
        }

        if (num == MainStatic.instance.storeDB.cars[model].spoilerPreviews.Length - 1)
        {
            nextAccessoryButton.SetActive(false);
        }
        else
        {
            nextAccessoryButton.SetActive(true);
        }

        if (num == 0)
        {
            previousAccessoryButton.SetActive(false);
        }
        else
        {
            previousAccessoryButton.SetActive(true);
        }
    }

    /// <summary>
    /// Same price and coin rules as BumperButtonOnClick, with the spoiler price list.
    /// </summary>
    public void SpoilerButtonOnClick(int num, bool isOfferItem)
    {
        int model = StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model;

        int price = MainStatic.instance.storeDB.cars[model].spoilerPrices[num];

        if (isOfferItem)
        {
            price = offerPrice;
        }

        if (MainStatic.instance.moneySystem.CurrentCoins >= price)
        {
            BuySpoiler(num, price, isOfferItem);
        }
        else
        {
            CanvasStatic.instance.OpenStorePanel();
        }
    }

    /// <summary>
    /// Same order as BuyBumper: end the offer, count the purchase, take the coins, store ownership
    /// and equip.
    /// </summary>
    void BuySpoiler(int num, int price, bool isOfferItem)
    {
        if (isOfferItem)
        {
            MainStatic.instance.specialOfferManager.EndOffer();
            isInOffer = false;
        }

        int model = StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model;

        QuestManager.Instance.BuySomethingFromStore();
        MainStatic.instance.statsManager.AddItemsBought(1);

        MainStatic.instance.moneySystem.DecreaseCoins(price);

        accessoryBuyButton.gameObject.SetActive(false);

        PlayerPrefs.SetInt("model" + model + "spoiler" + num + "hasbought", 1);

        SetSpoiler(num);
    }

    /// <summary>
    /// Index 0 hides the spoiler on the normal and crashed bodies; on a broken body the spoiler is
    /// always hidden and "Buzz" is triggered. The choice is saved either way.
    /// </summary>
    void SetSpoiler(int num)
    {
        int model = StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model;

        switch (StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].body)
        {
            case 0:
                if (num == 0)
                {
                    spoiler.enabled = false;
                }
                else
                {
                    spoiler.enabled = true;
                    spoiler.sprite = MainStatic.instance.storeDB.cars[model].spoilerSprites[num];
                }
                break;
            case 1:
                if (num == 0)
                {
                    spoiler.enabled = false;
                }
                else
                {
                    spoiler.enabled = true;
                    spoiler.sprite = MainStatic.instance.storeDB.cars[model].spoilerCrashedSprites[num];
                }
                break;
            case 2:
                spoiler.enabled = false;
                brokenAnimator.SetTrigger("Buzz");
                break;
        }

        StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].spoilers = num;

        PlayerPrefs.SetInt("model" + model  + "car" +
            StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].localModel + "spoilers", num);
    }

    #endregion

    #region tyres

    /// <summary>
    /// Tyres come from one catalogue shared by every model, and their ownership key carries no
    /// model, so a tyre bought once is owned for every car. Tyre 0 is free, as with the other
    /// parts.
    /// </summary>
    void ShowTyre(int num)
    {
        accessoriesImage.sprite = MainStatic.instance.storeDB.tyres[num].sprite;
        accessoriesImage.SetNativeSize();
        accessoriesImage.transform.localScale = new Vector3(tyrePreviewScale, tyrePreviewScale, 1);
        int hasbought = PlayerPrefs.GetInt("tyre" + num + "hasbought", 0);

        if (num == 0 && hasbought == 0)
        {
            PlayerPrefs.SetInt("tyre" + num + "hasbought", 1);
            hasbought = 1;
        }

        bool isOfferItem = false;

        // A tyre offer matches on the item number alone, with no model check.
        if (isInOffer && num == offerItem && MainStatic.instance.specialOfferManager.currentOffer == (int)OfferableObject.Tyre)
        {
            offerLabel.SetActive(true);
            isOfferItem = true;
        }
        else
        {
            if (offerLabel.activeSelf)
            {
                offerLabel.SetActive(false);
            }
        }

        if (hasbought == 0)
        {
            accessoryBuyButton.gameObject.SetActive(true);
            accessoryPriceText.text = "ﻪﻜﺳ " + string.Format("{0:#,###0}", MainStatic.instance.storeDB.tyres[num].price);
            accessoryBuyButton.onClick.RemoveAllListeners();
            accessoryBuyButton.onClick.AddListener(() => TyreButtonOnClick(num, isOfferItem));
        }
        else
        {
            accessoryBuyButton.gameObject.SetActive(false);
            SetTyre(num);
        }

        // The last index is taken from the shared tyre catalogue, not from the car's model.
        if (num == MainStatic.instance.storeDB.tyres.Length - 1)
        {
            nextAccessoryButton.SetActive(false);
        }
        else
        {
            nextAccessoryButton.SetActive(true);
        }

        if (num == 0)
        {
            previousAccessoryButton.SetActive(false);
        }
        else
        {
            previousAccessoryButton.SetActive(true);
        }
    }

    /// <summary>
    /// Same rules as the other buy handlers, with the tyre's catalogue price.
    /// </summary>
    public void TyreButtonOnClick(int num, bool isOfferItem)
    {
        int price = MainStatic.instance.storeDB.tyres[num].price;

        if (isOfferItem)
        {
            price = offerPrice;
        }

        if (MainStatic.instance.moneySystem.CurrentCoins >= price)
        {
            BuyTyre(num, price, isOfferItem);
        }
        else
        {
            CanvasStatic.instance.OpenStorePanel();
        }
    }

    /// <summary>
    /// Same order as the other purchases, but ownership is stored under the tyre-only key.
    /// </summary>
    void BuyTyre(int num, int price, bool isOfferItem)
    {
        if (isOfferItem)
        {
            MainStatic.instance.specialOfferManager.EndOffer();
            isInOffer = false;
        }

        QuestManager.Instance.BuySomethingFromStore();
        MainStatic.instance.statsManager.AddItemsBought(1);

        MainStatic.instance.moneySystem.DecreaseCoins(price);

        accessoryBuyButton.gameObject.SetActive(false);

        PlayerPrefs.SetInt("tyre" + num + "hasbought", 1);

        SetTyre(num);
    }

    /// <summary>
    /// Puts the same sprite on both wheels and saves the choice under the current car's model and
    /// slot, whatever the body state.
    /// </summary>
    void SetTyre(int num)
    {
        tyreR.sprite = MainStatic.instance.storeDB.tyres[num].sprite;
        tyreL.sprite = MainStatic.instance.storeDB.tyres[num].sprite;

        StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].tyres = num;

        PlayerPrefs.SetInt("model" + StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].model +
            "car" + StoreManager2.instance.savedCars[StoreManager2.instance.currentCar].localModel + "tyres", num);
    }

    #endregion

    /// <summary>
    /// Relies on ShowBumper, ShowSpoiler and ShowTyre hiding the next and previous buttons at the
    /// ends of the list being browsed.
    /// </summary>
    public void AccessoriesNextOnClick()
    {
        currentAccessory++;
        ShowAccessory(showingAccessory, currentAccessory);
    }

    public void AccessoriesPreviousOnClick()
    {
        currentAccessory--;
        ShowAccessory(showingAccessory, currentAccessory);
    }

    #endregion

    #region special

    /// <summary>
    /// Loads the scene by name through Application.LoadLevel, not through the SceneManager wrappers
    /// used by the tabs.
    /// </summary>
    public void OpenEmptySceneOnClick()
    {
        Application.LoadLevel("CarMarketSceneEmpty");
    }

    #endregion
}
