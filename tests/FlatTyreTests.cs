// Job 36: the flat-tyre minigame, loaded by the start by its name (nothing in the game opens it) and played by touch.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FlatTyreTests
{
	// The finger's path for each stage (pixels of the scene's camera: 960 + 360x, 540 + 360y); "w" lets the wrench land.
	const string JackUp = "down 1767 203|move 1725 258|move 1657 267|move 1602 225|up 1602 225|w";
	const string Unscrew0 = "down 600 432|w|move 1248 396|up 1248 396|down 1335 419|move 1293 474|move 1225 483|move 1170 441|up 1170 441|w";
	const string Unscrew1 = "down 600 432|w|move 1392 396|up 1392 396|down 1479 419|move 1437 474|move 1369 483|move 1314 441|up 1314 441|w";
	const string Spare = "down 312 216|move 1320 396|up 1320 396|w";
	const string TapThenInsert1 = "down 240 180|up 240 180|down 240 180|move 1392 396|up 1392 396|w";
	const string Insert0 = "down 240 180|move 1248 396|up 1248 396|w";
	const string Tighten0 = "down 600 432|w|move 1248 396|up 1248 396|down 1170 441|move 1225 483|move 1293 474|move 1335 419|up 1335 419|w";
	const string Tighten1 = "down 1248 396|w|move 1392 396|up 1392 396|down 1314 441|move 1369 483|move 1437 474|move 1479 419|up 1479 419|w";

	static FlatTyreSceneController Scene { get { return FlatTyreSceneController.Instance; } }

	static string Play(string script)
	{
		return Harness.Run(script.Split('|').SelectMany(s => s == "w" ? new[] { "wait 0.5" } : new[] { "touch " + s, "wait 0.1" }).ToArray());
	}

	/// <summary>A named player in the menu has the start load the flat-tyre scene by its name.</summary>
	static void Open()
	{
		Harness.ToMenu();
		Harness.Run("load FlatTyreScene", "wait 1");
		Assert.Equal("FlatTyreScene", Application.loadedLevelName);
		Assert.Equal(FlatTyreSceneState.JackUp, Scene.State);
	}

	[Fact]
	public void ChangingTheTyreRunsEveryStageInOrderAndSavesTheTime()
	{
		Open();
		List<FlatTyreSceneState> states = new List<FlatTyreSceneState>();
		foreach (string stage in new[] { JackUp, Unscrew0, Unscrew1, Spare, TapThenInsert1, Insert0, Tighten0, Tighten1, JackUp })
		{
			Play(stage);
			states.Add(Scene.State);
		}

		Assert.Equal(new[] { FlatTyreSceneState.Unscrew, FlatTyreSceneState.Unscrew, FlatTyreSceneState.SpareTyre,
			FlatTyreSceneState.InsertScrews, FlatTyreSceneState.InsertScrews, FlatTyreSceneState.Screws, FlatTyreSceneState.Screws, FlatTyreSceneState.JackDown,
			FlatTyreSceneState.Done }, states);
		Assert.All(Scene.car.screws, s => Assert.False(s.myRenderer.enabled));
		Assert.Same(Scene.car.bodyTransform, Scene.car.spareTyre.transform.parent);
		Assert.All(Scene.car.spareTyre.screws, s => Assert.True(s.IsFixed && s.myRenderer.enabled));
		float time = PlayerPrefs.GetFloat("stattyrereplacetime");
		Assert.InRange(time, 5f, 15f);
		Assert.Equal(time, MainStatic.instance.statsManager.GetTyreReplaceTime());

		// The time goes to the tyre board.
		string board = Harness.Run("load MenuScene", "wait 2", "tap UIManager.LeaderboardButtonOnClick", "wait 1", "tap ParseLeaderboards.TyresTabOnClick", "screen");
		Assert.Contains("Tyres/MyCard/Score: " + time, board);
		Harness.NoGameExceptions();
	}

	[Fact]
	public void AStageCannotBeSkippedNorTheJackTurnedBack()
	{
		Open();
		// Turning the handle backwards does nothing; half a turn leaves the car half up and the stage as it was.
		Play("down 1602 225|move 1657 267|move 1725 258|move 1767 203|up 1767 203");
		Assert.Equal(0f, Scene.jack.Force);
		Play("down 1767 203|move 1725 258|up 1725 258");
		Assert.Equal(0.5f, Scene.jack.Force, 2);
		Assert.Equal(FlatTyreSceneState.JackUp, Scene.State);

		// Before the screws are off, dragging at the spare tyre's place moves nothing.
		Play(JackUp);
		Play(Spare);
		Assert.Equal(FlatTyreSceneState.Unscrew, Scene.State);
		Assert.False(Scene.spareTyreSection.gameObject.activeSelf);
		Assert.Same(Scene.spareTyreSection.transform, Scene.car.spareTyre.transform.parent);

		// The wrench let go away from any screw goes back to the ground, the screw as tight as before.
		Play("down 600 432|w|move 1248 300|up 1248 300|w");
		Assert.Equal(WrenchState.OnTheGround, Scene.wrench.State);
		Assert.Equal(1f, Scene.car.screws[0].Stiffness);

		// On a screw, a new touch and a nudge back across the wrench's right turn nothing.
		Play("down 600 432|w|move 1248 396|up 1248 396|down 1334 411|move 1334 381|up 1334 381");
		Assert.Equal(1f, Scene.car.screws[0].Stiffness);
		Harness.NoGameExceptions();
	}
}
