/*
 * Tracks the active car's five wear values (oil, lent, tyres, sham, health), saves them in
 * PlayerPrefs, and mirrors them on the HUD, the car's sprites and its engine sound. Awake reads
 * which car is active and sets its sprites; Start reads the limits from the store database and the
 * saved values, then fills the bars and renew buttons. Other code calls DecreaseProperty and
 * IncreaseProperty; each clamps the value, saves it and redraws the car. The health slot instead
 * sets the body state (normal, crashed, broken) that LoadActiveCar reads back. Renew clicks spend
 * coins to refill the first four values, and Football and Police modes block every change.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Values index propertyKey, propertyMax, propertyCurrent and the HUD arrays, so they must match
/// those array positions; Health is the last slot and has no bar.
/// </summary>
public enum PlayerProperty
{
    //Oil,Lent,Tyres,Sham,Health
    Oil = 0, Lent = 1, Tyres = 2, Sham = 3, Health = 4
}
public class CarProperties : MonoBehaviour
{
    /// <summary>
    /// Index of the active car in storeDB.cars, read in Awake; with local it builds per-car keys,
    /// so model 2 and local 1 give "model2car1body".
    /// </summary>
    int model;          //car stuff
    /// <summary>
    /// Second part of the per-car PlayerPrefs keys; it is not used to index any array here.
    /// </summary>
    int local;          //car stuff
    #region properties
    /// <summary>
    /// PlayerPrefs keys for the saved current values, in PlayerProperty order; these general keys
    /// are what Start loads.
    /// </summary>
    public string[] propertyKey = { "oil", "lent", "tyre", "sham", "health" };
    public Sprite emptySprite;
    public int normalSound;             //sound of engine 
    public int crashedSound;            //sound of engine 
    public int brokenSound;             //sound of engine 
    public int seats;                   //car stuff
    /// <summary>
    /// Start fills the first four limits from the store database, so the health limit keeps its
    /// inspector value.
    /// </summary>
    public float[] propertyMax;
    /// <summary>
    /// Kept between 0 and the matching limit by DecreaseProperty and IncreaseProperty.
    /// </summary>
    public float[] propertyCurrent;
    /// <summary>
    /// Only the first four properties have bars; every bar update skips the last index.
    /// </summary>
    public Image[] propertyBar;         //icons/graphic on the hud
    public Button[] propertyBarButtons; //icons/graphic on the hud
    public Text[] propertyPrices;       //icons/graphic on the hud
    public Button renewAllButton;       //icons/graphic on the hud
    public Text renewAllPrice;          //icons/graphic on the hud
    /// <summary>
    /// Compared against the raw current value, not a fraction of the limit; at or below it
    /// ResetPropertyButtons turns on the warning animation.
    /// </summary>
    public float propertyAmountForIndicatorSignal;
    public Animator[] propertyIndicatorAnimator;        //icons/graphic on the hud
    /// <summary>
    /// Distance covered at which the next tyre loss happens.
    /// </summary>
    private float nextTyreMeter;
    public float tyreReduceMeter = 40f;
    public float shamStartReduceAmount;
    /// <summary>
    /// Sham lost per horn press; Horn.StartHorn reads it.
    /// </summary>
    public float shamHornReduceAmount;
    public float brakeReduceTime = 1f;
    public float motorReduceAmount = 5f;
    public float tyreSpeedbumpReduceAmount = 3f;
    public float dropOffReward;
    #endregion
    #region misc
    public SpriteRenderer tyresR;
    public SpriteRenderer tyresL;
    public SpriteRenderer body;
    public SpriteRenderer bumper;
    public SpriteRenderer spoiler;
    #endregion

    void Awake()
    {
        // Without the MainStatic instance, model and local stay 0 and no sprites are set.
        if (MainStatic.instance)
        {
            model = PlayerPrefs.GetInt("activemodel");
            local = PlayerPrefs.GetInt("activelocal");

            LoadActiveCar();
        }
    }
    // Use this for initialization
    void Start()
    {
        // Set max
        propertyMax[0] = MainStatic.instance.storeDB.cars[model].oilLimit;
        propertyMax[1] = MainStatic.instance.storeDB.cars[model].lentLimit;
        propertyMax[2] = MainStatic.instance.storeDB.cars[model].tyreLimit;
        propertyMax[3] = MainStatic.instance.storeDB.cars[model].shamLimit;

        // The first tyre loss is scheduled tyreReduceMeter ahead of the distance at start.
        nextTyreMeter = GameManager.instance.distanceCovered + tyreReduceMeter;
        // Each value loads from its save and falls back to its limit, so a car with no save starts
        // full; health, the last slot, gets no bar.
        for (int i = 0; i < propertyCurrent.Length; i++)
        {
            //visual on the hud
            propertyCurrent[i] = PlayerPrefs.GetFloat(propertyKey[i], propertyMax[i]);
            if (i != propertyCurrent.Length - 1)
            {
                propertyBar[i].fillAmount = propertyCurrent[i] / propertyMax[i];
            }
        }

        //none of the properties matter for police
        if (GameManager.instance.gameMode == GameMode.Police)
        {
            // In Police mode every value is refilled after loading, and the later change methods
            // return early, so the values stay full.
            for (int i = 0; i < propertyCurrent.Length; i++)
            {
                propertyCurrent[i] = propertyMax[i];
            }
        }

        // The buttons and renew-all price depend on the loaded values, so this runs last.
        ResetPropertyButtons();
    }
    void Update()
    {
        // Tyres wear only while the player is alive.
        if (GameManager.instance.isAlive)
        {
            //reduces the tyres as the user travels
            if (GameManager.instance.distanceCovered >= nextTyreMeter)
            {
                DecreaseProperty(PlayerProperty.Tyres, 1f);
                // The next mark counts from the current distance: with tyreReduceMeter 40 and a
                // start at 0, a frame reading 41 costs one tyre point and sets the next mark to
                // 81, not 80.
                nextTyreMeter = GameManager.instance.distanceCovered + tyreReduceMeter;
            }

        }

    }

    /// <summary>
    /// Reads the saved parts for this car and sets the body, bumper, spoiler and tyre sprites. A
    /// body value of 0 is normal, 1 crashed and 2 broken, and the bumper and spoiler follow that
    /// state. It runs again after every property change, because health can move the body state,
    /// and the game modes then replace the whole look.
    /// </summary>
    private void LoadActiveCar()
    {
        // Missing keys read as 0, so an unsaved car gets the normal body and the first bumper,
        // spoiler and tyre.
        int bodyV = PlayerPrefs.GetInt("model" + model + "car" + local + "body");
        int bumperV = PlayerPrefs.GetInt("model" + model + "car" + local + "bumpers");
        int spoilerV = PlayerPrefs.GetInt("model" + model + "car" + local + "spoilers");
        int tyreV = PlayerPrefs.GetInt("model" + model + "car" + local + "tyres");

        //set body of car
        if (bodyV == 0) body.sprite = MainStatic.instance.storeDB.cars[model].bodyNormal;
        else if (bodyV == 1) body.sprite = MainStatic.instance.storeDB.cars[model].bodyCrashed;
        else if (bodyV == 2) body.sprite = MainStatic.instance.storeDB.cars[model].bodyBroken;

        //set bumper of car, crashed damage also happens here
        if (bodyV == 0)
        {
            body.sprite = MainStatic.instance.storeDB.cars[model].bodyNormal;
            if (MainStatic.instance.storeDB.cars[model].bumperSprites == null || MainStatic.instance.storeDB.cars[model].bumperSprites.Length == 0)
            {
                bumper.sprite = emptySprite;
            }
            else
            {
                bumper.sprite = MainStatic.instance.storeDB.cars[model].bumperSprites[bumperV];
            }


            // A spoiler value of -1 means no spoiler and shows the empty sprite.
            if (spoilerV == -1 || MainStatic.instance.storeDB.cars[model].spoilerSprites == null || MainStatic.instance.storeDB.cars[model].spoilerSprites.Length == 0)
            {
                spoiler.sprite = emptySprite;
            }
            else
            {
                spoiler.sprite = MainStatic.instance.storeDB.cars[model].spoilerSprites[spoilerV];
            }

        }
        else if (bodyV == 1)
        {
            body.sprite = MainStatic.instance.storeDB.cars[model].bodyCrashed;
            if (MainStatic.instance.storeDB.cars[model].bumperSprites == null || MainStatic.instance.storeDB.cars[model].bumperSprites.Length == 0)
            {
                bumper.sprite = emptySprite;
            }
            else
            {
                bumper.sprite = MainStatic.instance.storeDB.cars[model].bumperCrashedSprites[bumperV];
            }


            if (spoilerV == -1 || MainStatic.instance.storeDB.cars[model].spoilerSprites == null || MainStatic.instance.storeDB.cars[model].spoilerSprites.Length == 0)
            {
                spoiler.sprite = emptySprite;
            }
            else
            {
                spoiler.sprite = MainStatic.instance.storeDB.cars[model].spoilerCrashedSprites[spoilerV];
            }

        }
        else if (bodyV == 2)
        {
            body.sprite = MainStatic.instance.storeDB.cars[model].bodyBroken;
            // A broken body shows neither a bumper nor a spoiler.
            bumper.sprite = emptySprite;
            spoiler.sprite = emptySprite;
        }

        //tyres is its separate slot
        tyresR.sprite = MainStatic.instance.storeDB.tyres[tyreV].sprite;
        tyresL.sprite = MainStatic.instance.storeDB.tyres[tyreV].sprite;

        //football mode takes 1st in accordance, then police "mode"
        dropOffReward = MainStatic.instance.storeDB.cars[model].dropOffReward;

        // Football is tested first, so the Police look applies only outside Football.
        if (GameManager.instance.gameMode == GameMode.Football)
        {
            body.sprite = FootballSceneManager.instance.GetTeamMinibusSprite();
            bumper.sprite = emptySprite;
            spoiler.sprite = emptySprite;
            tyresL.sprite = FootballSceneManager.instance.minibusTyre;
            tyresR.sprite = FootballSceneManager.instance.minibusTyre;
            dropOffReward = FootballSceneManager.instance.minibusDropOffReward;
        }
        else if (GameManager.instance.gameMode == GameMode.Police)
        {

            body.sprite = PoliceSceneManager.instance.policeCarSprite;
            bumper.sprite = emptySprite;
            spoiler.sprite = emptySprite;
            tyresL.sprite = PoliceSceneManager.instance.tyreSprite;
            tyresR.sprite = PoliceSceneManager.instance.tyreSprite;
        }
    }
    /// <summary>
    /// Subtracts amount and stops at 0, so current 3 minus 5 gives 0. For the four bar properties
    /// it redraws the bar; for health it maps the new value to a body state and engine sound. It
    /// then saves the value, reloads the car sprites, and refreshes the renew buttons only while
    /// the MOT card is open.
    /// </summary>
    public void DecreaseProperty(PlayerProperty prop, float amount)
    {
        // A zero change skips saving and redrawing.
        if (amount == 0f)
            return;
        // These modes keep every value fixed.
        if (GameManager.instance.gameMode == GameMode.Football || GameManager.instance.gameMode == GameMode.Police)
            return;

        int i = (int)prop;
        if (propertyCurrent[i] - amount > 0f)
        {
            propertyCurrent[i] -= amount;
        }
        else
        {
            propertyCurrent[i] = 0f;
        }

        if (i != propertyCurrent.Length - 1)
        {
            propertyBar[i].fillAmount = propertyCurrent[i] / propertyMax[i];
        }
        else
        {
            // Broken is tested before crashed, so brokenThreshold should be the lower one: with
            // broken 20 and crashed 50, health 30 gives crashed and 10 gives broken.
            if (propertyCurrent[i] < MainStatic.instance.brokenThreshold)
            {
                //Destroy the Car if underlimit and the ACTIVE CARS BODY IS NOT 2 (BROKEN)
                if (PlayerPrefs.GetInt("model" + model + "car" + local + "body") != 2)
                {
                    // The saved body state guards this, so the car is destroyed only on the first
                    // drop into broken; later hits just play the broken sound again.
                    QuestManager.Instance.DestroyTheCar();
                    PlayerPrefs.SetInt("model" + model + "car" + local + "body", 2);
                }
                SetSound(2);
            }
            else if (propertyCurrent[i] < MainStatic.instance.crashedThreshold)
            {
                PlayerPrefs.SetInt("model" + model + "car" + local + "body", 1);
                SetSound(1);
            }
            else
            {
                PlayerPrefs.SetInt("model" + model + "car" + local + "body", 0);
                SetSound(0);
            }
        }
        // The value goes under the general key from propertyKey, not under a per-car key.
        PlayerPrefs.SetFloat(propertyKey[i], propertyCurrent[i]);
        PlayerPrefs.Save();
        // Reloading shows any body change that health caused.
        LoadActiveCar();
        if (GameManager.instance.hudManager.motCard.gameObject.activeSelf)
        {
            ResetPropertyButtons();
        }

    }
    /// <summary>
    /// Adds amount and stops at the limit, so max 100, current 98 plus 5 gives 100. For health,
    /// rising above crashedThreshold stores body state 0 and restores the normal look. Unlike
    /// DecreaseProperty it never calls DestroyTheCar and does not refresh the renew buttons.
    /// </summary>
    public void IncreaseProperty(PlayerProperty prop, float amount)
    {
        if (GameManager.instance.gameMode == GameMode.Football || GameManager.instance.gameMode == GameMode.Police)
            return;

        int i = (int)prop;
        if (propertyCurrent[i] + amount < propertyMax[i])
        {
            propertyCurrent[i] += amount;
        }
        else
        {
            propertyCurrent[i] = propertyMax[i];
        }

        if (i != propertyCurrent.Length - 1)
        {
            propertyBar[i].fillAmount = propertyCurrent[i] / propertyMax[i];
        }
        else
        {
            int status = 0;
            if (propertyCurrent[i] < MainStatic.instance.brokenThreshold)
            {
                status = 2;
            }
            else if (propertyCurrent[i] < MainStatic.instance.crashedThreshold)
            {
                status = 1;
            }
            else
            {
                status = 0;
            }

            PlayerPrefs.SetInt("model" + model + "car" + local + "body", status);
            SetSound(status);
        }
        PlayerPrefs.SetFloat(propertyKey[i], propertyCurrent[i]);
        PlayerPrefs.Save();
        LoadActiveCar();
    }

    /// <summary>
    /// Button handler for indices 0 to 3: a full property does nothing, enough coins renews it, and
    /// otherwise the store panel opens. Any other index, health included, falls to default and is
    /// ignored.
    /// </summary>
    public void RenewPropertyOnClick(int property)
    {
        switch (property)
        {
            case 0:
                if (propertyCurrent[property] != propertyMax[property])
                {
                    if (MainStatic.instance.moneySystem.CurrentCoins >= MainStatic.instance.storeDB.cars[model].renewOilPrice)
                        RenewProperty(0);
                    else
                        CanvasStatic.instance.OpenStorePanel();
                }
                break;
            case 1:
                if (propertyCurrent[property] != propertyMax[property])
                {
                    if (MainStatic.instance.moneySystem.CurrentCoins >= MainStatic.instance.storeDB.cars[model].renewLentPrice)
                        RenewProperty(1);
                    else
                        CanvasStatic.instance.OpenStorePanel();
                }
                break;
            case 2:
                if (propertyCurrent[property] != propertyMax[property])
                {
                    if (MainStatic.instance.moneySystem.CurrentCoins >= MainStatic.instance.storeDB.cars[model].renewTyrePrice)
                        RenewProperty(2);
                    else
                        CanvasStatic.instance.OpenStorePanel();
                }
                break;
            case 3:
                if (propertyCurrent[property] != propertyMax[property])
                {
                    if (MainStatic.instance.moneySystem.CurrentCoins >= MainStatic.instance.storeDB.cars[model].renewShamPrice)
                        RenewProperty(3);
                    else
                        CanvasStatic.instance.OpenStorePanel();
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Fills one of the first four properties, clears its price, disables its button and warning,
    /// and then charges this car's renew price. The value is saved under the general key that Start
    /// loads and under a per-car key, and the renew-all button is recalculated. It does not check
    /// coins, so callers must do that first.
    /// </summary>
    void RenewProperty(int property)
    {
        if (GameManager.instance.gameMode == GameMode.Football || GameManager.instance.gameMode == GameMode.Police)
            return;

        //visual stuff on the hud
        propertyCurrent[property] = propertyMax[property];
        propertyBar[property].fillAmount = propertyCurrent[property] / propertyMax[property];
        propertyPrices[property].text = string.Empty;
        propertyBarButtons[property].interactable = false;
        propertyIndicatorAnimator[property].SetBool("ShowIndicator", false);

        // Decrease the currency that user has, first find the CAR and its matching PROP, the propertyMax shows this
        switch (property)
        {
            case 0:
                MainStatic.instance.moneySystem.DecreaseCoins(MainStatic.instance.storeDB.cars[model].renewOilPrice);
                PlayerPrefs.SetFloat("oil", propertyCurrent[property]); //general property
                PlayerPrefs.SetFloat("model" + model + "car" + local + "oilprop", propertyCurrent[property]); //specific car
                break;
            case 1:
                MainStatic.instance.moneySystem.DecreaseCoins(MainStatic.instance.storeDB.cars[model].renewLentPrice);
                PlayerPrefs.SetFloat("lent", propertyCurrent[property]); //general property
                PlayerPrefs.SetFloat("model" + model + "car" + local + "lentprop", propertyCurrent[property]); //specific car
                break;
            case 2:
                MainStatic.instance.moneySystem.DecreaseCoins(MainStatic.instance.storeDB.cars[model].renewTyrePrice);
                PlayerPrefs.SetFloat("tyre", propertyCurrent[property]); //general property
                PlayerPrefs.SetFloat("model" + model + "car" + local + "tyreprop", propertyCurrent[property]); //specific car
                break;
            case 3:
                MainStatic.instance.moneySystem.DecreaseCoins(MainStatic.instance.storeDB.cars[model].renewShamPrice);
                PlayerPrefs.SetFloat("sham", propertyCurrent[property]); //general property
                PlayerPrefs.SetFloat("model" + model + "car" + local + "shamprop", propertyCurrent[property]); //specific car
                break;
        }
        CheckRenewAll();
    }
    /// <summary>
    /// Sums the renew prices of the non-full properties among the first four; the Length - 1 bound
    /// skips health. Oil and tyres low, priced 200 and 150, give 350. When nothing needs renewing
    /// the total is 0, the coin check passes, and RenewAll finds nothing to do.
    /// </summary>
    public void RenewAllOnClick()
    {
        int totalPrice = 0;
        for (int i = 0; i < propertyCurrent.Length - 1; i++)
        {
            if (propertyCurrent[i] != propertyMax[i])
            {
                switch (i)
                {
                    case 0:
                        totalPrice += MainStatic.instance.storeDB.cars[model].renewOilPrice;
                        break;
                    case 1:
                        totalPrice += MainStatic.instance.storeDB.cars[model].renewLentPrice;
                        break;
                    case 2:
                        totalPrice += MainStatic.instance.storeDB.cars[model].renewTyrePrice;
                        break;
                    case 3:
                        totalPrice += MainStatic.instance.storeDB.cars[model].renewShamPrice;
                        break;
                    default: break;
                }
            }
        }
        if (MainStatic.instance.moneySystem.CurrentCoins >= totalPrice)
        {
            RenewAll();
        }
        else
        {
            CanvasStatic.instance.OpenStorePanel(); //Open the STORE wallet
        }
    }
    void RenewAll()
    {
        // Each RenewProperty call charges its own price, so the coins spent equal the total
        // checked in RenewAllOnClick.
        for (int i = 0; i < propertyCurrent.Length - 1; i++)
        {
            if (propertyCurrent[i] != propertyMax[i])
                RenewProperty(i);
        }
    }
    /// <summary>
    /// Maps body state 0, 1 or 2 to the matching engine sound, passing 0.3, 0.15 and 0.1 as the
    /// second argument; any other value plays nothing.
    /// </summary>
    void SetSound(int bodyNum)
    {
        switch (bodyNum)
        {
            case 0:

                SoundManager.instance.PlayCarSound(normalSound, 0.3f);
                break;
            case 1:
                SoundManager.instance.PlayCarSound(crashedSound, 0.15f);
                break;
            case 2:
                SoundManager.instance.PlayCarSound(brokenSound, 0.1f);
                break;
            default: break;
        }
    }
    // Play the specific engine, normal, crashed or totalled
    public void PlayCarSound()
    {
        // Uses the saved body state, so a car with no saved state plays the normal sound.
        SetSound(PlayerPrefs.GetInt("model" + model + "car" + local + "body"));
    }
    /// <summary>
    /// Loops over propertyBarButtons, so the current, max, price and animator arrays need at least
    /// as many slots. A full property gets a disabled button and no price. Any other property shows
    /// its price with digit grouping, so 1500 becomes "1,500" in a culture that uses commas, and
    /// shows the warning when at or below propertyAmountForIndicatorSignal.
    /// </summary>
    public void ResetPropertyButtons()
    {
        for (int i = 0; i < propertyBarButtons.Length; i++)
        {
            if (propertyCurrent[i] == propertyMax[i])
            {
                propertyBarButtons[i].interactable = false;
                propertyPrices[i].text = string.Empty;
            }
            else
            {
                propertyBarButtons[i].interactable = true;
                switch (i)
                {
                    case 0:
                        propertyPrices[i].text = string.Format("{0:#,###0}", MainStatic.instance.storeDB.cars[model].renewOilPrice);
                        break;
                    case 1:
                        propertyPrices[i].text = string.Format("{0:#,###0}", MainStatic.instance.storeDB.cars[model].renewLentPrice);
                        break;
                    case 2:
                        propertyPrices[i].text = string.Format("{0:#,###0}", MainStatic.instance.storeDB.cars[model].renewTyrePrice);
                        break;
                    case 3:
                        propertyPrices[i].text = string.Format("{0:#,###0}", MainStatic.instance.storeDB.cars[model].renewShamPrice);
                        break;
                    // An index past the four priced properties shows no price.
                    default:
                        propertyPrices[i].text = string.Empty;
                        break;
                }

                if (propertyCurrent[i] <= propertyAmountForIndicatorSignal)
                {
                    propertyIndicatorAnimator[i].SetBool("ShowIndicator", true);
                }
                else
                {
                    propertyIndicatorAnimator[i].SetBool("ShowIndicator", false);
                }
            }
        }
        // Keeps the renew-all button in step with the buttons just set.
        CheckRenewAll();
    }
    /// <summary>
    /// Enables renew-all with the summed price when any of the first four properties is below its
    /// limit; otherwise it disables the button and clears the price. The sum matches the one in
    /// RenewAllOnClick.
    /// </summary>
    void CheckRenewAll()
    {
        bool canRenew = false;
        int renewAllPrices = 0;

        for (int i = 0; i < propertyCurrent.Length - 1; i++)
        {
            if (propertyCurrent[i] != propertyMax[i])
            {
                canRenew = true;
                switch (i)
                {
                    case 0:
                        renewAllPrices += MainStatic.instance.storeDB.cars[model].renewOilPrice;
                        break;
                    case 1:
                        renewAllPrices += MainStatic.instance.storeDB.cars[model].renewLentPrice;
                        break;
                    case 2:
                        renewAllPrices += MainStatic.instance.storeDB.cars[model].renewTyrePrice;
                        break;
                    case 3:
                        renewAllPrices += MainStatic.instance.storeDB.cars[model].renewShamPrice;
                        break;
                    default: break;
                }
            }
        }
        if (canRenew)
        {
            renewAllButton.interactable = true;
            renewAllPrice.text = string.Format("{0:#,###0}", renewAllPrices);
        }
        else
        {
            renewAllButton.interactable = false;
            renewAllPrice.text = string.Empty;
        }
    }
}
