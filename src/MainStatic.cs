/*
 * Holds one persistent object that links the game's shared services and settings across scenes.
 * For the first instance, Awake loads the saved sound and ad settings, counts an opened game and
 * then asks SceneManager for the default scene; a later copy destroys itself. The properties read
 * and write PlayerPrefs. The timing checks use unscaled time, so paused periods count. Free-coin
 * tasks run in two steps: DoFreeCoinJob opens the task, and FreeCoinJob_SuccessfullyDone grants
 * the reward and shows the thank-you dialogue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainStatic : MonoBehaviour
{

    static MainStatic _instance;

    public bool IsMoharramVersion;
    public int StoreVersion;

    public SceneManager sceneManager;
    public StoreDB storeDB;
    public Dialogue dialogue;
    public MoreCoinsMenu moreCoinsMenu;

    public int brokenThreshold = 20;
    public int crashedThreshold = 65;

    public MoneySystem moneySystem;

    public QuestCompleteWindow questDoneWindow;

    public ParseLeaderboards parseLeaderboards;
    public UserService userService;

    public Loading loading;

    public SetNamePanel setNamePanel;
    public CommentPanel commentPanel;

    public StatsManager statsManager;
    public SpecialOfferManager specialOfferManager;
    
    [HideInInspector]
    public float lastAdvertTime;
    public float showAdvertInterval;
    [HideInInspector]
    public float lastCommentTime;
    public float showCommentInterval;
    public AudioSource coinAccquireSound;

    public bool isTutorial;

    private int isAdsRemoved;

    private string isAdsRemovedKey = "isadsremoved";

    private float lastTimeScale;

    [Multiline]
    public string installMotori2Text;
    public string motori2DownloadUrl;

    /// <summary>
    /// Searches the scene when no instance is set yet, so calls that run before Awake still find
    /// the object.
    /// </summary>
    public static MainStatic instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(MainStatic)) as MainStatic;
            }
            return _instance;
        }
    }

    /// <summary>
    /// Only true has an effect: it is cached, saved at once, and banner ads are turned off;
    /// assigning false leaves the flag as it was.
    /// </summary>
    public bool IsAdsRemoved {
        get {

            if (isAdsRemoved == 0)
                return false;
            else
                return true;
        }
        set {
            if (value == true)
            {
                isAdsRemoved = 1;
                PlayerPrefs.SetInt(isAdsRemovedKey, 1);
                PlayerPrefs.Save();

                AdadPlugin.Instance.DisableBannerAds();
            }
        }
    }

    /// <summary>
    /// Rated is tied to the app version, so after an update with a new version string this reads
    /// false again; assigning false changes nothing.
    /// </summary>
    public bool IsRated {
        get {

            return PlayerPrefs.GetString("rateversion") == Application.version;
        }
        set {

            if (value == true)
                PlayerPrefs.SetString("rateversion", Application.version);
        }
    }

    /// <summary>
    /// Reads an empty string while no name is stored. On set, the name goes to the GameManager if
    /// one exists, otherwise to the UIManager.
    /// </summary>
    public string PlayerName
    { 
        get {
            return PlayerPrefs.GetString("playername");
        }
        set {
            PlayerPrefs.SetString("playername", value);
            if (GameManager.instance != null)
            {
                GameManager.instance.SetPlayerName(value);
            }
            else if (UIManager.instance != null)
            {
                UIManager.instance.SetPlayerName(value);
            }

        }
    }


    void Awake()
    {

        if (!_instance)
        {

            lastAdvertTime = Time.time;

            // Treats 750 s as already passed since the last comment prompt, so with an interval of
            // 600 s HasReachedCommentTime is true from the start.
            lastCommentTime = -750f;

            // Sound is on unless the saved flag is 0; when it is on, the saved volume, 1 by
            // default, is applied to the listener.
            bool soundOn = PlayerPrefs.GetInt("_sound", 1) == 1;
            if (!soundOn)
            {
                AudioListener.volume = 0;
            }
            else {
                AudioListener.volume = PlayerPrefs.GetFloat("_soundv", 1.0f);
            }

            isAdsRemoved = PlayerPrefs.GetInt(isAdsRemovedKey, 0);

            statsManager.AddOpenedGames(1);

            // Outside debug builds the tutorial flag set in the Inspector is ignored.
            if (!Debug.isDebugBuild)
            {
                isTutorial = false;
            }

            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            DestroyImmediate(gameObject);
        }

        questDoneWindow.Deactivate();
        SceneManager.LoadDefaultScene();
    }

    void OnLevelWasLoaded(int levelNumber) {

        SceneManager.OnLevelWasLoaded(levelNumber);
    }



    public void OpenSetNamePanel(bool shouldHaveExitButton) {
        setNamePanel.OpenSetNamePanel(shouldHaveExitButton);
    }

    public void OpenCommentPanel(Action function) { 
    
        commentPanel.Activate(function);
    }

    public void LeaderboardsOnClick() {

        StartCoroutine("OpenLeaderboards");
    }
    private IEnumerator OpenLeaderboards()
    {

        parseLeaderboards.SetLeaderboardsInitialState();
        CanvasStatic.instance.leaderboardPanel.SetActive(true);

        // WaitForSeconds follows the time scale, so while StopEverything holds it at 0 the
        // leaderboard opens only after a resume.
        yield return new WaitForSeconds(0.1f);

        parseLeaderboards.OpenLeaderboard();
    }



    void DeactivateEverything() {

        dialogue.gameObject.SetActive(false);
        moreCoinsMenu.gameObject.SetActive(false);
    }


    /// <summary>
    /// Pair each call with one ResumeEverything: a second call first stores the current 0, and
    /// ResumeEverything with nothing stored also sets 0.
    /// </summary>
    public void StopEverything()
    {
        lastTimeScale = Time.timeScale;
        Time.timeScale = 0;
    }
    public void ResumeEverything()
    {
        Time.timeScale = lastTimeScale;
    }



    /// <summary>
    /// Most cases only open a page or window and grant nothing. Coins come from
    /// FreeCoinJob_SuccessfullyDone, which the app-install case calls directly; the video case
    /// hands off to _AdDone.
    /// </summary>
    public void DoFreeCoinJob(FreeCoinItemType type)
    {
        switch (type)
        {
            case FreeCoinItemType.ShareInstagram:
                Application.OpenURL(GeneralSettings.Instance.instagramUrl);
                break;
            case FreeCoinItemType.FollowInstagram:

                Application.OpenURL(GeneralSettings.Instance.instagramUrl);
                break;
            case FreeCoinItemType.LikeFacebook:

                Application.OpenURL(GeneralSettings.Instance.facebookUrl);
                break;
            case FreeCoinItemType.VisitOurGames:
                Application.OpenURL(GeneralSettings.Instance.StoreSpecificSetting.visitOurGamesUrl);
                break;
            case FreeCoinItemType.VideoAd:
                InterestialAdManager.Instance.ShowAd(this._AdDone);
                break;
            case FreeCoinItemType.VoteUs:
                GeneralSettings.Instance.OpenRateWindow();
                break;
            case FreeCoinItemType.UpdateTheGame:
                Application.OpenURL(GeneralSettings.Instance.StoreSpecificSetting.storeUrl);
                break;
            case FreeCoinItemType.JoinTelegram:
                Application.OpenURL(GeneralSettings.Instance.telegramUrl);
                break;
            case FreeCoinItemType.InstallMotori2:

                // If the app is already installed, the reward is granted at once; otherwise a
                // yes/no dialogue opens, and its yes action opens the download page.
                if (FindGameInstalled.IsAppInstalled("com.sytavel.motori2"))
                {
                    FreeCoinJob_SuccessfullyDone(FreeCoinItemType.InstallMotori2);
                }
                else
                {
                    instance.dialogue.OpenDialogueYesNo(installMotori2Text, _GoToMotori2DownloadPage);
                }

                break;

            default:
                break;
        }
    }

    private void _GoToMotori2DownloadPage()
    {
        Application.OpenURL(motori2DownloadUrl);

    }


    private int givingCoins;
    /// <summary>
    /// Video ads pay on every call without the availability check. Other items pay only while
    /// FreeCoinsMenu reports them available, and are then marked collected. The reward and
    /// thank-you text come from the first menu item of the same type.
    /// </summary>
    public void FreeCoinJob_SuccessfullyDone(FreeCoinItemType item)
    {
        string thankYouLine = string.Empty;

        if (item == FreeCoinItemType.VideoAd)
        {
            for (int i = 0; i < instance.moreCoinsMenu.freeCoinsMenu.items.Length; i++)
            {
                if (instance.moreCoinsMenu.freeCoinsMenu.items[i].type == item)
                {
                    givingCoins = instance.moreCoinsMenu.freeCoinsMenu.items[i].rewardCoins;
                    thankYouLine = instance.moreCoinsMenu.freeCoinsMenu.items[i].thankyouLine;
                    givingCoins = instance.moreCoinsMenu.freeCoinsMenu.items[i].rewardCoins;
                    break;
                }
            }

            instance.AddCoins(givingCoins, CoinEarnedMethod.Other);
            instance.moreCoinsMenu.Deactivate();
            instance.dialogue.OpenDialogue1Button(string.Empty, thankYouLine);
        }
        else if (FreeCoinsMenu.IsFreeCoinAvailable(item))
        {
            // The update task returns here even when available, so it grants no coins, marks
            // nothing collected and shows no dialogue.
            if (item == FreeCoinItemType.UpdateTheGame)
                return;


            for (int i = 0; i < instance.moreCoinsMenu.freeCoinsMenu.items.Length; i++)
            {
                if (instance.moreCoinsMenu.freeCoinsMenu.items[i].type == item)
                {
                    givingCoins = instance.moreCoinsMenu.freeCoinsMenu.items[i].rewardCoins;
                    thankYouLine = instance.moreCoinsMenu.freeCoinsMenu.items[i].thankyouLine;
                    break;
                }
            }

            FreeCoinsMenu.FreeCoinCollected(item);
            instance.AddCoins(givingCoins, CoinEarnedMethod.Other);
            instance.moreCoinsMenu.Deactivate();
            instance.dialogue.OpenDialogue1Button(string.Empty, thankYouLine);
        }
    }



    /// <summary>
    /// Only a fully shown ad leads to a reward; failed and installed results are just logged.
    /// </summary>
    private void _AdDone(AdShowResult result, string sysName)
    {
        switch (result)
        {
            case AdShowResult.Failed:
                Debug.Log("Showing ad failed");
                break;
            case AdShowResult.Showed:

                moreCoinsMenu.freeCoinsMenu.SuccessfullyDone(FreeCoinItemType.VideoAd);

                Debug.Log("Ad showed successfully");
                break;
            case AdShowResult.Installed:
                Debug.Log("Ad showed & installed successfully");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// With an interval of 120 s and the last ad at 30 s, this turns true at 150 s of unscaled
    /// time.
    /// </summary>
    public bool HasReachedAdTime() {
        return (Time.unscaledTime - lastAdvertTime) >= showAdvertInterval;
    }
    public bool HasReachedCommentTime() {
        return (Time.unscaledTime - lastCommentTime) >= showCommentInterval;
    }


    /// <summary>
    /// The sound plays on each call, even for 0 coins.
    /// </summary>
    public void AddCoins(int coins, CoinEarnedMethod method)
    {
        moneySystem.AddCoins(coins, method);
        coinAccquireSound.Play();
    }

}
