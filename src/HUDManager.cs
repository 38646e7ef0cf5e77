/*
 * Drives the in-game HUD: the avatar card, traffic light, hold-to-start hint, MOT card, near-miss
 * and car-full effects, and game-over totals. Start and ResetHUD put the panels into their opening
 * state and choose by game mode which cards appear. Football and police modes hide the MOT card
 * and avatar, while other modes show the MOT card only after enough game overs. ShowHoldStartTut
 * starts a coroutine that toggles the hint while the car is off. Effect holders are placed by
 * converting player world points to screen positions.
 */
using UnityEngine;
using System.Collections;

public class HUDManager : MonoBehaviour
{
	public GameObject testGameOverGO;
	public UnityEngine.UI.Text goScoreLabel;
	public UnityEngine.UI.Text goCoinLabel;
	public UnityEngine.UI.Button pauseButton;
	
	[Header("Avatar Pic & Name")]
	public Animator avatarPicName;
	public float showAvatarDelay;
	public UnityEngine.UI.Image avatarPic;
	public UnityEngine.UI.Text avatarName;
	public UnityEngine.UI.Text nicknameText;
	
	[Header("Traffic Light")]
	public Animator trafficLight;
	public UnityEngine.UI.Image lightImage;
	public Sprite greenLight;
	public Sprite redLight;
	
	[Header("Signs")]
	public MoveInOut policePresent;
	
	[Header("Others")]
	public MoveInOut policeFineImage;
	public Animator motCard;
	public Animator mirrorAnimator;
	
	public int timesBeforeMotAppears;
	
	[Header("Visual Effects")]
	public RectTransform nearMissHolder;
	public Animator nearMissAnimator;
	public UnityEngine.UI.Text nearMissText;
	public GameObject tutorialTick;
	public RectTransform carFullHolder;
	public Animator carFullAnimator;
	
	bool checkingHoldStart;
	
	public GameObject holdStartHolder;
	public GameObject holdStartTut;
	public GameObject holdStartNormal;
	public GameObject livesHolder;
	
	public GameObject tutorialsHelper;
	public GameObject heartsTutHolder;
	public GameObject footballTut;
	public GameObject footballTutPers;
	public GameObject footballTutEst;
	
	public float[] canvasLinesY;

	// Use this for initialization
	void Start ()
	{
		// The test game-over object is shown only in development builds.
		testGameOverGO.SetActive ( Debug.isDebugBuild );

		//Setting the avatar      
		SetupAvatar ();

		trafficLight.gameObject.SetActive (false);

		tutorialTick.SetActive (false);
		mirrorAnimator.gameObject.SetActive (false);
		
		holdStartHolder.SetActive(true);
		holdStartTut.SetActive(false);
		holdStartNormal.SetActive(false);
		
		checkingHoldStart = false;
		
		livesHolder.SetActive(false);
		
		
		tutorialsHelper.SetActive(false);
		heartsTutHolder.SetActive(false);

		if(GameManager.instance.gameMode == GameMode.Football){
			motCard.gameObject.SetActive (false);
			avatarPicName.gameObject.SetActive (false);
			// The Esteghlal team gets its own football tutorial, and any other team gets the other
			// one.
			if(FootballSceneManager.instance.footballTeam == FootballTeam.Esteghlal ){
				footballTutEst.SetActive (true);
				footballTutPers.SetActive (false);
			} else {
				footballTutEst.SetActive (false);
				footballTutPers.SetActive (true);
			}
		} else if(GameManager.instance.gameMode == GameMode.Police){
			motCard.gameObject.SetActive (false);
			avatarPicName.gameObject.SetActive (false);
		} else {
			// The MOT card stays hidden until the stats report at least timesBeforeMotAppears game
			// overs; after that it keeps its scene state.
			if(MainStatic.instance.statsManager.GetGameovers() < timesBeforeMotAppears){
				motCard.gameObject.SetActive (false);
			}
		}
    }
	
	public void SetupAvatar ()
	{
		SetPlayerName (PlayerPrefs.GetString ("playername"));
		nicknameText.text = NickNameSettings.Instance.CurrentNicknameTitle;
		avatarPic.sprite = GameManager.instance.driverManager.GetDriverPic ();
		avatarPic.SetNativeSize ();
	}

