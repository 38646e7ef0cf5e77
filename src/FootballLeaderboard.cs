/*
 * Shows two team passenger totals kept in "FootballResult" Parse rows. Activate signs up a new
 * Parse user when there is no stored name or no session. Otherwise it calls GetResults, which adds
 * this run's passengers to the player's team and reads both totals. The ContinueWith callbacks
 * record their outcomes in bool flags. Update reads those flags, clears them and then acts: it
 * saves the name and logs in, retries a taken name, shows the chart or shows the error text. Two
 * callbacks instead call SignUpWithName or GetResults themselves.
 */
using UnityEngine;
using System.Collections;

using Parse;
using System.Collections.Generic;

public class FootballLeaderboard : MonoBehaviour {

	public GameObject loadingText;
	public GameObject errorText;
	
	public FootballLeaderboardAnimation aniamtionPlayer;
	
	private bool shouldSetParseUserName;
	private string parseUserName;
	private string parseUserNameKey = "parseusername";
	
	private string playerName;
	private string playerNameKey = "playername";
	/// <summary>
	/// The random suffix that FindParseUserName accepted. Update appends it to playerName to
	/// rebuild the signed-up name.
	/// </summary>
	private int parseUserNumber;
	
	/// <summary>
	/// Each flag is set after its team row saves. The chart appears only when both are true, so a
	/// team with no row keeps the panel on loading text.
	/// </summary>
	private bool shouldSetResults1;
	private bool shouldSetResults2;
	private bool shouldFindParseUserName;
	private bool shouldShowErrorText;
	
	private OnBoardPassengers onBoardPass;
	private int perspolisResults;
	private int esteghlalResults;

	void Awake(){
		onBoardPass = GameManager.instance.onBoardPassengers.GetComponent<OnBoardPassengers>();
	}

	void Start () {
		
	}
	
	void Update () {
		
		if(shouldSetParseUserName){
			shouldSetParseUserName = false;
			
			// Rebuilds the name that was signed up. For example, "Default" with suffix 4821937
			// gives "Default4821937".
			SaveParseUserNameInPlayerPref(playerName + parseUserNumber);
			
			LoginAndGetResults();
			
		}else if(shouldSetResults1 && shouldSetResults2){
			shouldSetResults1 = false;
			shouldSetResults2 = false;
			
			aniamtionPlayer.Activate(esteghlalResults, perspolisResults);
			
			loadingText.SetActive(false);
			errorText.SetActive(false);
		}
		
		if(shouldFindParseUserName){
			shouldFindParseUserName = false;
			// A retry draws a seven-digit suffix. The first attempt in SignUpNewUser uses nine
			// digits.
			FindParseUserName(Random.Range(1000000,9999999));
		}
		
		if(shouldShowErrorText){
			shouldShowErrorText = false;
			ShowErrorText();
		}
	}
	
	/// <summary>
	/// Clears every flag so outcomes left over from an earlier activation do not fire. It also
	/// hides the chart and shows the loading text.
	/// </summary>
	private void Init(){

		if(PlayerPrefs.HasKey(parseUserNameKey))
			parseUserName = PlayerPrefs.GetString(parseUserNameKey);
		
		playerName = PlayerPrefs.GetString(playerNameKey, "Default");
		
		shouldSetResults1 = false;
		shouldSetResults2 = false;
		shouldSetParseUserName = false;
		shouldFindParseUserName = false;
		shouldShowErrorText = false;
		
		aniamtionPlayer.Deactivate();
		loadingText.SetActive(true);
		errorText.SetActive(false);
	}
		
	
	public void Activate(){
		Init();
		
		gameObject.SetActive(true);
		
		// Signing up replaces the stored name. Results are read directly only when both a stored
		// name and a current Parse user exist, and then after a half-second delay.
		if(parseUserName == null)
			SignUpNewUser();
		else if(ParseUser.CurrentUser == null)
			SignUpNewUser();
		else
			StartCoroutine("GetResultsStarter");
	}
	
	private void Deactivate(){
		gameObject.SetActive(false);
	}

	public void OkButtonOnClick(){
		// Stops a pending GetResultsStarter so that results are not fetched after the panel
		// closes.
		StopAllCoroutines();

		if(QuestManager.Instance.HasCompletedQuest())
			GameManager.instance.questCompleteSection.Activate();
		else
			GameManager.instance.gameOverPanel.gameObject.SetActive(true);
		
		Deactivate();
	}
	
