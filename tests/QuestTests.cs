// Job 35: quests. Three active quests move on game events, a popup tells of each completion, the quest screen pays at
// the round's end and raises the level, and QuestManager's rules.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The tests use the live QuestManager.Instance; they either load saved quest slots through
/// Harness.Launch or install a pool of hand-made quests with Pool or PoolHere, then call the
/// manager's event methods or play a run.
/// </summary>
public class QuestTests
{
	static QuestManager Quests { get { return QuestManager.Instance; } }
	static GameManager Game { get { return GameManager.instance; } }

	/// <summary>
	/// Builds a quest of the given type whose numbers are its params, paying 10 coins and 20 xp.
	/// </summary>
	static Quest Q(QuestType type, params int[] param)
	{
		return new Quest { type = type, param = param, rewardCoins = 10, xp = 20 };
	}

	/// <summary>A new player's quest manager holding the given pool, woken as a scene's would be.</summary>
	static void Pool(params Quest[] quests)
	{
		Harness.ToMenu();
		PoolHere(quests);
	}

	/// <summary>The same in the scene open now.</summary>
	static void PoolHere(params Quest[] quests)
	{
		// The object is created inactive so the pool and translator are set before the component
		// wakes; activating it and waiting lets it start, after which it must be the manager
		// QuestManager.Instance returns.
		GameObject go = Build.Obj("QuestManager", null, false);
		QuestManager manager = go.AddComponent<QuestManager>();
		manager.quests = quests;
		manager.translator = Harness.Find<QuestTextTranslator>();
		go.SetActive(true);
		Harness.Run("wait 0.1");
		Assert.Same(manager, Quests);
	}