	public void SetPlayerName (string pName)
	{		
		avatarName.text = pName;
	}

	public void SetupGameOverPanel ()
	{
        // Coins below 9,999,999 are shown with thousands grouping, e.g. 1234567 shows as
        // 1,234,567; anything larger shows a fixed capped text.
        if (MainStatic.instance.moneySystem.CurrentCoins < 9999999)
        {
            goCoinLabel.text = string.Format("{0:#,###0}", MainStatic.instance.moneySystem.CurrentCoins);
        }
        else
        {
            goCoinLabel.text = "9,999,999+";
        }
		goScoreLabel.text = string.Format("{0:#,###0}", GameManager.instance.scoreManager.GetScore());
	}
	
	public void HideHUDButtons()
	{
		GameManager.instance.playerMoveForward.turnOnButton.gameObject.SetActive ( false );
		GameManager.instance.playerMoveForward.accelerateButton.gameObject.SetActive ( false );
		GameManager.instance.playerMoveForward.brakeButton.gameObject.SetActive ( false );
		GameManager.instance.playerMoveForward.hornButton.gameObject.SetActive ( false );
		pauseButton.gameObject.SetActive ( false );
	}
	
	public void ShowCarFullText ()
	{
		SetCarFullPosition ();
		carFullAnimator.SetTrigger ( Animator.StringToHash ( "Enter" ) );
	}
	
	public void SetNearMissEffectPosition ()
	{
		// The near-miss effect is placed at the player position shifted right by rightX, converted
		// to a screen point.
		nearMissHolder.anchoredPosition = GameManager.instance.WorldPointToScreenPoint ( GameManager.instance.playerCollision.myTransform.position + new Vector3 ( GameManager.instance.playerCollision.rightX, 0, 0 ) );
	}
	
	public void SetCarFullPosition ()
	{
		carFullHolder.anchoredPosition = GameManager.instance.WorldPointToScreenPoint ( GameManager.instance.playerCollision.myTransform.position + new Vector3 ( 0, 1, 0 ) );
	}
	
	public void ResetHUD ()
	{
		// Stopping coroutines ends any running CheckHoldingStart loop, which is why
		// checkingHoldStart is cleared below so ShowHoldStartTut can start it again.
		StopAllCoroutines ();
		
		// Deactivating animators
		trafficLight.gameObject.SetActive ( false );
		policeFineImage.Reset ();
		checkingHoldStart = false;
		holdStartNormal.SetActive ( false );
		livesHolder.SetActive (false);
		
		if(GameManager.instance.gameMode == GameMode.Football || GameManager.instance.gameMode == GameMode.Police){
			motCard.gameObject.SetActive (false);
			avatarPicName.gameObject.SetActive (false);
		} else {
			if(MainStatic.instance.statsManager.GetGameovers() < timesBeforeMotAppears) {
				motCard.gameObject.SetActive (false);
			} else {
				// Turning the objects off and back on re-enables them, so their Animators start
				// again from the entry state.
				motCard.gameObject.SetActive (false);
				motCard.gameObject.SetActive (true);
				avatarPicName.gameObject.SetActive (false);
				avatarPicName.gameObject.SetActive (true);
			}
		}
		
		
		policePresent.Reset();
		
		GameManager.instance.carProperties.ResetPropertyButtons();
	}
	
	public void ShowHoldStartTut(){
		// The flag stops a second call from starting a duplicate coroutine while one is running.
		if ( !checkingHoldStart ) {
			checkingHoldStart = true;
			holdStartNormal.SetActive(true);
			StartCoroutine ( "CheckHoldingStart" );
		}
	}
	
	IEnumerator CheckHoldingStart ()
	{
		// The loop runs until the car is no longer off, waiting about one frame each pass. It
		// hides the hint while the car is turning on and shows it again otherwise; once the car
		// runs, the hint is hidden.
		while ( GameManager.instance.playerMoveForward.carOff ) {
			yield return new WaitForSeconds ( Time.deltaTime );
			if (GameManager.instance.playerMoveForward.turningOn) {
				if(holdStartNormal.activeSelf){
					holdStartNormal.SetActive(false);
				}
			} else {
				if(!holdStartNormal.activeSelf){
					holdStartNormal.SetActive(true);
				}
			}
		}
		holdStartNormal.SetActive(false);
	}
}
