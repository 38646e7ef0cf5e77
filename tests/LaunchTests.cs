// Jobs 1-3: launch, the game mode, the player's name.
using UnityEngine;
using Xunit;

/// <summary>
/// Every test begins with Harness.Launch or Harness.ToMenu, so each gets a new empty saved game;
/// ToMenu waits 3 s, types the name, taps OK, picks the mode and waits 2 s.
/// </summary>
public class LaunchTests
{
	[Fact]
	public void FirstLaunchGivesTheFirstCarAndAsksTheNameWithoutExit()
	{
		Harness.Launch();
		string screen = Harness.Run("wait 3", "screen");
		Assert.Equal("SelectGameModeScene", Application.loadedLevelName);
		Assert.Contains("SetNamePanel/Panel/Title: What is your name?", screen);
		Assert.False(Harness.Find<SetNamePanel>().exitButton.activeSelf);
		// The second argument of GetInt is returned when the key is missing; each default is
		// picked to differ from the expected value, so an unwritten key fails the check.
		Assert.Equal(0, PlayerPrefs.GetInt("activemodel", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("numberOfCars0"));
		Assert.Equal(0, PlayerPrefs.GetInt("driver0islocked", 1));
		Assert.Equal(1, PlayerPrefs.GetInt("driver3islocked"));
		Assert.Equal(0, PlayerPrefs.GetInt("music2islocked", 1));
		// The active horn is saved by name and must be the first horn in the store's list.
		Assert.Equal(MainStatic.instance.storeDB.horns[0].name, PlayerPrefs.GetString("activehorn"));
		Assert.Equal(1, PlayerPrefs.GetInt("istutorial"));
		Assert.Equal(1f, AudioListener.volume);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void LaterLaunchKeepsTheSavedGameAndDoesNotAsk()
	{
		Harness.ToMenu(name: "Sara");
		// Sound is turned off and saved to the prefs file before the relaunch, because
		// Launch(later: true) starts again from that same file.
		PlayerPrefs.SetInt("_sound", 0);
		PlayerPrefs.Save();
		Harness.Launch(later: true);
		string screen = Harness.Run("wait 3", "screen");
		Assert.DoesNotContain("What is your name?", screen);
		Assert.Equal("Sara", PlayerPrefs.GetString("playername"));
		// The saved _sound 0 must give volume 0 on the next launch.
		Assert.Equal(0f, AudioListener.volume);
		// Both launches are counted: first and later, 2.
		Assert.Equal(2, PlayerPrefs.GetInt("statopenedgames"));
	}

	[Fact]
	public void SavedCarWithoutANameAsksAgain()
	{
		Harness.Launch();
		// A car is saved before the first wait, but with no player name the panel must still ask,
		// and istutorial then ends at 0.
		PlayerPrefs.SetInt("activemodel", 0);
		string screen = Harness.Run("wait 3", "screen");
		Assert.Contains("What is your name?", screen);
		Assert.Equal(0, PlayerPrefs.GetInt("istutorial"));
	}

	[Theory]
	[InlineData("Classic", "classic", "ClassicMode: Classic")]
	[InlineData("Football", "football", "FootballMode: Football")]
	[InlineData("Police", "police", "PoliceMode: Police")]
	public void ModeSelectSavesTheModeAndOpensTheMenu(string button, string mode, string shown)
	{
		// ToMenu's own output is joined with a fresh screen dump, so both are searched.
		string screen = Harness.ToMenu(button) + Harness.Run("screen");
		Assert.Equal(mode, PlayerPrefs.GetString("gamemode"));
		Assert.Equal("MenuScene", Application.loadedLevelName);
		Assert.Contains("Menu/MainPanel/" + shown, screen);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void EmptyNameShowsThePromptAndKeepsThePanel()
	{
		Harness.Launch();
		string screen = Harness.Run("wait 3", "tap SetNamePanel.OKButtonOnClick", "screen");
		Assert.Contains("SetNamePanel/Panel/EnterName: Please enter a name", screen);
		// An empty name must not write playername at all, not even an empty string.
		Assert.False(PlayerPrefs.HasKey("playername"));
		screen = Harness.Run("set SetNamePanel.nameFAText Reza", "tap SetNamePanel.OKButtonOnClick", "screen");
		Assert.DoesNotContain("SetNamePanel/Panel", screen);
		Assert.Equal("Reza", PlayerPrefs.GetString("playername"));
	}

	[Fact]
	public void NameChangedFromTheMenuShowsThereAndTheExitKeepsTheOld()
	{
		Harness.ToMenu(name: "Sara");
		Harness.Run("tap UIManager.PlayerNameOnClick");
		Assert.True(Harness.Find<SetNamePanel>().exitButton.activeSelf);
		// Exit must discard the typed Mina and leave Sara on the menu.
		string screen = Harness.Run("set SetNamePanel.nameFAText Mina", "tap SetNamePanel.ExitButtonOnClick", "screen");
		Assert.Contains("Menu/MainPanel/PlayerName: Sara", screen);
		// OK is tapped with no new text set, yet Mina is saved, so the field keeps what was typed
		// before Exit.
		screen = Harness.Run("tap UIManager.PlayerNameOnClick", "tap SetNamePanel.OKButtonOnClick", "screen");
		Assert.Contains("Menu/MainPanel/PlayerName: Mina", screen);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void NameChangedFromThePausePanelShowsInTheGame()
	{
		Harness.ToMenu(name: "Sara");
		// Opens the name panel from the in-game pause panel; OK must update the saved name and the
		// pause panel's label.
		Harness.Run("tap UIManager.StartButtonOnClick", "wait 3", "tap GameManager.PauseButtonOnClick",
			"tap PausePanel.PlayerNameOnClick", "set SetNamePanel.nameFAText Mina", "tap SetNamePanel.OKButtonOnClick");
		Assert.Equal("Mina", PlayerPrefs.GetString("playername"));
		Assert.Equal("Mina", GameManager.instance.pausePanel.playerNameText.text);
	}

	[Fact]
	public void TheLoadingOverlayComesUpWithATipCallsBackThenGoesAway()
	{
		Harness.ToMenu();
		Loading loading = MainStatic.instance.loading;
		int calls = 0;
		// The callback passed to TurnOn is counted to check when it runs.
		loading.TurnOn(() => calls++, true);
		Harness.Run("wait 0.5");
		Assert.Equal(1, calls);
		// After half a second the callback has run once and the black screen, red light and tip
		// are all showing.
		Assert.True(loading.blackScreen.myGameObject.activeSelf && loading.redLightGameObject.activeSelf && loading.tipsRootGameObject.activeSelf);

		loading.TurnOff(() => calls++);
		Harness.Run("wait 0.5");
		Assert.Equal(1, calls);  // the tip stays up for its minimum time
		Harness.Run("wait 1.5");
		Assert.Equal(2, calls);
		// After 2 s in all the second callback has run and the black screen, traffic light and tip
		// are all hidden.
		Assert.False(loading.blackScreen.myGameObject.activeSelf || loading.trafficLightGameObject.activeSelf || loading.tipsRootGameObject.activeSelf);
		Harness.NoGameExceptions();
	}
}