	IEnumerator GetResultsStarter(){
		yield return new WaitForSeconds(0.5f);
		
		GetResults();
	}
	private void GetResults(){
		
		// Only the player's own team gets this run's count. The other team's row is incremented by
		// 0 and only read.
		int myEstPassengersInOneGo = 0;
		int myPersPassengersInOneGo = 0;
		if(FootballSceneManager.instance.footballTeam == FootballTeam.Esteghlal)
			myEstPassengersInOneGo = onBoardPass.footballPassInOneGo;
		else
			myPersPassengersInOneGo = onBoardPass.footballPassInOneGo;
		
		// Zeroes the counter before the queries start, so a later call does not add the same
		// passengers again.
		onBoardPass.footballPassInOneGo = 0;
		
		// Only the first matching row is used, because of the break. Example: a stored 120 plus 5
		// from this run displays 125 and saves an increment of 5.
		var query1 = ParseObject.GetQuery("FootballResult").WhereEqualTo("Team", "Esteghlal");
		query1.FindAsync().ContinueWith(t => {
			if (!t.IsFaulted) {
				int currentPersons = 0;
				foreach(ParseObject obj in t.Result){
					currentPersons = obj.Get<int>("Passengers");
					esteghlalResults = currentPersons + myEstPassengersInOneGo;
					
					obj.Increment("Passengers", myEstPassengersInOneGo);
					obj.SaveAsync().ContinueWith(s => {
						if(s.IsFaulted)
							shouldShowErrorText = true;
						else
							shouldSetResults1 = true;
					});
					break;
				}
			}else{
				shouldShowErrorText = true;
			}
		});
		
		var query2 = ParseObject.GetQuery("FootballResult").WhereEqualTo("Team", "Persepolis");
		query2.FindAsync().ContinueWith(t => {
			if (!t.IsFaulted) {
				int currentPersons = 0;
				foreach(ParseObject obj in t.Result){
					currentPersons = obj.Get<int>("Passengers");
					perspolisResults = currentPersons + myPersPassengersInOneGo;
					
					obj.Increment("Passengers", myPersPassengersInOneGo);
					obj.SaveAsync().ContinueWith(s => {
						if(s.IsFaulted)
							shouldShowErrorText = true;
						else
							shouldSetResults2 = true;
					});
					break;
				}
			}else{
				shouldShowErrorText = true;
			}
		});
		
	}
		
	private void SignUpNewUser(){
		
		// The logout is not awaited before the name search starts.
		ParseUser.LogOutAsync();
		FindParseUserName(Random.Range(100000000,999999999));
	}
	
	private void FindParseUserName(int i){
		Debug.Log(playerName + i);
		
		// A name is taken when any user holds it, whatever that user's password.
		ParseUser.Query.WhereEqualTo("username", playerName + i).CountAsync().ContinueWith(t => {
			// A failed count is treated as a free name. Sign-up is attempted anyway, and a sign-up
			// failure shows the error text.
			if(t.IsFaulted || t.Result == 0){
				parseUserNumber = i;
				SignUpWithName(playerName + i);
			}else
				shouldFindParseUserName = true;
		});
	}
	
	private void SaveParseUserNameInPlayerPref(string thisPlayerName){
		parseUserName = thisPlayerName;
		// Storing the name lets the next Activate skip sign-up when a Parse user is still current.
		PlayerPrefs.SetString(parseUserNameKey, thisPlayerName);
		MainStatic.instance.userService.SavePassword(thisPlayerName);
		PlayerPrefs.Save();
	}
	
	private void SignUpWithName(string thisPlayerName){
		MainStatic.instance.userService.Signup(thisPlayerName).ContinueWith(t => {
			if (t.IsFaulted) {
				Debug.Log("Couldn't sign up");
				
				foreach(var err in t.Exception.InnerExceptions){
					var parseErr = (Parse.ParseException) err;
					Debug.Log("Error code: " + parseErr.Code);
				}
				
				shouldShowErrorText = true;
				
			}else{
				// Update then saves the name and calls LoginAndGetResults.
				shouldSetParseUserName = true;
			}
		});
	}
	
	
	private void LoginAndGetResults(){
		// Logs in with the stored name only when there is no current user. Otherwise it reads the
		// results at once.
		if(ParseUser.CurrentUser == null){
			MainStatic.instance.userService.Login(parseUserName).ContinueWith(t => {
				if (t.IsFaulted) {
					foreach(var err in t.Exception.InnerExceptions){
						var parseErr = (Parse.ParseException) err;
						Debug.Log("Error code: " + parseErr.Code);
					}
					
					Debug.Log("Couldn't log in");
					shouldShowErrorText = true;
					
				}else{
					GetResults();
				}
			});
			
		}else
			GetResults();
			
	}

	/// <summary>
	/// Replaces the loading text with the error text and hides the chart.
	/// </summary>
	void ShowErrorText(){
		aniamtionPlayer.Deactivate();
		loadingText.SetActive(false);
		errorText.SetActive(true);
	}
	
}
