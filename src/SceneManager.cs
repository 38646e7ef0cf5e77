/*
 * Loads scenes by name behind a loading screen, sometimes showing a banner ad first, and sets up
 * each scene by its build number once it has loaded. LoadScene records the target name and hands
 * _ActuallyLoadScene to the loading screen as its callback; if a banner is due, the ad runs and
 * _BannerDone clears the flag and calls back in, so the second pass loads the level.
 * OnLevelWasLoaded then places the coin label, starts music and audio, runs the tutorial check or
 * opens the market tab, and turns the loading screen off for every scene but the loading scene.
 */
using UnityEngine;

public class SceneManager
{
	#region Numbers
	/// <summary>
	/// Build indexes compared in OnLevelWasLoaded and passed to LoadMarketScene.
	/// </summary>
	private const int menuSceneNumber = 1;
	private const int gameSceneNumber = 2;
	private const int loadingSceneNumber = 3;

	private const int carMarketSceneNumber = 4;
	public const int myCarsSceneNumber = 5;
	public const int repairsSceneNumber = 6;
	public const int buyCarsSceneNumber = 7;
	public const int driversSceneNumber = 8;
	public const int cassettesSceneNumber = 9;
	public const int hornsSceneNumber = 10; 

	public const int gameSceneFootballNumber = 11; 
	public const int gameScenePoliceNumber = 13; 

	public const int selectGameModeSceneNumber = 12; 

	#endregion Numbers
	static string defaultScene = "SelectGameModeScene";

	private static bool storeDBReady;
	private static bool coinLabelReady;

	private static string sceneName;

	public static void LoadDefaultScene()
	{
		storeDBReady = false;
		coinLabelReady = false;

		LoadScene(defaultScene);
	}

	/// <summary>
	/// Time.time of the last banner; banners are spaced by GeneralSettings.BannerAdShowDelay.
	/// </summary>
	public static float lastBannerShowTime;

	public static void LoadScene(string sceneName)
	{
		showBanner = false;
		// A banner is due only after 20 seconds of play, once the delay has passed and an ad is
		// available.
		if ( (Time.time > 20) // don't show banner on first intro
		    && (Time.time-lastBannerShowTime>=GeneralSettings.Instance.BannerAdShowDelay)
		    && (InterestialAdManager.Instance.IsBannerAdAvailable))
		{
			lastBannerShowTime=Time.time;
			showBanner=true;
		}

		// Compares with the previous scene before it is overwritten, so a loading tip shows when
		// entering or leaving GameScene.
		bool showTips = (sceneName == "GameScene" || SceneManager.sceneName == "GameScene");

		SceneManager.sceneName = sceneName;

		MainStatic.instance.loading.TurnOn(_ActuallyLoadScene, showTips);
	}

	static bool showBanner;

	static private void _ActuallyLoadScene()
	{
		if (showBanner)
		{
			InterestialAdManager.Instance.ShowBanner(_BannerDone);
		}
		else 
		{
			CanvasStatic.instance.DestroyBlack();
			coinLabelReady = false;
			Application.LoadLevel(sceneName);
		}
	}

	static private void _BannerDone(AdShowResult arg1, string arg2)
	{
		// Cleared first so the call below loads the level instead of showing another banner.
		showBanner = false;
		_ActuallyLoadScene();
	}

	//game going to be start by preloader scene, so if default scene showing run this method for replace with preloader else just reload default scene
	public static void LoadGame(string defaultScene)
	{
		// Without MainStatic the game starts through LoadingScene, which later loads the
		// remembered default scene.
		if (MainStatic.instance == null)
		{
			SceneManager.defaultScene = defaultScene;
			Application.LoadLevel("LoadingScene");	
		}
		else
		{		
			LoadScene(defaultScene);
		}
	}

	public static void LoadMarketScene(int num)
	{
		// Added on top of the market scene without unloading it.
		Application.LoadLevelAdditive(num); 
	}

