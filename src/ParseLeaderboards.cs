/*
 * Shows three leaderboards, by score, passengers dropped off and tyre replace time, for players at
 * the same level, backed by Parse "PlayerScore" objects. SetUpUser checks the connection, loads
 * local stats, then signs up a new numbered user, sends the score, or fetches the boards. The
 * Parse continuations do not touch the UI or PlayerPrefs; they set should… flags that Update
 * consumes once each. The chain runs FindParseUserName, SignUpWithName, then Update saves the name
 * and calls LoginAndSendScore, which calls SendScore, then GetHighScores, whose three board
 * queries each start a rank count that raises the player's own card flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Parse;
using System.Net.NetworkInformation;
using System.Net;

public class ParseLeaderboards : MonoBehaviour
{
	private UserService userService;
	private string parseUserName;
	private int parseUserNumber;

	/// <summary>
	/// Set from task continuations and cleared by Update, which is where the matching UI or
	/// PlayerPrefs work happens.
	/// </summary>
	private bool shouldSetParseUserName;
	private bool shouldSetScoreObjectID;
	private bool shouldSetScoreLabels; 
	private bool shouldSetPassengerLabels; 
	private bool shouldSetTyreLabels;
	private bool shouldSetMyScoreLabels;
	private bool shouldSetMyPassengerLabels;
	private bool shouldSetMyTyreLabels;
	private bool shouldFindParseUserName;
	private bool shouldShowErrorText;
	
	private int highScore;
	private string playerName;
	private int playerLevel;
	private int passengersDroppedOff;
	private float tyreReplaceTime;
	private string playerScoreObjectID;

	/// <summary>
	/// Sizes the name and value arrays in Awake; changing it afterwards does not resize them, but
	/// it still limits the queries and loops.
	/// </summary>
	public int numberOfHighScores;
	private int numberOfHighScoresRetrieved;
	private int numberOfPassengersRetrieved;
	private int numberOfTyresRetrieved;

	private string[] highScoreNames;
	private int[] highScoreNumbers; 

	private int[] highPassengerNumbers;
	private string[] highPassengerNames; 

	private float[] highTyreNumbers;
	private string[] highTyreNames; 

	private string parseUserNameKey = "parseusername";
	private string playerNameKey = "playername";
	private string playerScoreObjectIDKey = "playerscoreobjectid";

	private bool isLoggedIn;
	/// <summary>
	/// Reset to false by GetPlayerNameAndHighScore whenever the stored high score differs from the
	/// last one loaded.
	/// </summary>
	private bool hasSentScore;
	
	private int scoresRank;
	private int passengersRank;
	private int tyresRank;

	public GameObject scoresLayout;
	public LeaderboardsCard scoresMyCard;

	public GameObject passengersLayout;
	public LeaderboardsCard passengersMyCard;

	public GameObject tyresLayout;
	public LeaderboardsCard tyresMyCard;

	public GameObject notConnectedText;
	public GameObject errorText;

	public Transform scoresCardParent;
	public Transform passengersCardParent;
	public Transform tyresCardParent;
	public LeaderboardsCard cardPrefab;

	public GameObject refreshArrowGameObject;
	public RefreshRotation refreshArrow;

	public UnityEngine.UI.Text rankInfoText;

	/// <summary>Address opened to check that the device is online.</summary>
	public string connectionCheckUrl = "http://www.google.com";

	[Header("Tabs")]
	public GameObject scoreTab;
	public GameObject passengerTab;
	public GameObject tyreTab;

	private bool hasRetrievedScores;
	private bool hasRetrievedPassengers;
	private bool hasRetrievedTyres;

	private System.Action showScores;
	private System.Action showPassengers;
	private System.Action showTyres;

	void Awake()
	{
		userService = MainStatic.instance.userService;
		highScoreNames = new string[numberOfHighScores];
		highScoreNumbers = new int[numberOfHighScores];

		highPassengerNames = new string[numberOfHighScores];
		highPassengerNumbers = new int[numberOfHighScores];

		highTyreNames = new string[numberOfHighScores];
		highTyreNumbers = new float[numberOfHighScores];

		showScores = ShowScoresTab;
		showPassengers = ShowPassengersTab;
		showTyres = ShowTyresTab;
	}

	void Update()
	{
		if(shouldSetParseUserName)
		{
			shouldSetParseUserName = false;
			// The name is playerName followed by the number found free, e.g. "Player" and 1234567
			// give "Player1234567"; it must be saved before logging in, since Login reads the
			// password stored under that name.
			SaveParseUserNameInPlayerPref(playerName + parseUserNumber);
			LoginAndSendScore();
		}

		if(shouldFindParseUserName)
		{
			shouldFindParseUserName = false;
			// Retries after a name collision with a 7-digit number; the first attempt from
			// SignUpNewUser uses 9 digits.
			FindParseUserName(Random.Range(1000000, 9999999));
		}

		if(shouldSetScoreObjectID)
		{
			shouldSetScoreObjectID = false;
			PlayerPrefs.SetString(playerScoreObjectIDKey, playerScoreObjectID);
			PlayerPrefs.Save();
		}

		// Only the score board's arrival stops the refresh arrow; the other two boards just
		// appear.
		if(shouldSetScoreLabels)
		{
			refreshArrow.StopRotation();
			refreshArrowGameObject.SetActive(false);
			scoresLayout.SetActive(true);
			shouldSetScoreLabels = false;
			SetScoreLabels();
		}

		if(shouldSetMyScoreLabels)
		{
			shouldSetMyScoreLabels = false;
			scoresMyCard.gameObject.SetActive(true);
			scoresMyCard.SetLabels(scoresRank, highScore, playerName);
		}

		if(shouldSetPassengerLabels)
		{
			passengersLayout.SetActive(true);
			shouldSetPassengerLabels = false;
			SetPassengerLabels();
		}

		if(shouldSetMyPassengerLabels)
		{
			shouldSetMyPassengerLabels = false;
			passengersMyCard.gameObject.SetActive(true);
			passengersMyCard.SetLabels(passengersRank, passengersDroppedOff, playerName);
		}

		if(shouldSetTyreLabels)
		{
			tyresLayout.SetActive(true);
			shouldSetTyreLabels = false;
			SetTyreLabels();
		}

		if(shouldSetMyTyreLabels)
		{
			shouldSetMyTyreLabels = false;
			tyresMyCard.gameObject.SetActive(true);
			tyresMyCard.SetLabels(tyresRank, tyreReplaceTime, playerName);
		}

		if(shouldShowErrorText)
		{
			shouldShowErrorText = false;
			ShowErrorText();
		}
	}

	public void SetLeaderboardsInitialState()
	{
		string playerTitle = NickNameSettings.Instance.nicknames[NickNameSettings.Instance.PlayerLevel].title;
		rankInfoText.text = "ﺎﻫ" + playerTitle + " ﻦﻴﺑ ﺎﻤﺷ ﻪﺒﺗﺭ";

		notConnectedText.SetActive(false);
		errorText.SetActive(false);

		scoresLayout.SetActive(false);
		scoresMyCard.gameObject.SetActive(false);

		passengersLayout.SetActive(false);
		passengersMyCard.gameObject.SetActive(false);

		tyresLayout.SetActive(false);
		tyresMyCard.gameObject.SetActive(false);

		refreshArrowGameObject.SetActive(true);
		refreshArrow.StartRotation();

		hasRetrievedScores = false;
		hasRetrievedPassengers = false;
		hasRetrievedTyres = false;
		shouldShowErrorText = false;
	}

	// Public Methods
	public void OpenLeaderboard()
	{
		SetUpUser();
	}

	public void SetUpUser()
	{
		// InternetIsConnected makes a blocking request, so this call stalls the frame until it
		// answers or fails.
		if(InternetIsConnected())
		{
			GetPlayerNameAndHighScore();

			// Order matters: no stored name or no current Parse user leads to sign-up, an unsent
			// score is sent first, and only then are boards fetched directly.
			if(parseUserName == null)
			{
				SignUpNewUser();
			}

			else if(ParseUser.CurrentUser == null)
			{
				SignUpNewUser();
			}

			else if(!hasSentScore)
			{
				SendScore();
			}
			
			else 
			{
				GetHighScores();
			}
			
		}
		else
		{
			// Offline, nothing is queried and only the not-connected text shows.
			refreshArrow.StopRotation();
			refreshArrowGameObject.SetActive(false);
			notConnectedText.SetActive(true);
		}
		
	}

	void GetPlayerNameAndHighScore()
	{
		if(PlayerPrefs.HasKey(parseUserNameKey))
		{
			parseUserName = PlayerPrefs.GetString(parseUserNameKey);
		}

		// Falls back to "Default", which then prefixes the generated user name.
		playerName = PlayerPrefs.GetString(playerNameKey, "Default");
		playerScoreObjectID = PlayerPrefs.GetString(playerScoreObjectIDKey);
		playerLevel = NickNameSettings.Instance.PlayerLevel;
		passengersDroppedOff = MainStatic.instance.statsManager.GetPassengersDroppedOff();
		tyreReplaceTime = MainStatic.instance.statsManager.GetTyreReplaceTime();
		// A high score other than the one sent is sent again.
		if(MainStatic.instance.statsManager.HighScore != highScore)
			hasSentScore = false;
		highScore = MainStatic.instance.statsManager.HighScore;

	}

	void SignUpNewUser()
	{		
		// Logs out any current user so the sign-up below starts a fresh session.
		ParseUser.LogOutAsync();
		FindParseUserName(Random.Range(100000000, 999999999));
	}

	void FindParseUserName(int i)
	{
		Debug.Log(playerName + i);
		string newParseUserName = playerName + i;

		// A name is taken when any user holds it, whatever that user's password.
		ParseUser.Query.WhereEqualTo("username", newParseUserName).CountAsync().ContinueWith(t =>
		{

			// A failed count is handled like zero matches, so sign-up is attempted with that name.
			if(t.IsFaulted || t.Result == 0)
			{
				Debug.Log("User not found");
				// Stored for Update, which rebuilds the same name from playerName and this number.
				parseUserNumber = i;
				SignUpWithName(playerName + i);
				return;
			}
			else
			{
				Debug.Log("Found!");
				shouldFindParseUserName = true;
			}
			
			return;
			
		});

	}

	void SaveParseUserNameInPlayerPref(string thisPlayerName)
	{
		parseUserName = thisPlayerName;

		PlayerPrefs.SetString(parseUserNameKey, thisPlayerName);
		userService.SavePassword(thisPlayerName);
		PlayerPrefs.Save();
	}

	void SignUpWithName(string thisPlayerName)
	{

		userService.Signup(thisPlayerName).ContinueWith(t =>
			{
				if(t.IsFaulted)
				{
					Debug.Log("Couldn't sign up");
					using(IEnumerator<System.Exception> enumerator = t.Exception.InnerExceptions.GetEnumerator())
					{
						while(enumerator.MoveNext())
						{
							ParseException error = (ParseException)enumerator.Current;
							Debug.Log("Error code: " + error.Code);
						}
					}
					shouldShowErrorText = true;
				}
				else
				{
					Debug.Log("Sign up success");
					// Raising a flag instead of saving here keeps the PlayerPrefs writes inside
					// Update.
					shouldSetParseUserName = true; 
				}
				
				return;
			}
			);
	}

	void LoginAndSendScore()
	{
		userService.Login(parseUserName).ContinueWith(t =>
			{
				if(t.IsFaulted)
				{
					using(IEnumerator<System.Exception> enumerator = t.Exception.InnerExceptions.GetEnumerator())
					{
						while(enumerator.MoveNext())
						{
							ParseException error = (ParseException)enumerator.Current;
							Debug.Log("Error code: " + error.Code);
						}
					}

					Debug.Log("Couldn't log in");
					shouldShowErrorText = true;
				}
				else
				{
					Debug.Log("Login successful");
					isLoggedIn = true;
					// Called straight from the callback; SendScore itself only starts Parse tasks.
					SendScore();
				}
				
				return;
			}
			);
	}

	void SendScore()
	{
		ParseObject playerScore = null;

		// All earlier rows for this user are deleted (without waiting) and a new row is saved, so
		// a successful send leaves one current row per user name.
		var nameQuery = ParseObject.GetQuery("PlayerScore").WhereEqualTo("ParseName", parseUserName);

		nameQuery.FindAsync().ContinueWith(t =>
		{

			if(!t.IsFaulted)
			{
				foreach (ParseObject obj in t.Result)
				{
					obj.DeleteAsync();

				}

				playerScore = new ParseObject("PlayerScore");
				playerScore["ParseName"] = parseUserName;
				playerScore["Score"] = highScore;
				playerScore["Name"] = playerName;
				playerScore["Level"] = playerLevel;
				playerScore["PassengersDroppedOff"] = passengersDroppedOff;
				playerScore["TyreReplaceTime"] = tyreReplaceTime;

				playerScore.SaveAsync().ContinueWith(k =>
				{

					if(!k.IsFaulted)
					{
						hasSentScore = true;
						Debug.Log("Score Saved");
						// The boards are fetched only after the save succeeds, so the player's new
						// row can be counted in the ranks.
						GetHighScores();
					}
					else
					{
						using(IEnumerator<System.Exception> enumerator = k.Exception.InnerExceptions.GetEnumerator())
						{
							while(enumerator.MoveNext())
							{
								ParseException error = (ParseException)enumerator.Current;
								Debug.Log("Error code: " + error.Code);
							}
						}

						Debug.Log("Error: Could not save score");
						shouldShowErrorText = true;
					}
					
					return;
				});
			}
			else
			{
				using(IEnumerator<System.Exception> enumerator = t.Exception.InnerExceptions.GetEnumerator())
				{
					while(enumerator.MoveNext())
					{
						ParseException error = (ParseException)enumerator.Current;
						Debug.Log("Error code: " + error.Code);
					}
				}

				Debug.Log("Couldn't complete retrieve query");
				shouldShowErrorText = true;
			}
			return;
		});
		
	}

	/// <summary>
	/// True when no Parse user name has ever been stored on this device.
	/// </summary>
	bool IsFirstTime()
	{
		Debug.Log("ParseUserName: " + PlayerPrefs.GetString(parseUserNameKey));
		return !PlayerPrefs.HasKey(parseUserNameKey);
	}

	/// <summary>
	/// The three queries run independently; each raises its own flags, and any failure raises the
	/// shared error flag.
	/// </summary>
	void GetHighScores()
	{
		GetPassengers();
		GetTyres();
		GetScores();
	}

	void GetPassengers()
	{

		// Same level only, most passengers first, at most numberOfHighScores rows.
		var passengersQuery = ParseObject.GetQuery("PlayerScore")
			.WhereEqualTo("Level", playerLevel)
			.WhereExists("PassengersDroppedOff")
			.OrderByDescending("PassengersDroppedOff")
			.Limit(numberOfHighScores); 

		passengersQuery.FindAsync().ContinueWith(t =>
			{

				if(!t.IsFaulted)
				{
					int num = 0;
					foreach (ParseObject obj in t.Result)
					{
						// Keeps writes inside the arrays even if the server returns more rows than
						// requested.
						if(num == numberOfHighScores)
							break;

						highPassengerNumbers[num] = obj.Get<int>("PassengersDroppedOff");
						highPassengerNames[num] = obj.Get<string>("Name");
						num++;

					}

					// May be fewer than numberOfHighScores; the label loop draws only this many
					// cards.
					numberOfPassengersRetrieved = num;
					GetMyPassengerRank();
					shouldSetPassengerLabels = true;
				}
				else 
				{
					Debug.Log("passengers faulted");
					shouldShowErrorText = true;
				}
				return;

			}
			);

	}

	void GetTyres()
	{

		var tyresQuery = ParseObject.GetQuery("PlayerScore")
			.WhereEqualTo("Level", playerLevel)
			.WhereExists("TyreReplaceTime")
			.OrderBy("TyreReplaceTime")
			.Limit(numberOfHighScores); 

		tyresQuery.FindAsync().ContinueWith(t =>
			{

				if(!t.IsFaulted)
				{
					int num = 0;
					foreach (ParseObject obj in t.Result)
					{
						if(num == numberOfHighScores)
							break;

						highTyreNumbers[num] = obj.Get<float>("TyreReplaceTime");
						highTyreNames[num] = obj.Get<string>("Name");
						num++;

					}

					numberOfTyresRetrieved = num;
					GetMyTyreRank();
					shouldSetTyreLabels = true;
				}
				else
				{
					shouldShowErrorText = true;
				}

				return;

			}
			);

	}

	void GetScores()
	{

		// Unlike the other two boards there is no WhereExists filter here.
		var scoreQuery = ParseObject.GetQuery("PlayerScore")
			.WhereEqualTo("Level", playerLevel)
			.OrderByDescending("Score")
			.Limit(numberOfHighScores); 

		scoreQuery.FindAsync().ContinueWith(t =>
			{

				if(!t.IsFaulted)
				{
					int num = 0;

					foreach (ParseObject obj in t.Result)
					{
						if(num == numberOfHighScores)
							break;

						highScoreNumbers[num] = obj.Get<int>("Score");
						highScoreNames[num] = obj.Get<string>("Name");
						num++;

					}

					numberOfHighScoresRetrieved = num;

					Debug.Log("High scores retrieved");
					GetMyScoreRank();
					shouldSetScoreLabels = true;

				}
				else
				{
					using(IEnumerator<System.Exception> enumerator = t.Exception.InnerExceptions.GetEnumerator())
					{
						while(enumerator.MoveNext())
						{
							ParseException error = (ParseException)enumerator.Current;
							Debug.Log("Error code: " + error.Code);
						}
					}

					Debug.Log("Couldn't get high scores");
					shouldShowErrorText = true;
				}
			}
			);

	}

	void GetMyScoreRank()
	{
		// Rank is 1 plus the number of players at this level with a strictly greater score, so
		// ties share a rank: others at 900, 800, 800 and own 800 give 1 + 1 = 2.
		scoresRank = 1;

		var myScoreQuery = ParseObject.GetQuery("PlayerScore")
			.WhereEqualTo("Level", playerLevel)
			.WhereGreaterThan("Score", highScore); 

		myScoreQuery.CountAsync().ContinueWith(t =>
			{

				if(!t.IsFaulted)
				{
					scoresRank += t.Result;

					Debug.Log("Rank: " + scoresRank);
					Debug.Log("All Done!");
					SetPlayerScoreAndRank();
				}
				else
				{
					using(IEnumerator<System.Exception> enumerator = t.Exception.InnerExceptions.GetEnumerator())
					{
						while(enumerator.MoveNext())
						{
							ParseException error = (ParseException)enumerator.Current;
							Debug.Log("Error code: " + error.Code);
						}
					}

					// On failure only logs; the player's own score card stays hidden.
					Debug.Log("Couldn't get my rank");
				}
				return;
			}   
			);
	}

	void GetMyPassengerRank()
	{
		passengersRank = 1;

		var myPassengerQuery = ParseObject.GetQuery("PlayerScore")
			.WhereEqualTo("Level", playerLevel)
			.WhereGreaterThan("PassengersDroppedOff", passengersDroppedOff); 

		myPassengerQuery.CountAsync().ContinueWith(t =>
			{

				if(!t.IsFaulted)
				{
					passengersRank += t.Result;
					SetPlayerPassengerRank();
				}

				return;
			}        
			);
	}

	void GetMyTyreRank()
	{
		tyresRank = 1;

		// Strictly less time counts as better, matching the ascending tyre board.
		var myTyreQuery = ParseObject.GetQuery("PlayerScore")
			.WhereEqualTo("Level", playerLevel)
			.WhereLessThan("TyreReplaceTime", tyreReplaceTime);

		myTyreQuery.CountAsync().ContinueWith(t =>
			{

				if(!t.IsFaulted)
				{
					tyresRank += t.Result;
					SetPlayerTyreRank();
				}

				return;
			}
			);
	}

	public void Retry()
	{
		SetUpUser();
	}

	#region Public Methods

	void SetScoreLabels()
	{

		// Old cards are destroyed first so repeated openings do not stack duplicates.
		foreach(Transform childTrans in scoresCardParent.transform)
		{
			Destroy(childTrans.gameObject);
		}

		for(int i = 0 ; i < numberOfHighScoresRetrieved; i++)
		{
			LeaderboardsCard card = Instantiate(cardPrefab);
			card.transform.parent = scoresCardParent;
			card.transform.localScale = new Vector3(1f, 1f, 1f);

			// Standard competition ranking by walking back over equal neighbours: values 50, 40,
			// 40, 40, 30 give ranks 1, 2, 2, 2, 5 (for index 3 the rank drops from 4 to 2,
			// stopping at 50).
			int thisScoreRank = i + 1;
			int neighbourCounter = 1;

			while(i != 0 && i - neighbourCounter >= 0)
			{
				if(highScoreNumbers[i] == highScoreNumbers[i - neighbourCounter])
				{
					thisScoreRank--;
					neighbourCounter++;
				}
				else
				{
					break;
				}
			}

			card.SetLabels(thisScoreRank, highScoreNumbers[i], highScoreNames[i]);
		}

	}

	void SetPassengerLabels()
	{
		foreach(Transform childTrans in passengersCardParent.transform)
		{
			Destroy(childTrans.gameObject);
		}

		for(int i = 0 ; i < numberOfPassengersRetrieved; i++)
		{
			LeaderboardsCard card = Instantiate(cardPrefab);
			card.transform.parent = passengersCardParent;
			card.transform.localScale = new Vector3(1f, 1f, 1f);

			int thisScoreRank = i + 1;
			int neighbourCounter = 1;

			while(i != 0 && i - neighbourCounter >= 0)
			{
				if(highPassengerNumbers[i] == highPassengerNumbers[(i - neighbourCounter)])
				{
					thisScoreRank--;
					neighbourCounter++;
				}
				else
				{
					break;
				}
			}

			card.SetLabels(thisScoreRank, highPassengerNumbers[i], highPassengerNames[i]);
		}
	}

	void SetTyreLabels()
	{

		foreach(Transform childTrans in tyresCardParent.transform)
		{
			Destroy(childTrans.gameObject);
		}

		for(int i = 0 ; i < numberOfTyresRetrieved; i++)
		{
			LeaderboardsCard card = Instantiate(cardPrefab);
			card.transform.parent = tyresCardParent;
			card.transform.localScale = new Vector3(1f, 1f, 1f);

			int thisScoreRank = i + 1;
			int neighbourCounter = 1;

			while(i != 0 && i - neighbourCounter >= 0)
			{
				// Ties are detected by exact float equality of the replace times.
				if(highTyreNumbers[i] == highTyreNumbers[(i - neighbourCounter)])
				{
					thisScoreRank--;
					neighbourCounter++;
				}
				else
				{
					break;
				}
			}
			
			card.SetLabels(thisScoreRank, highTyreNumbers[i], highTyreNames[i]);
		}
	}
	
	void SetPlayerScoreAndRank()
	{
		// Only sets a flag; Update shows the card with the rank computed by GetMyScoreRank.
		shouldSetMyScoreLabels = true;
	}

	void SetPlayerPassengerRank()
	{
		shouldSetMyPassengerLabels = true;
	}

	void SetPlayerTyreRank()
	{
		shouldSetMyTyreLabels = true;
	}

	public void ScoresTabOnClick()
	{
		ShowScoresTab();
	}
	
	public void PassengersTabOnClick()
	{
		ShowPassengersTab();
	}
	
	public void TyresTabOnClick()
	{
		ShowTyresTab();
	}
	
	void ShowScoresTab()
	{
		passengerTab.SetActive(false);
		tyreTab.SetActive(false);
		scoreTab.SetActive(true);
	}
	
	void ShowPassengersTab()
	{
		scoreTab.SetActive(false);
		tyreTab.SetActive(false);
		passengerTab.SetActive(true);
	}
	
	void ShowTyresTab()
	{
		passengerTab.SetActive(false);
		scoreTab.SetActive(false);
		tyreTab.SetActive(true);
	}
	
	#endregion

	#region Helpers
	
	/// <summary>
	/// Any exception, such as a timeout or DNS failure, is reported as not connected.
	/// </summary>
	bool InternetIsConnected()
	{
		try
		{
			using (var client = new WebClient())
			using (client.OpenRead(connectionCheckUrl))
			{
				return true;
			}
		}
		catch
		{
			return false;
		}
	}

	/// <summary>
	/// Hides every tab and the spinner so only the error message remains visible.
	/// </summary>
	void ShowErrorText()
	{
		notConnectedText.SetActive(false);
		scoreTab.SetActive(false);
		passengerTab.SetActive(false);
		tyreTab.SetActive(false);
		refreshArrow.StopRotation();
		refreshArrowGameObject.SetActive(false);
		errorText.SetActive(true);
	}

	public void RetryButtonOnClick()
	{
		// Resets visibility and retrieval flags before starting the whole sign-in and fetch
		// sequence again.
		SetLeaderboardsInitialState();
		OpenLeaderboard();
	}
	
	#endregion
}
