/*
 * Runs one driving game scene as a singleton that holds references to the per-scene managers,
 * turns vertical swipes on the touchpad into lane changes, and tracks whole-metre distance from
 * the player's x position. Pause and resume toggle isAlive and Time.timeScale. GameOver stops the
 * car, records stats and shows a mode-dependent panel after a delay. Restart goes through the
 * loading overlay, may show at most one ad or comment prompt, then resets the managers and
 * restarts the car. It also keeps per-lane occupancy counts that callers update through AddToLaneX
 * and RemoveFromLaneX, and converts world points to canvas positions for overlays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using SytaVel;

public class GameManager : MonoBehaviour
{
    private static GameManager _instance;
    public static GameManager instance
    {
        get
        {
            // Falls back to a scene search when accessed before Awake has stored the instance.
            if (!_instance)
                _instance = FindObjectOfType(typeof(GameManager)) as GameManager;

            return _instance;
        }
    }


    /// <summary>
    /// Minimum vertical travel, in the position units TouchPad reports, from the start of a touch
    /// to the current finger position for a move to count as a swipe.
    /// </summary>
    public float swipeLength = 2f;

    #region fields



    //Game Modes
    public GameMode gameMode;

    //Generic Game State
    public GameState gameState;

    #region Managers

    //Camera
    public CameraManager cameraManager;

    //Panels
    public PausePanel gameOverPanel;
    public PausePanel pausePanel;

    //Hud
    public HUDManager hudManager;

    //Cars
    public StreetCarsManager carsManager;

    //Obstacles
    public ObstacleManager obstacleManager;

    //People
    public PeopleManager peopleManager;

    //Coins
    public CoinManager coinManager;

    //ScoreManager
    public ScoreManager scoreManager;

    //Quest Complete Section
    public QuestCompleteSection questCompleteSection;

    //DriverManger
    public DriverManager driverManager;

    public PassengerGenerator passengerGenerator;

    public DropOffGenerator dropOffGenerator;

    //Wheels track
    public WheelTrackManager wheelTrackManager;

    //LifeManager
    public LifeManager lifeManager;

    //OnBoard Passengers Manager
    public OnBoardPassengers onBoardPassengers;

    //PlayerMoveForward
    public PlayerMoveForward playerMoveForward;

    //Player
    public GameObject player;

    //Arrow
    public PassengerArrow arrow;

    //PlayerMoveLinesWithAnimation
    public PlayerMoveLinesWithAnimation playerMoveLines;

    //Player Collision
    public PlayerCollision playerCollision;

    public CarProperties carProperties;

    //PavementManager
    public PavementManager[] pavementManagers;

    //Background
    public BackgroundUnequalLayerRandom mainBackgroundManager;
    public BackgroundUnequalLayer[] backgroundManagers;
    #endregion

    //Indicators
    public List<DangerIndicator> dangerIndicators;

    //Fines
    public PoliceFines policeFines;

    //Horn
    public Horn horn;

    //Tutorial
    public TutorialManager tutorialManager;

    //Football
    public FootballLeaderboard footballLeaderboardPanel;

    //Police
    public Police police;

    //Needed For Drawing in World Space
    public Camera mainCamera;
    public RectTransform canvasTransform;

    #endregion

    #region movement
    public TouchPad touchpad;
    /// <summary>
    /// Finger y at the start of a touch; swipe distance is measured from it, not from the previous
    /// move.
    /// </summary>
    private float lastY;
    [HideInInspector]
    public bool swiped;
    #endregion

    #region Lane Fields

    //Line Positions 
    public Vector3[] lines;

    //laneNum
    public int numberOfOccupiedLanes;

    //laneCounters
    public int[] laneCounter;
    public float[] laneLastX;
    public float generationOffset;

    public float[] laneScales;
    #endregion

    private Transform playerTransform;
    private int currentX;
    public bool noHonking;
    public bool isBehindRedLight;
    /// <summary>
    /// Seconds between GameOver and showing the end panel, counted in scaled time.
    /// </summary>
    public float beforeGameOverWaitTime;

    #region Player Properties

    /// <summary>
    /// When set, clicking the sound toggle changes nothing.
    /// </summary>
    public bool dontSave;

    /// <summary>
    /// isAlive goes false on pause and game over, and true on resume and restart.
    /// </summary>
    [Header("Player Properties")]
    public bool isAlive;

    public bool isGettingPassenger;
    /// <summary>
    /// Floor of the player's x position, updated in FixedUpdate and reset with the car; it holds
    /// whole numbers even though it is a float.
    /// </summary>
    public float distanceCovered;


    #endregion

    #region Awake Start Update

    void Awake()
    {
        _instance = this;

        // Without a MainStatic instance this loads the scene for the current mode through
        // SceneManager.LoadGame, and Awake still goes on to create the lane arrays.
        if (!MainStatic.instance)
        {
            if (gameMode == GameMode.Normal)
                SceneManager.LoadGame("GameScene");
            else if (gameMode == GameMode.Football)
                SceneManager.LoadGame("GameSceneFootball");
            else if (gameMode == GameMode.Police)
                SceneManager.LoadGame("GameScenePolice");
        }

        // Four lanes are fixed here and in ResetLaneCounters, so lane indices passed to the lane
        // methods must be 0 to 3.
        laneCounter = new int[4];

        //initialize the lane x's
        laneLastX = new float[4];

        // Must follow the array creation above, because it writes into both arrays.
        ResetLaneCounters();
    }

    void Start()
    {
        MainStatic.instance.moneySystem.HideOffer();
        SetPlayerName(PlayerPrefs.GetString("playername"));

        isGettingPassenger = false;
        noHonking = false;

        // Swipe input reaches this class only through this subscription.
        touchpad.OnTouch += touchpad_OnTouch;
        swiped = false;

        playerTransform = player.transform;
        // Distance starts at the player's floored starting x; for example, x = 3.8 gives 3.
        distanceCovered = Mathf.FloorToInt(playerTransform.position.x);
        playerMoveForward.ShowTurnOnButton();

        // Football mode plays a start line for the team that FootballSceneManager has set.
        if (GameManager.instance.gameMode == GameMode.Football)
        {
            if (FootballSceneManager.instance.footballTeam == FootballTeam.Esteghlal)
            {
                SoundManager.instance.PlayDriverSound("FootballEstStart");
            }
            else
            {
                SoundManager.instance.PlayDriverSound("FootballPersStart");
            }
        }
    }

    void FixedUpdate()
    {
        // Each physics step copies the floored x into distanceCovered; for example, x = 12.7 gives
        // 12.
        currentX = Mathf.FloorToInt(playerTransform.position.x);

        if (currentX != distanceCovered)
        {
            distanceCovered = currentX;
        }
    }
    #endregion

    #region Pubic Methods

    //returns the position of a certain lane
    public Vector3 GetLanePosition(int lane)
    {
        // There is no bounds check, so the lane must be a valid index into lines.
        return lines[lane];
    }

    public void SetPlayerName(string pName)
    {
        // Sends the same name to the HUD and both panels so all three match.
        hudManager.SetPlayerName(pName);
        pausePanel.SetPlayerName(pName);
        gameOverPanel.SetPlayerName(pName);
    }

    #region Button OnClicks

    public void PauseButtonOnClick()
    {
        if (!playerMoveForward.carOff)
        {
            playerMoveForward.DecreaseToNormalSpeed();
            playerMoveForward.IncreaseToNormalSpeed();
        }

        // Clearing isAlive and setting timeScale to 0 freezes time-scaled play until
        // ResumeButtonOnClick restores both.
        isAlive = false;
        SoundManager.instance.PauseSpecialSounds();

        Time.timeScale = 0;
        pausePanel.gameObject.SetActive(true);
    }

    public void ResumeButtonOnClick()
    {
        isAlive = true;
        SoundManager.instance.ResumeSpecialSounds();

        pausePanel.gameObject.SetActive(false);
        Time.timeScale = 1;
    }

    public void RestartButtonOnClick()
    {
        // Closes any offer, then starts the loading overlay with _ItIsBlack as its callback; the
        // actual reset runs later, in AfterBlack.
        MainStatic.instance.moneySystem.HideOffer();
        MainStatic.instance.specialOfferManager.EndOffer();
        MainStatic.instance.loading.TurnOn(_ItIsBlack, false);
    }

    private void _ItIsBlack()
    {
        // Shows at most one interruption, checked in this order: a banner once BannerAdShowDelay
        // has passed since the last banner, then the comment prompt for unrated players, then a
        // product ad. With a delay of 60 and the last banner at 100, a restart at 150 skips the
        // banner. Each branch stamps its time before showing, and every path ends in AfterBlack.
        if ((Time.time - SceneManager.lastBannerShowTime) >= GeneralSettings.Instance.BannerAdShowDelay && InterestialAdManager.Instance.IsBannerAdAvailable)
        {
            SceneManager.lastBannerShowTime = Time.time;
            InterestialAdManager.Instance.ShowBanner(_BannerDoneForRestart);
        }
        else if (!MainStatic.instance.IsRated && MainStatic.instance.HasReachedCommentTime())
        {
            MainStatic.instance.lastCommentTime = Time.time;
            MainStatic.instance.OpenCommentPanel(AfterBlack);
        }
        else if (SytaVelProduct.IsLoaded && MainStatic.instance.HasReachedAdTime())
        {
            MainStatic.instance.lastAdvertTime = Time.time;
            SytaVelProduct.ShowProduct(AfterBlack);
        }
        else
        {
            AfterBlack();
        }
    }

    /// <summary>
    /// The ad result and message are ignored, so the restart goes ahead whatever the outcome.
    /// </summary>
    private void _BannerDoneForRestart(AdShowResult arg1, string arg2)
    {
        AfterBlack();
    }

    private void AfterBlack()
    {
        // The game is reset while the overlay still covers it, and only then is the overlay turned
        // off.
        RestartGame();

        MainStatic.instance.loading.TurnOff(null);
    }

    public void MenuButtonOnClick()
    {
        // timeScale is global and survives scene loads, so a game left from the pause panel must
        // set it back to 1 before loading.
        Time.timeScale = 1;
        MainStatic.instance.specialOfferManager.EndOffer();

        SceneManager.LoadScene("MenuScene");
    }
    
    public void StoreButtonOnClick()
    {
        // Resets time scale and ends the offer the same way as MenuButtonOnClick before opening
        // the car market.
        Time.timeScale = 1;
        MainStatic.instance.specialOfferManager.EndOffer();

        SceneManager.LoadScene("CarMarketScene");
    }

    public void LeaderboardButtonOnClick()
    {
        MainStatic.instance.LeaderboardsOnClick();
    }

    public void SoundEnabledToggle_Click()
    {
        if (!dontSave)
        {
            //changeSound
            float vol = PlayerPrefs.GetFloat("_soundv", 1f);
            // Flips the saved on/off flag. If sound was on, the listener is muted and 0 is saved;
            // if it was off, the saved volume (default 1) is restored and 1 is saved.
            bool v = PlayerPrefs.GetInt("_sound", 1) == 1 ? true : false;
            AudioListener.volume = !v ? vol : 0f;
            //saveChanges
            PlayerPrefs.SetInt("_sound", !v ? 1 : 0);
        }

    }

    public void NextMusicOnClick()
    {
        SoundManager.instance.PlayRandomMusic();
    }
    #endregion


    #region Real Public Methods

    #region Movement
    void touchpad_OnTouch(Vector2 position, TouchEvent touchEvent)
    {
        switch (touchEvent)
        {
            // Touched records the starting y that later moves are measured from.
            case TouchEvent.Touched:
                lastY = position.y;
                break;
            case TouchEvent.Moved:
                // For example, with swipeLength 2, a start y of 5 and the finger at 7.5, the
                // travel is 2.5 and the sign is +1, so SwipeUp fires. Further moves in the same
                // touch are ignored until Detouched.
                if (!swiped && Mathf.Abs(position.y - lastY) > swipeLength)
                {
                    swiped = true;

                    if (Mathf.Sign(position.y - lastY) == 1)
                        SwipeUp();
                    else
                        SwipeDown();
                }
                break;
            case TouchEvent.Detouched:
                swiped = false;
                break;
        }
    }

    public void SwipeUp()
    {
        playerMoveLines.ChangeLaneUp();
    }

    public void SwipeDown()
    {
        playerMoveLines.ChangeLaneDown();
    }
    #endregion
    //Called when the player has ran out of lives
    public void GameOver(GameOverReason reason)
    {
        //Stop temporary effects
        SoundManager.instance.StopCarSound();
        SoundManager.instance.StopRescueVehicleSiren();

        //Increment quest counts
        QuestManager.Instance.GameFinished();

        //Stop player
        MainStatic.instance.statsManager.AddGameovers(1);
        // Records one game over and the floored distance in metres for stats.
        MainStatic.instance.statsManager.AddMetres(Mathf.FloorToInt(distanceCovered));
        // Disabling the animator freezes the car's animation; RestartGame turns it back on.
        player.GetComponent<Animator>().enabled = false;
        hudManager.SetupGameOverPanel();
        isAlive = false;
        playerMoveForward.StopCar();
        DeactivateIndicators();
        hudManager.HideHUDButtons();

        MainStatic.instance.specialOfferManager.SetObjectToOffer();

        //Show Gameover Panel with a delay so the player may watch the crash animation
        StartCoroutine(GameOverAfterFewSeconds(reason));
    }

    /// <summary>
    /// WaitForSeconds runs in scaled time, so a timeScale of 0 during the wait holds the panel
    /// back; the Debugging reason skips nearly all of the wait.
    /// </summary>
    IEnumerator GameOverAfterFewSeconds(GameOverReason reason)
    {
        if (reason == GameOverReason.Debugging)
        {
            yield return new WaitForSeconds(0.001f);
        }
        else
        {
            yield return new WaitForSeconds(beforeGameOverWaitTime);
        }

        // In football the team board comes first; its OK button opens the quest screen or the panel.
        // A completed quest replaces the game-over panel with the quest screen.
        if (gameMode == GameMode.Football)
        {
            footballLeaderboardPanel.Activate();
        }
        else if (QuestManager.Instance.HasCompletedQuest())
        {
            questCompleteSection.Activate();
        }
        else
        {
            gameOverPanel.gameObject.SetActive(true);
        }
    }

    //Resets everything
    public void RestartGame()
    {
        // Undoes what GameOver and pause changed: the animator, HUD, panels, flags, music and
        // timeScale come back, spawned objects, passengers and manager counters are cleared, and
        // StartCar runs last once all of this is done.
        player.GetComponent<Animator>().enabled = true;
        hudManager.ResetHUD();

        // Moves the car back, and also re-reads distanceCovered from the new position and resets
        // the backgrounds.
        ResetCarPosition();

        arrow.DisableArrow();
        RemoveAllObjects();
        RemoveAllPassengersFromCar();
        RestartManagers();
        ResetLaneCounters();
        policeFines.ResetFiningStates();

        gameState = GameState.Normal;

        scoreManager.ResetScore();

        SoundManager.instance.StopRescueVehicleSiren();

        gameOverPanel.gameObject.SetActive(false);
        pausePanel.gameObject.SetActive(false);
        isAlive = true;
        isGettingPassenger = false;
        noHonking = false;
        isBehindRedLight = false;
        SoundManager.instance.PlayRandomMusic();
        // Needed when restarting from the pause panel, which set timeScale to 0.
        Time.timeScale = 1;

        if (gameMode == GameMode.Football)
        {
            if (FootballSceneManager.instance.footballTeam == FootballTeam.Esteghlal)
            {
                SoundManager.instance.PlayDriverSound("FootballEstStart");
            }
            else
            {
                SoundManager.instance.PlayDriverSound("FootballPersStart");
            }
        }
        else if (gameMode == GameMode.Police)
        {
            // Police mode resets its own scene manager, while football replays the team start line
            // instead.
            PoliceSceneManager.instance.Reset();
        }

        playerMoveForward.StartCar();
    }

    public int GetPlayerLane()
    {
        // Reads the lane from the player's own PlayerMoveLinesWithAnimation component.
        return player.GetComponent<PlayerMoveLinesWithAnimation>().currentLane;
    }

    #endregion
    #region Private Methods
    //Removes All Objects In the Scene related to each manager
    private void RemoveAllObjects()
    {
        passengerGenerator.DeactivateAllPassengers();
        obstacleManager.DeactivateAllObstacles();
        carsManager.DeactivateAllCars();
        coinManager.DeactivateAllCoins();
        peopleManager.DeactivateAllPeople();
        // Each pavement manager clears its own obstacles.
        for (int i = 0; i < pavementManagers.Length; i++)
        {
            pavementManagers[i].DeactivateAllObstacles();
        }
    }

    //Removes all passengers
    private void RemoveAllPassengersFromCar()
    {
        onBoardPassengers.GetComponent<OnBoardPassengers>().RemoveAllPassengers();
    }

    //Resets Distance for all managers
    private void RestartManagers()
    {
        SoundManager.instance.EmptyQueue();

        passengerGenerator.ResetNextMetreAndLane();
        obstacleManager.ResetNextMeterObstacle();
        coinManager.ResetCoinTime();
        carsManager.ResetNextMetre();
        peopleManager.ResetNextMeter();
        dropOffGenerator.ResetDropOffs();
        for (int i = 0; i < pavementManagers.Length; i++)
        {
            pavementManagers[i].ResetNextMetre();
        }

        wheelTrackManager.Reset();
        lifeManager.Reset();
    }

    private void ResetCarPosition()
    {
        player.GetComponent<PlayerMoveLinesWithAnimation>().ResetPosition();
        playerMoveForward.ResetCarPosition();
        // Has to come after both position resets so that distance starts from the new x.
        distanceCovered = Mathf.FloorToInt(playerTransform.position.x);
        mainBackgroundManager.Reset();
        for (int i = 0; i < backgroundManagers.Length; i++)
        {
            // Calls each layer's Start directly to rerun its setup.
            backgroundManagers[i].Start();
        }
    }

    private void ResetLaneCounters()
    {
        // Clears the counts for all four lanes, their last x values and the occupied total.
        numberOfOccupiedLanes = 0;
        for (int i = 0; i < 4; i++)
        {
            laneCounter[i] = 0;
            laneLastX[i] = 0;
        }
    }

    /// <summary>
    /// Returns an indicator which is not currently being used (Not Visible)
    /// </summary>
    /// <returns></returns>
    public DangerIndicator GetDangerIndicator()
    {
        // Returns the first hidden indicator in list order. If all are showing, it logs and hands
        // back element 0, which is already in use; an empty list throws.
        for (int i = 0; i < dangerIndicators.Count; i++)
        {
            if (!dangerIndicators[i].IsVisible)
            {
                return dangerIndicators[i];
            }
        }
        Debug.Log("Not enough indicators");
        return dangerIndicators[0];
    }

    public void DeactivateIndicators()
    {
        for (int i = 0; i < dangerIndicators.Count; i++)
        {
            if (dangerIndicators[i].IsVisible)
            {
                dangerIndicators[i].Deactivate();
            }
        }
    }

    public void SetNumberOfOccupiedLanes()
    {
        // Recounts from scratch; for example, counters {2, 0, 1, 0} give 2 occupied lanes.
        numberOfOccupiedLanes = 0;
        for (int i = 0; i < laneCounter.Length; i++)
        {
            if (laneCounter[i] > 0)
            {
                numberOfOccupiedLanes++;
            }
        }
    }

    public void AddToLaneX(int lane)
    {
        // The occupied total rises only on a lane's first entry: a lane going from 0 to 1 adds
        // one, and a second add leaves the total unchanged.
        if (laneCounter[lane] == 0)
        {
            numberOfOccupiedLanes++;
        }
        laneCounter[lane]++;
    }

    public void RemoveFromLaneX(int lane)
    {
        // For example, a counter of 1 drops to 0 and the occupied total falls by one, while a
        // counter already at 0 is left alone.
        if (laneCounter[lane] != 0)
        {
            laneCounter[lane]--;
            // Both guards stop the counts from going below zero when removal calls outnumber adds;
            // a lane stops counting as occupied only when its last entry leaves.
            if (laneCounter[lane] == 0 && numberOfOccupiedLanes != 0)
            {
                numberOfOccupiedLanes--;
            }
        }
    }


    public Vector2 WorldPointToScreenPoint(Vector3 worldPoint)
    {
        // Gives a position relative to the canvas centre by scaling the 0 to 1 viewport
        // coordinates by the canvas size and subtracting half of it; for example, an 800x600
        // canvas and viewport (0.75, 0.5) give (200, 0).
        var viewportPosition = mainCamera.WorldToViewportPoint(worldPoint);
        var canvasRect = canvasTransform;
        var v2 = new Vector2((viewportPosition.x * canvasRect.sizeDelta.x) - canvasRect.sizeDelta.x * .5f,
                                    (viewportPosition.y * canvasRect.sizeDelta.y) - canvasRect.sizeDelta.y * .5f);

        return v2;
    }
    #endregion

    #endregion
}