	public static void OnLevelWasLoaded(int levelNumber)
	{
		if (Debug.isDebugBuild && CanvasStatic.instance)
		{
			CanvasStatic.instance.fps.lastTime = 0;
		}

		switch (levelNumber)							
		{
		case menuSceneNumber:
			CanvasStatic.instance.SetCoinLabelPosition(120f, -26f);
			CanvasStatic.instance.SetCoinLabelScale(0.8f, 0.8f);

			SoundManager.instance.PlayMenuMusic();
			break;
		case gameSceneNumber:
			SoundManager.instance.SetupDriverAudios();
			SoundManager.instance.SetupPassengerAudios();
			SoundManager.instance.SetupEnvironmentAudios();

			CanvasStatic.instance.SetCoinLabelPosition(120f, -20f);
			CanvasStatic.instance.SetCoinLabelScale(1f, 1f);

			SoundManager.instance.PlayRandomMusic();

			CheckTutorial();
			break;
		case loadingSceneNumber:
			break;
		case carMarketSceneNumber:
			CanvasStatic.instance.SetCoinLabelPosition(120f, -20f);
			CanvasStatic.instance.SetCoinLabelScale(1f, 1f);

			// If the current BG music is not the default one
			if(SoundManager.instance.currentMusic != SoundManager.musicType.MAIN_MENU)
			{
				SoundManager.instance.PlayMenuMusic();
			}
			MainStatic.instance.loading.TurnOff();
			LoadCorrectTab();
			break;
		case gameSceneFootballNumber:
			SoundManager.instance.SetupDriverAudios();
			SoundManager.instance.SetupPassengerAudios();
			SoundManager.instance.SetupEnvironmentAudios();

			CanvasStatic.instance.SetCoinLabelPosition(120f, -20f);
			CanvasStatic.instance.SetCoinLabelScale(1f, 1f);

			SoundManager.instance.PlayRandomMusic();

			GameManager.instance.tutorialManager.tutorialBlackScreen.SetActive(false);
			break;
		case gameScenePoliceNumber:
			SoundManager.instance.SetupEnvironmentAudios();

			CanvasStatic.instance.SetCoinLabelPosition(120f, -20f);
			CanvasStatic.instance.SetCoinLabelScale(1f, 1f);

			SoundManager.instance.PlayRandomMusic();

			GameManager.instance.tutorialManager.tutorialBlackScreen.SetActive(false);
			break;
		default:
			break;
		}

		if (levelNumber != loadingSceneNumber)
		{
			MainStatic.instance.loading.TurnOff();
		}
	} 

	/// <summary>
	/// A stored "istutorial" of 1 turns the tutorial on; during the tutorial quest progress is
	/// switched off through DoNotCount, otherwise the tutorial's black screen is hidden.
	/// </summary>
	static void CheckTutorial()
	{
		if (PlayerPrefs.GetInt("istutorial") == 1)
		{
			MainStatic.instance.isTutorial = true;
		}
		if(MainStatic.instance.isTutorial)
		{
			GameManager.instance.tutorialManager.StartTutorial();

			QuestManager.Instance.DoNotCount = true;
		}
		else
		{
			GameManager.instance.tutorialManager.tutorialBlackScreen.SetActive(false);
		}
	}

	static void LoadCorrectTab()
	{
		// An itemNumber of -1 opens the car shop; otherwise the tab matches the current offer's
		// item kind.
		if (MainStatic.instance.specialOfferManager.itemNumber == -1)
		{
			LoadMarketScene(buyCarsSceneNumber);	
		}
		else
		{
			switch ((OfferableObject)MainStatic.instance.specialOfferManager.currentOffer)
			{
			case OfferableObject.Car:
				LoadMarketScene(buyCarsSceneNumber);
				break;
			case OfferableObject.Bumper:
				LoadMarketScene(myCarsSceneNumber);			
				break;
			case OfferableObject.Spoiler:
				LoadMarketScene(myCarsSceneNumber);
				break;
			case OfferableObject.Tyre:	
				LoadMarketScene(myCarsSceneNumber);
				break;
			case OfferableObject.Driver:
				LoadMarketScene(driversSceneNumber);
				break;
			case OfferableObject.Cassette:
				LoadMarketScene(cassettesSceneNumber);
				break;
			case OfferableObject.Horn:
				LoadMarketScene(hornsSceneNumber);
				break;
			}
		}
	}
}