	[Fact]
	public void Job35_ARunFinishesAQuest_TheQuestScreenPaysAndRaisesTheLevel_ThenANewQuestComes()
	{
		// A returning player: quests Horn 5 (pool 3), PlayGames 3 (pool 8), CoverDistance 500 (pool 0), 80 points.
		Harness.ToMenu();
		// Slots q0 to q2 hold pool indexes, and totalxp holds the points so far.
		foreach (var saved in new[] { ("q0", 3), ("q1", 8), ("q2", 0), ("totalxp", 80), ("istutorial", 0) })
			PlayerPrefs.SetInt(saved.Item1, saved.Item2);
		PlayerPrefs.Save();
		// The later launch reads the saved slots back.
		Harness.Launch(later: true);
		Harness.Run("wait 3", "tap GameModeSelector.ClassicButtonOnClick", "wait 2", "tap UIManager.StartButtonOnClick", "wait 2",
			"tap PlayerMoveForward.TurnOnButtonDown", "wait 1.1", "tap PlayerMoveForward.TurnOnButtonUp", "wait 1");
		// The spawning managers are disabled so nothing else meets the car.
		foreach (ManagerBase m in new ManagerBase[] { Game.obstacleManager, Game.carsManager, Game.peopleManager, Game.coinManager })
			m.Disable();
		// Starting the round has counted one game for the PlayGames quest in slot 1.
		Assert.Equal(1, Quests[1].Progress);
		// Five start and stop pairs, flattened into one script that ends with a dump, complete the
		// honk quest and raise its popup.
		string popup = Harness.Run(Enumerable.Repeat(new[] { "tap Horn.StartHorn", "tap Horn.StopHorn" }, 5).SelectMany(l => l).Append("screen").ToArray());
		Assert.Contains("QuestCompleteWindow/Desc: Honk 5 times", popup);

		int coins = Harness.Coins;
		// A parked car placed 4 units ahead in the player's lane ends the run.
		Game.obstacleManager.obstacles.OfType<ParkedCarObstacle>().First().Activate(Game.player.transform.position.x + 4f, Game.playerMoveLines.currentLane);
		string screen = Harness.Run("wait 3", "screen");
		Assert.False(Game.isAlive);
		Assert.Contains("QuestScreen/Quest0/Description: Honk 5 times", screen);
		Assert.Contains("QuestScreen/Quest1/ToGo: 2 to go", screen);
		// The finished quest pays its 30 coins on the quest screen.
		Assert.Equal(coins + 30, Harness.Coins);
		Assert.Equal("+30", Game.questCompleteSection.slots[0].coinRewardText.text);

		// 80 + 50 points pass the 100 of the second title: the bar stops and the new title shows until OK.
		Harness.Run("wait 1");
		// 80 saved points plus the finished quest's 50 make 130, which raises the level to 1.
		Assert.Equal(130, QuestCompleteSection.totalXP);
		Assert.Equal(1, NickNameSettings.Instance.PlayerLevel);
		Assert.Contains("QuestScreen/NewNickname/Nickname: Cabbie", Harness.Run("screen"));
		Assert.Equal("Cabbie", Game.hudManager.nicknameText.text);
		Assert.False(Game.questCompleteSection.nextButtonGameObject.activeSelf);

		screen = Harness.Run("tap NewNicknameUnlockedWindow.OKButtonOnClick", "wait 3", "screen");
		// The finished slot is refilled from pool index 9, a near-miss quest, and saved.
		Assert.Equal(QuestType.NearMiss, Quests[0].type);
		Assert.Equal(9, PlayerPrefs.GetInt("q0"));
		Assert.Contains("QuestScreen/Quest0/Description: Make 3 near misses", screen);
		// Next closes the quest screen and shows the game over panel.
		Harness.Run("tap QuestCompleteSection.NextButton_Click");
		Assert.False(Game.questCompleteSection.gameObject.activeSelf);
		Assert.True(Game.gameOverPanel.gameObject.activeSelf);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void ASavedEmptySlotTakesTheQuestAfterTheHighestInUse()
	{
		Harness.ToMenu();
		// The slot saved as -1 gets the highest index in use plus one: max(3, 0) + 1 = 4.
		foreach (var saved in new[] { ("q0", 3), ("q1", -1), ("q2", 0) })
			PlayerPrefs.SetInt(saved.Item1, saved.Item2);
		PlayerPrefs.Save();
		Harness.Launch(later: true);
		Harness.Run("wait 3");
		Assert.Equal(new[] { 3, 4, 0 }, Quests.currentQuestIndexes);
		Assert.Equal(QuestType.TakePassengersToDestination, Quests[1].type);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void EachCompletionShowsThePopupInTurn()
	{
		Harness.ToMenu();
		// A new player starts with these three quests.
		Assert.Equal(new[] { QuestType.CoverDistance, QuestType.PickUpPassengers, QuestType.MakeMoney },
			new[] { Quests[0].type, Quests[1].type, Quests[2].type });
		// 499 metres fall one short of 500; the one metre after it completes the quest.
		Quests.DistanceCovered(499f, 0);
		Assert.DoesNotContain("QuestCompleteWindow/Desc", Harness.Run("screen"));

		Quests.DistanceCovered(1f, 0);
		// Earning 50 coins finishes a second quest while the first popup is up; after 4 seconds
		// the second popup has replaced the first.
		MainStatic.instance.moneySystem.AddCoins(50, CoinEarnedMethod.InGame);
		Assert.Contains("QuestCompleteWindow/Desc: Drive 500 metres", Harness.Run("screen"));
		string later = Harness.Run("wait 4", "screen");
		Assert.Contains("QuestCompleteWindow/Desc: Earn 50 coins", later);
		Assert.DoesNotContain("Drive 500 metres", later);
		Assert.True(Quests.HasCompletedQuest());
		Harness.NoGameExceptions();
	}

	[Fact]
	public void ProgressNeedsEveryConditionOfTheQuest()
	{
		Pool(Q(QuestType.CrashObstacleAfter, 5, 50, (int)ObstacleType.SpeedBump), Q(QuestType.CrashBetween, 5, 100, 200),
			Q(QuestType.CrashObstacle, 5));
		Quests.Crash(ObstacleType.SpeedBump, false, 40, true);  // before 50 and 100
		Quests.Crash(ObstacleType.Pit, false, 60, true);        // another obstacle
		Assert.Equal(new[] { 0, 0, 0 }, new[] { Quests[0].Progress, Quests[1].Progress, Quests[2].Progress });

		// Traced: the crash at 150 counts for both of the first two quests, the one at 250 only
		// for the first, giving 2 and 1.
		Quests.Crash(ObstacleType.SpeedBump, false, 150, true);
		Quests.Crash(ObstacleType.SpeedBump, false, 250, true); // past 200
		Assert.Equal(2, Quests[0].Progress);
		Assert.Equal(1, Quests[1].Progress);
		Assert.Equal(0, Quests[2].Progress);                    // no obstacle named: never counts
		Harness.NoGameExceptions();
	}

	[Fact]
	public void RunEventsMoveTheirOwnQuests()
	{
		// A run is started with its spawners off and then given its own pool in the game scene.
		RunTests.StartRun();
		foreach (ManagerBase m in new ManagerBase[] { Game.obstacleManager, Game.carsManager, Game.peopleManager, Game.coinManager, Game.passengerGenerator })
			m.Disable();
		PoolHere(Q(QuestType.DontHornNearDontHornSign, 2), Q(QuestType.PickUpVIPPassengerOneGame, 1),
			Q(QuestType.PickUpMultipleSamePassengersAtSameTime, 1, (int)PeopleType.Paperboy));
		Quests.PickUpVIPPassenger();
		Assert.Equal(1, Quests[1].Progress);

		// A second paperboy boards while the first one's drop-off is on the road.
		PassengerBlockProperties[] boys = Game.passengerGenerator.GetComponentsInChildren<PassengerBlockProperties>(true)
			.Where(b => !b.IsActive && b.type == PeopleType.Paperboy).ToArray();
		// Each inactive paperboy is placed 5 units ahead in the current lane, the car stops at it
		// and waits for it to board, and every boy after the first is preceded by
		// RunTests.NextDropOff.
		foreach (PassengerBlockProperties boy in boys)
		{
			if (boy != boys[0]) RunTests.NextDropOff();
			boy.Activate(Game.player.transform.position.x + 5f, Game.playerMoveLines.currentLane);
			RunTests.StopAt(boy.myTransform.position.x);
			Harness.Run("wait 1.5", "tap PlayerMoveForward.BrakeButtonUp");
			Assert.True(boy.onBoard);
		}
		// Two paperboys on board at once count as one.
		Assert.Equal(1, Quests[2].Progress);

		// Honking under the no-honking sign loses its quest; passing it quietly wins it.
		NoHonkingSign sign = Game.obstacleManager.obstacles.OfType<NoHonkingSign>().First();
		// The sign is placed 8 units ahead in lane 0 and removed after each try.
		sign.Activate(Game.player.transform.position.x + 8f, 0);
		Harness.Run("tap Horn.StartHorn", "wait 0.2", "tap Horn.StopHorn");
		sign.Deactivate();
		Assert.Equal(0, Quests[0].Progress);
		sign.Activate(Game.player.transform.position.x + 8f, 0);
		Harness.Run("wait 0.2");
		sign.Deactivate();
		Assert.Equal(1, Quests[0].Progress);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void OneGameQuestsStartOverEachRoundUnlessFinished()
	{
		// Two honks finish the first quest, which stays finished; at GameFinished the one-game
		// quest of 5 goes back to 0 while the plain honk quest keeps 2, as the saved qv values
		// show.
		Pool(Q(QuestType.HornOneGame, 2), Q(QuestType.HornOneGame, 5), Q(QuestType.Horn, 10));
		Quests.Horn(false, false);
		Quests.Horn(false, false);
		Quests.GameFinished();
		Assert.True(Quests[0].Finished);
		Assert.Equal(0, Quests[1].Progress);
		Assert.Equal(2, Quests[2].Progress);
		Assert.Equal(0f, PlayerPrefs.GetFloat("qv1"));
		Assert.Equal(2f, PlayerPrefs.GetFloat("qv2"));

		// The tutorial's game counts for nothing.
		Quests.DoNotCount = true;
		Quests.Horn(false, false);
		Assert.Equal(2, Quests[2].Progress);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void ANewQuestIsNeverTheTwinOfAnActiveOne()
	{
		// Slot 0 reaches one honk, and the PlayGames quest in slot 1 finishes on GameStarted.
		Pool(Q(QuestType.Horn, 10), Q(QuestType.PlayGames, 1), Q(QuestType.CoverDistance, 100), Q(QuestType.HornOneGame, 3),
			Q(QuestType.MakeMoney, 50));
		Quests.Horn(false, false);
		Quests.GameStarted();
		// Index 3, a one-game honk quest, is passed over while a honk quest is active, so slot 1
		// is refilled with index 4 and starts at 0.
		Quests.MakeNewQuests();
		Assert.Equal(QuestType.MakeMoney, Quests[1].type);
		Assert.Equal(0, Quests[1].Progress);
		Assert.Equal(1, Quests[0].Progress);
		Assert.Equal(4, PlayerPrefs.GetInt("q1"));
		Harness.NoGameExceptions();
	}
}
