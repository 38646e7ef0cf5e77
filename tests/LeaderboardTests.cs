// Job 7: the leaderboards against the Parse stand-in's server.
using System.Text.RegularExpressions;
using Parse;
using UnityEngine;
using Xunit;

public class LeaderboardTests
{
	/// <summary>
	/// Saves one PlayerScore row with the values every board reads; ParseName is the shown name
	/// with "1" added.
	/// </summary>
	static void Row(string name, int score, int passengers, float tyreTime)
	{
		ParseObject row = new ParseObject("PlayerScore");
		row["ParseName"] = name + "1";
		row["Name"] = name;
		row["Level"] = 0;
		row["Score"] = score;
		row["PassengersDroppedOff"] = passengers;
		row["TyreReplaceTime"] = tyreTime;
		row.SaveAsync();
	}

	[Fact]
	public void SignsUpSendsTheScoreAndShowsThreeBoardsWithRanks()
	{
		Harness.ToMenu(name: "Sara");
		Row("Ali", 500, 9, 20f);
		Row("Reza", 100, 1, 40f);
		// With Ali at 500 and Reza at 100, a high score of 300 puts Sara second on the scores
		// board.
		MainStatic.instance.statsManager.HighScore = 300;
		string screen = Harness.Run("tap UIManager.LeaderboardButtonOnClick", "wait 1", "screen");
		Assert.Contains("Sign up success", screen);
		Assert.StartsWith("Sara", PlayerPrefs.GetString("parseusername"));
		Assert.Contains("Scores/MyCard/Rank: 2", screen);
		Assert.Contains("Scores/MyCard/Score: 300", screen);
		Assert.Matches("Card\\(Clone\\)/Name: Ali(.|\n)*Card\\(Clone\\)/Name: Sara(.|\n)*Card\\(Clone\\)/Name: Reza", screen);

		screen = Harness.Run("tap ParseLeaderboards.PassengersTabOnClick", "screen");
		// Sara has passengers below Ali's 9 and Reza's 1 in the expected order, so she is third.
		Assert.Contains("Passengers/MyCard/Rank: 3", screen);
		Assert.DoesNotContain("Scores/MyCard", screen);
		screen = Harness.Run("tap ParseLeaderboards.TyresTabOnClick", "screen");
		// The tyre board sorts ascending, and Sara is expected ahead of Ali's 20 s and Reza's 40
		// s.
		Assert.Contains("Tyres/MyCard/Rank: 1", screen);
		Assert.Matches("Tyres/Layout/Card\\(Clone\\)/Name: Sara(.|\n)*Card\\(Clone\\)/Name: Ali(.|\n)*Card\\(Clone\\)/Name: Reza", screen);  // the fastest first

		// Reopening must not sign up or save again, only fetch, and Sara's card must appear once,
		// not as a second row.
		string again = Harness.Run("tap LeaderboardsPanel.ExitButtonOnClick", "tap UIManager.LeaderboardButtonOnClick", "wait 1", "screen");
		Assert.DoesNotContain("Sign up", again);
		Assert.DoesNotContain("Score Saved", again);
		Assert.Contains("High scores retrieved", again);
		Assert.Single(Regex.Matches(again, "Card\\(Clone\\)/Name: Sara"));

		MainStatic.instance.statsManager.HighScore = 600;  // a run's new best, after the board was opened
		again = Harness.Run("tap LeaderboardsPanel.ExitButtonOnClick", "tap UIManager.LeaderboardButtonOnClick", "wait 1", "tap ParseLeaderboards.ScoresTabOnClick", "screen");
		// The new best of 600 must be sent on the next opening and puts Sara above Ali's 500; the
		// check needs the Rank and Score lines of the same card next to each other.
		Assert.Contains("Scores/Layout/Card(Clone)/Rank: 1\nCanvasStatic/LeaderboardPanel/Scores/Layout/Card(Clone)/Score: 600\n", again);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void TheAccountLogsInWithItsOwnSavedPasswordOnly()
	{
		Harness.ToMenu(name: "Sara");
		Harness.Run("tap UIManager.LeaderboardButtonOnClick", "wait 1");
		string account = PlayerPrefs.GetString("parseusername");
		// The account's password is the one saved under parsepassword plus the account name; a
		// guessed one must fail.
		Assert.True(ParseUser.LogInAsync(account, "password").IsFaulted);
		Assert.False(ParseUser.LogInAsync(account, PlayerPrefs.GetString("parsepassword" + account)).IsFaulted);
	}

	[Fact]
	public void NotConnectedShowsItsMessageAndRetryConnects()
	{
		Harness.ToMenu();
		ParseLeaderboards boards = Harness.Find<ParseLeaderboards>();
		string url = boards.connectionCheckUrl;
		// A missing file address makes the connection check fail, which must show the message and
		// no player card.
		boards.connectionCheckUrl = "file:///no/such/file";
		string screen = Harness.Run("tap UIManager.LeaderboardButtonOnClick", "wait 1", "screen");
		Assert.Contains("LeaderboardPanel/NotConnected: No internet connection", screen);
		Assert.DoesNotContain("MyCard", screen);
		boards.connectionCheckUrl = url;
		screen = Harness.Run("tap ParseLeaderboards.RetryButtonOnClick", "wait 1", "screen");
		// Only the output from the screen command's dump on is searched, so text printed earlier
		// in this run is not checked.
		Assert.DoesNotContain("NotConnected", screen.Substring(screen.IndexOf("> screen")));
		Assert.Contains("Scores/MyCard/Name: Sara", screen);
	}

	/// <summary>The number the sign-up will try first, and a user already holding that name.</summary>
	static string TakeFirstName(string password)
	{
		// Seeds the game's Random with 7 and draws the number the same way the game's sign-up
		// does, to learn the name it will try first.
		Random.InitState(7);
		string name = "Sara" + Random.Range(100000000, 999999999);
		// Reseeds with 7 so the game's next draw gives the same number and hits the account made
		// here.
		Random.InitState(7);
		new ParseUser { Username = name, Password = password }.SignUpAsync();
		// Logs out so the game does not start already logged in as the account that holds the
		// name.
		ParseUser.LogOut();
		return name;
	}

	[Fact]
	public void ATakenNameTriesAnotherNumber()
	{
		Harness.ToMenu(name: "Sara");
		string taken = TakeFirstName("password");
		string log = Harness.Run("tap UIManager.LeaderboardButtonOnClick", "wait 1");
		// Found! is logged when the first name is taken; the sign-up then succeeds under a
		// different number, still starting with the player's name.
		Assert.Contains("Found!", log);
		Assert.Contains("Sign up success", log);
		Assert.NotEqual(taken, PlayerPrefs.GetString("parseusername"));
		Assert.StartsWith("Sara", PlayerPrefs.GetString("parseusername"));
	}

	[Fact]
	public void ANameHeldByAnAccountWithItsOwnPasswordIsTakenToo()
	{
		Harness.ToMenu(name: "Sara");
		// Here the holding account has a password the game never saved, so logging in cannot
		// succeed either; the name must still count as taken and no error text may show.
		string taken = TakeFirstName("secret");
		string screen = Harness.Run("tap UIManager.LeaderboardButtonOnClick", "wait 1", "screen");
		Assert.Contains("Found!", screen);
		Assert.Contains("Sign up success", screen);
		Assert.NotEqual(taken, PlayerPrefs.GetString("parseusername"));
		Assert.DoesNotContain("ErrorText", screen);
	}
}
