/*
 * Main-menu controller that switches between the normal, football and police layouts by the saved
 * gamemode and routes menu buttons to scenes and panels. Awake registers the singleton and loads
 * the mode-select scene when MainStatic has no instance. Start then runs the offer check, closes
 * the phone, shows the main panel with settings hidden, fills name, driver avatar and nickname,
 * and sets the tutorial button. Other objects reach it through instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
    #region Singleton
    static UIManager _instance;

    public static UIManager instance
    {
        get
        {
            // When nothing is cached, looks up the scene's UIManager; Awake replaces this with the
            // awakening object.
            if (!_instance)
                _instance = FindObjectOfType(typeof(UIManager)) as UIManager;
            return _instance;
        }
    }
    #endregion

	public GameObject mainPanel;
    public GameObject tutorialButton;
	public SettingPanel settingsPanel;

	public Image avatarImage;
	public Text playerNameText;
	public Text nicknameText;

	public Sprite[] driverPics;

    public Phone phone;
    public CreditsWindow credits;

	public GameObject selectTeamPanel;
	public GameObject normalGameObject;
	public GameObject footballiGameObject;
	public GameObject policiGameObject;

    void Awake()
    {
        _instance = this;
        if (!MainStatic.instance) { SceneManager.LoadGame("SelectGameModeScene"); }
		Debug.Log(PlayerPrefs.GetString("gamemode"));
		// Any other mode, including an empty string when none is saved, shows the normal layout;
		// only normalGameObject is null-checked.
		if (PlayerPrefs.GetString("gamemode") == "football"){
			if (normalGameObject != null){
				normalGameObject.SetActive(false);
			}
			footballiGameObject.SetActive(true);
			policiGameObject.SetActive(false);
		}
		else if (PlayerPrefs.GetString("gamemode") == "police"){
			if (normalGameObject != null){
				normalGameObject.SetActive(false);
			}
			footballiGameObject.SetActive(false);
			policiGameObject.SetActive(true);
		}
		else {
			if (normalGameObject != null){
				normalGameObject.SetActive(true);
			}
			footballiGameObject.SetActive(false);
			policiGameObject.SetActive(false);
		}
    }

    // Use this for initialization
    void Start ()
    {
		MainStatic.instance.moneySystem.CheckForOffer();
        phone.Deactivate();
		ActivateMainPanel ();
		SetupUI ();
	    // A missing key reads as 0, so the button shows until istutorial is saved as 1.
	    tutorialButton.SetActive(PlayerPrefs.GetInt("istutorial") != 1);
    }

    public void GotoTapsellTest_Click()
    {
        Application.LoadLevel("TapsellTest");
    }

	public void SetPlayerName(string pName){
		playerNameText.text = pName;
	}

	void ActivateMainPanel(){
		mainPanel.SetActive (true);
		settingsPanel.Deactivate ();
	}
	public void SettingButton_Click(){
		settingsPanel.Activate ();
	}

	void SetupUI(){
		SetPlayerName (PlayerPrefs.GetString ("playername"));
		// The saved driver index picks the avatar from the store database; with no saved key,
		// driver 0 is used.
		avatarImage.sprite = MainStatic.instance.storeDB.drivers[PlayerPrefs.GetInt("activedriver")].picture;
		nicknameText.text = NickNameSettings.Instance.CurrentNicknameTitle;
    }
    public void PhoneButton_Click()
    {
        phone.Activate();
    }

	public void StartButtonOnClick(){
		var mode = PlayerPrefs.GetString("gamemode");
		// Football opens the team picker instead of loading a scene; an unrecognised mode does
		// nothing.
		if (mode == "classic")
            SceneManager.LoadScene("GameScene");
        else if(mode == "football")
			selectTeamPanel.SetActive (true);
		else if(mode == "police")
			SceneManager.LoadScene("GameScenePolice");
	}

	public void CarMarketButtonOnClick(){
		SceneManager.LoadScene("CarMarketScene");
	}
	public void TestIAB(){
		SceneManager.LoadScene("testIAB");
	}

	public void LeaderboardButtonOnClick(){
        MainStatic.instance.LeaderboardsOnClick();
    }
	public void RateButtonOnClick(){
        GeneralSettings.Instance.OpenRateWindow();
    }

    public void StoreButtonOnClick()
    {
        CanvasStatic.instance.OpenStorePanel();
    }

    public void PlayerNameOnClick()
    {
		MainStatic.instance.OpenSetNamePanel(true);
	}

	public void TutorialButtonOnClick()
	{
        MainStatic.instance.isTutorial = true;
        SceneManager.LoadScene("GameScene");
    }
	public void SelectGameModeButtonOnClick()
	{
        SceneManager.LoadScene("SelectGameModeScene");
    }

	public void ExitGame(){
		Application.Quit ();
	}
}
