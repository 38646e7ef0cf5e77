// Jobs 4-6, 10 and 11: the main menu, settings, rating, the comment prompt, stats and the nickname level.
using UnityEngine;
using Xunit;

/// <summary>
/// Tests of the menu scene, its settings panel and the rating prompt, each started from
/// Harness.ToMenu or Harness.Launch and driven by tap and set commands.
/// </summary>
public class MenuTests
{
	[Fact]
	public void MenuShowsThePlayerAndStartsTheClassicGame()
	{
		// ToMenu takes the player name and returns its output, to which a fresh dump is appended.
		string screen = Harness.ToMenu(name: "Sara") + Harness.Run("screen");
		Assert.Contains("Menu/MainPanel/PlayerName: Sara", screen);
		Assert.Contains("Menu/MainPanel/Nickname: Rookie", screen);
		// The avatar must be the very sprite of the first driver's picture, and the tutorial
		// button must be hidden.
		Assert.Same(MainStatic.instance.storeDB.drivers[0].picture, UIManager.instance.avatarImage.sprite);
		Assert.False(UIManager.instance.tutorialButton.activeSelf);
		Harness.Run("tap UIManager.StartButtonOnClick", "wait 3");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Harness.NoGameExceptions();
	}

	/// <summary>
	/// Each team button saves its short code under "team" before the football scene loads.
	/// </summary>
	[Theory]
	[InlineData("EsteghlalOnClick", "es")]
	[InlineData("PersepolicOnClick", "pe")]
	public void FootballStartOpensTheTeamsAndTheTeamStartsTheGame(string team, string saved)
	{
		Harness.ToMenu("Football");
		// In football mode, Start opens the team panel, and the team tap then starts the game.
		Harness.Run("tap UIManager.StartButtonOnClick");
		Assert.True(UIManager.instance.selectTeamPanel.activeSelf);
		Harness.Run("tap TeamSelectPanel." + team, "wait 3");
		Assert.Equal(saved, PlayerPrefs.GetString("team"));
		Assert.Equal("GameSceneFootball", Application.loadedLevelName);
	}

	[Fact]
	public void PoliceStartOpensThePoliceGame()
	{
		Harness.ToMenu("Police");
		Harness.Run("tap UIManager.StartButtonOnClick", "wait 3");
		Assert.Equal("GameScenePolice", Application.loadedLevelName);
	}

	[Fact]
	public void SettingsSwitchSoundSetTheVolumeAndShowVersionAndCredits()
	{
		Harness.ToMenu();
		// "set" writes a control's value as the player would; switching the sound toggle off mutes
		// AudioListener and saves _sound as 0.
		string screen = Harness.Run("tap UIManager.SettingButton_Click", "set SettingPanel.soundEnabledToggle false", "screen");
		Assert.Contains("Menu/Settings/Content/Version: Version 1.0", screen);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("_sound"));
		// Moving the slider to 0.456 shows 46 %, sets the volume and turns sound back on, with the
		// toggle and _sound following.
		screen = Harness.Run("set SettingPanel.soundVolumeSlider 0.456", "screen");
		Assert.Contains("Menu/Settings/Content/Volume: 46%", screen);
		Assert.Equal(0.456f, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("_sound"));
		Assert.True(Harness.Find<SettingPanel>().soundEnabledToggle.isOn);

		// The contact button's mail link and the credits opening are checked through the harness
		// log returned by these taps.
		string log = Harness.Run("tap SettingPanel.ContactUsButton_Click", "tap SettingPanel.CreditsButton_Click", "wait 1");
		Assert.Contains("Application.OpenURL: mailto:support@localhost?subject=Taxi", log);
		// After one second the credits have scrolled above 40; after 11.5 more they have wrapped
		// back below it.
		Assert.True(UIManager.instance.credits.contentTransform.anchoredPosition.y > 40f);
		Harness.Run("wait 11.5");
		Assert.True(UIManager.instance.credits.contentTransform.anchoredPosition.y < 40f);  // past endY it starts over
		Harness.Run("tap CreditsWindow.CloseButton_Click", "tap SettingPanel.CloseButton_Click");
		Assert.False(UIManager.instance.settingsPanel.gameObject.activeSelf);
		Assert.False(UIManager.instance.credits.gameObject.activeSelf);
	}

	[Fact]
	public void RateOpensTheStoresRatePage()
	{
		Harness.ToMenu();
		// Rating goes through Android calls, found in the log as a Uri parse and a startActivity.
		string log = Harness.Run("tap UIManager.RateButtonOnClick");
		Assert.Contains("AndroidJavaObject static android.net.Uri.parse(http://127.0.0.1/rate)", log);
		Assert.Contains("startActivity", log);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void RestartAsksForARatingOnceRatedNeverAgain()
	{
		Harness.ToMenu();
		PlayerPrefs.SetInt("istutorial", 0);
		// With istutorial 0, a restart from the pause menu shows the comment panel first.
		Harness.Run("tap UIManager.StartButtonOnClick", "wait 3", "tap GameManager.PauseButtonOnClick", "tap GameManager.RestartButtonOnClick", "wait 1");
		Assert.True(MainStatic.instance.commentPanel.myGameObject.activeSelf);
		// Rating sets IsRated and lets the restart finish, leaving neither the panel nor the
		// loading black screen up; the second restart then skips the panel.
		Harness.Run("tap CommentPanel.RateButtonOnClick", "wait 2");
		Assert.True(MainStatic.instance.IsRated);
		Assert.False(MainStatic.instance.commentPanel.myGameObject.activeSelf);
		Assert.False(MainStatic.instance.loading.blackScreen.myGameObject.activeSelf);

		Harness.Run("tap GameManager.PauseButtonOnClick", "tap GameManager.RestartButtonOnClick", "wait 2");
		Assert.False(MainStatic.instance.commentPanel.myGameObject.activeSelf);
		Assert.False(MainStatic.instance.loading.blackScreen.myGameObject.activeSelf);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void ClosingThePromptRestartsUnrated()
	{
		Harness.ToMenu();
		PlayerPrefs.SetInt("istutorial", 0);
		// Closing the prompt also finishes the restart, but without marking the game rated.
		Harness.Run("tap UIManager.StartButtonOnClick", "wait 3", "tap GameManager.PauseButtonOnClick", "tap GameManager.RestartButtonOnClick",
			"wait 1", "tap CommentPanel.CloseButtonOnClick", "wait 2");
		Assert.False(MainStatic.instance.IsRated);
		Assert.False(MainStatic.instance.loading.blackScreen.myGameObject.activeSelf);
	}

	[Fact]
	public void StatsAndTheNicknameLevelComeFromTheSavedGame()
	{
		// The prefs are written after Launch and before the mode is picked, and the menu shows the
		// nickname for level 2.
		Harness.Launch();
		PlayerPrefs.SetInt("_playerlvl", 2);
		PlayerPrefs.SetInt("statpassengersdroppedoff", 7);
		PlayerPrefs.SetString("playername", "Sara");
		string screen = Harness.Run("wait 3", "tap GameModeSelector.ClassicButtonOnClick", "wait 2", "screen");
		Assert.Contains("Menu/MainPanel/Nickname: Road Runner", screen);
		StatsManager stats = MainStatic.instance.statsManager;
		Assert.Equal(7, stats.GetPassengersDroppedOff());
		// With no saved high score, HighScore reads -1.
		Assert.Equal(-1, stats.HighScore);
	}
}
