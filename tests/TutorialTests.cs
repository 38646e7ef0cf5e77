// Job 33: the first game is the tutorial; each step waits for the player, and finishing it ends tutorial mode.
using UnityEngine;
using Xunit;

public class TutorialTests
{
	/// <summary>
	/// Both properties read the singletons afresh on every access instead of caching them.
	/// </summary>
	static GameManager Game { get { return GameManager.instance; } }
	static TutorialManager Tutorial { get { return Game.tutorialManager; } }

	/// <summary>
	/// Boarding must bring up the drop-off hint. The car then stops at the next drop-off's x
	/// position and waits a second before callers check the outcome.
	/// </summary>
	static void BoardAndDropOff()
	{
		RunTests.Board();
		Assert.True(Tutorial.dropOffHint.activeSelf);
		RunTests.StopAt(RunTests.NextDropOff().myTransform.position.x);
		Harness.Run("wait 1");
	}

	[Fact]
	public void Job33_TheFirstGameTeachesEachStep_ThenTutorialModeEnds()
	{
		Harness.ToMenu();
		Harness.Run("tap UIManager.StartButtonOnClick", "wait 2");
		Assert.True(MainStatic.instance.isTutorial && QuestManager.Instance.DoNotCount);
		Assert.True(Tutorial.tutorialBlackScreen.activeSelf && Game.hudManager.holdStartTut.activeSelf);
		// Obstacles, cars, people and passenger spawning all stay off when the tutorial starts,
		// and later steps turn them on.
		Assert.False(Game.obstacleManager.enabled || Game.carsManager.enabled || Game.peopleManager.enabled || Game.passengerGenerator.enabled);

		// A 1.1 second hold finishes the start step. The later test shows that 0.5 seconds does
		// not.
		RunTests.Hold("TurnOn", 1.1f);
		Assert.True(Tutorial.accelerateHint.activeSelf && Game.hudManager.tutorialTick.activeSelf);
		Assert.False(Tutorial.tutorialBlackScreen.activeSelf || Game.hudManager.holdStartTut.activeSelf);
		RunTests.Hold("Accelerate", 0.5f);
		Assert.True(Tutorial.brakeHint.activeSelf && !Tutorial.accelerateHint.activeSelf);
		// The brake stays held for 1.1 seconds before the lane-change hint is checked, and it is
		// released only after that.
		Harness.Run("tap PlayerMoveForward.BrakeButtonDown", "wait 1.1");
		Assert.True(Tutorial.changeLaneHint.activeSelf && !Tutorial.brakeHint.activeSelf);
		Harness.Run("tap PlayerMoveForward.BrakeButtonUp");
		RunTests.ToLane(2);
		// Reaching lane 2 switches on passenger spawning along with the pickup hint.
		Assert.True(Tutorial.pickupHint.activeSelf && Game.passengerGenerator.enabled);
		Assert.Equal(0, QuestManager.Instance[0].Progress);  // the tutorial's driving counts for no quest

		BoardAndDropOff();
		Assert.False(Tutorial.dropOffHint.activeSelf || Game.hudManager.tutorialsHelper.activeSelf);
		// The stored flag is cleared to 0, so the next game starts without the tutorial.
		Assert.Equal(0, PlayerPrefs.GetInt("istutorial"));
		Assert.False(MainStatic.instance.isTutorial || QuestManager.Instance.DoNotCount);
		Assert.True(Game.obstacleManager.enabled && Game.carsManager.enabled && Game.peopleManager.enabled);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void ALaterGameHasNoTutorial_TheMenuButtonPlaysItAgain()
	{
		// The car is left off so the test can hold TurnOn itself.
		RunTests.StartRun(switchOn: false);
		Assert.False(Tutorial.tutorialBlackScreen.activeSelf || MainStatic.instance.isTutorial || QuestManager.Instance.DoNotCount);
		Assert.True(Game.obstacleManager.enabled);

		RunTests.Hold("TurnOn", 1.1f);
		// Pausing and then choosing the menu leaves the game, and the three-second wait gives the
		// menu time to come up.
		Harness.Run("tap GameManager.PauseButtonOnClick", "tap GameManager.MenuButtonOnClick", "wait 3");
		Harness.Run("tap UIManager.TutorialButtonOnClick", "wait 2");
		Assert.True(Tutorial.tutorialBlackScreen.activeSelf && MainStatic.instance.isTutorial && QuestManager.Instance.DoNotCount);
		Assert.False(Game.obstacleManager.enabled);
		// Letting go of the start too soon leaves the car off and the step unfinished.
		RunTests.Hold("TurnOn", 0.5f);
		Assert.True(Game.playerMoveForward.carOff && Game.hudManager.holdStartTut.activeSelf && !Tutorial.accelerateHint.activeSelf);
		Harness.NoGameExceptions();
	}
}
