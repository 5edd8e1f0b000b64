/*
 * Builds small pieces of the level directly, drives them with Host frames and asserts what they
 * produce. The Runner tests give a track a one-group RunnerInfo and a graph, then read back the
 * pattern roots it placed, by name and x. The cat tests build the Street scene with a UI camera
 * and input, wake the cat onto clear ground, and feed it calls, messages, key presses and drags.
 * The mission tests register an empty scene for each LevelDefinition, so LevelManager can load it
 * while LevelController counts what was scored and eaten. The power-up and camera tests each build
 * a single component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;
using static DataRuleTests;
using S = PlayerController.PlayerStates;
using M = LevelData.MissionType;

/// <summary>
/// The rules under the level jobs: the track, the cat's controls, the mission's score and result,
/// power-ups and the camera.
/// </summary>
public class LevelRuleTests : GameTest
{
	//
	// Runner and PatternInstancer
	//

	static Pattern P(string name, float length, params PatternObject[] objects)
	{
		return new Pattern { name = name, length = length, patternObjects = objects };
	}

	static Runner Track(float size, float offset, bool sequential, RunnerInfo info, params Pattern[] patterns)
	{
		// Uses Unity's bool test on Objects, so a null info gets a fresh RunnerInfo whose only
		// group is "G".
		if (!info)
		{
			info = ScriptableObject.CreateInstance<RunnerInfo>();
		}
		info.patternGroups = new[] { new PatternGroup { name = "G", patterns = patterns } };
		// The graph first, so it has started when the Runner's Start places the first patterns.
		return Build<PlayMakerFSM>(fsm =>
		{
			// The Playing to Wrapped transition on SequenceFinished is what lets a test see that a
			// sequential group wrapped.
			fsm.AddState("Playing");
			fsm.AddState("Wrapped");
			fsm.AddTransition("Playing", "SequenceFinished", "Wrapped");
			fsm.gameObject.AddComponent<PatternInstancer>();
			Runner r = fsm.GetComponent<Runner>();
			r.runnerInfo = info;
			r.windowSize = size;
			r.windowOffset = offset;
			// Setting the group here, inside the build callback, happens before the Runner's Start
			// places the first patterns.
			r.SetPatternGroup("G", sequential);
		}).GetComponent<Runner>();
	}

	static string Placed(Runner runner)
	{
		// Children are ordered by local x, so the string reads along the track as "name@x" pairs
		// whatever order they were created in.
		return string.Join(" ", runner.transform.Cast<Transform>().OrderBy(t => t.localPosition.x).Select(t => t.name + "@" + t.localPosition.x));
	}

	[Fact]
	public void WindowIsFilledFromDistancePlusOffsetForItsSizeAndPatternsLeavingItAreReturned()
	{
		// Window of size 20 at offset -5 and a 5-long pattern: the window covers -5 to 15, so
		// copies start at -5, 0, 5 and 10.
		Runner runner = Track(20f, -5f, false, null, P("A", 5f));
		Host.Frame();
		Assert.Equal("A@-5 A@0 A@5 A@10", Placed(runner));
		GameObject first = runner.transform.GetChild(0).gameObject;

		// At distance 12 the window covers 7 to 27. The copy at -5 ends at 0, so it leaves and is
		// destroyed, and the copy at 5 stays because it ends at 10.
		runner.distance = 12f;
		Host.Frame();
		Assert.Equal("A@5 A@10 A@15 A@20 A@25", Placed(runner));
		// Unity's overloaded == makes a destroyed object compare equal to null.
		Assert.True(first == null);
	}

	[Fact]
	public void SequentialGroupPlaysInOrderAndWrapsWithSequenceFinished()
	{
		// Lengths 2, 3 and 4 place A@0, B@2 and C@5. The window of 10 is not yet filled at 9, so
		// the group wraps to A@9 and fires SequenceFinished.
		Runner runner = Track(10f, 0f, true, null, P("A", 2f), P("B", 3f), P("C", 4f));
		Host.Frame();
		Assert.Equal("A@0 B@2 C@5 A@9", Placed(runner));
		Assert.Equal("Wrapped", runner.GetComponent<PlayMakerFSM>().ActiveStateName);
	}

	[Fact]
	public void InstancerPlacesTheBaseAtThePatternsRoot()
	{
		Pattern pattern = P("A", 10f);
		pattern.baseObject = "base";
		// A window of size 1 holds a single 10-long pattern, so child 0 is the only root.
		Runner runner = Track(1f, 0f, false, null, pattern);
		Host.Frame();
		Transform root = runner.transform.GetChild(0);
		Assert.Equal(new[] { "base (0.0, 0.0, 0.0)" }, root.Cast<Transform>().Select(t => t.name + " " + t.localPosition));
	}

	//
	// The cat's controls, on the level scene alone (the cat woken and running on clear ground)
	//

	void Street()
	{
		// The UI object with UICamera and NGuiInput is made before the level, so the input is in
		// place when the scene builds.
		SceneKit.ProjectSettings();
		GameObject ui = new GameObject("UI");
		ui.AddComponent<UICamera>();
		ui.AddComponent<NGuiInput>();
		LevelScene.Build("Street");
		cat = UnityEngine.Object.FindObjectOfType<PlayerController>();
		Host.Frame();
		// The first jump wakes the cat. Place then sets it on the ground at -16 with no upward
		// speed, so each test starts from Run.
		cat.Jump();
		Host.Frames(40);
		Place(-16f);
		Host.Frames(2);
		Assert.Equal(S.Run, cat.state);
	}

	bool Is(S state, int frames = 60)
	{
		// Waits up to frames for the state and returns whether it was reached, so a test can fail
		// on a timeout.
		return Until(() => cat.state == state, frames);
	}

	void Tap()
	{
		// A tap is a press and a release, each followed by a frame, so each Tap takes two frames.
		UICamera.Press(true);
		Host.Frame();
		UICamera.Press(false);
		Host.Frame();
	}

	void Key()
	{
		Input.PressButton("Jump");
		Host.Frame();
	}

	[Fact]
	public void JumpPressedUnder015sBeforeLandingIsKeptAndOlderIsDropped()
	{
		Street();
		cat.Jump();
		Assert.True(Is(S.JumpAir));
		// A jump pressed while falling at y 3 is too early before landing, so the cat lands and
		// then stays in Run for 10 frames.
		Assert.True(Until(() => cat.rigidbody2D.velocity.y < 0f && cat.transform.position.y < 3f));
		cat.Jump();
		Assert.True(Is(S.Run));
		Host.Frames(10);
		Assert.Equal(S.Run, cat.state);

		cat.Jump();
		Assert.True(Is(S.JumpAir));
		// Pressed lower, at y 1.2, the press is close enough to landing to be kept, and the cat
		// jumps again within 15 frames.
		Assert.True(Until(() => cat.rigidbody2D.velocity.y < 0f && cat.transform.position.y < 1.2f));
		cat.Jump();
		Assert.True(Is(S.Jump, 15));
	}

	[Fact]
	public void DashOncePerAirbornePhaseAndAKillReboundsOnlyOffTheGround()
	{
		Street();
		// A kill on the ground does not rebound: the state stays Run.
		cat.SendMessage("OnEnemyKilled");
		Host.Frames(3);
		Assert.Equal(S.Run, cat.state);

		cat.Jump();
		Assert.True(Is(S.JumpAir));
		cat.Dash();
		Assert.Equal(S.Dash, cat.state);
		Assert.True(Is(S.JumpAir));
		// This second dash in the same airborne phase is ignored, so the state stays JumpAir.
		cat.Dash();
		Host.Frame();
		Assert.Equal(S.JumpAir, cat.state);

		cat.SendMessage("OnEnemyKilled");
		// A kill in the air rebounds at once. The following assert shows that a new dash is then
		// allowed.
		Assert.Equal(S.Rebound, cat.state);
		Assert.True(Is(S.JumpAir));
		cat.Dash();
		Assert.Equal(S.Dash, cat.state);
	}

	[Fact]
	public void OilCountsOverlappingZonesAndIgnoresAnUnmatchedExit()
	{
		Street();
		// Two overlapping oil zones: one exit leaves the cat sliding for 45 frames, and it runs
		// again only after the second exit.
		cat.SendMessage("OnOilEnter");
		cat.SendMessage("OnOilEnter");
		Assert.True(Is(S.Slide, 5));
		cat.SendMessage("OnOilExit");
		Host.Frames(45);
		Assert.Equal(S.Slide, cat.state);
		cat.SendMessage("OnOilExit");
		Assert.True(Is(S.Run, 45));

		// An exit with no zone entered is ignored, so the next single enter and exit still start
		// and end the slide.
		cat.SendMessage("OnOilExit");
		cat.SendMessage("OnOilEnter");
		Assert.True(Is(S.Slide, 5));
		cat.SendMessage("OnOilExit");
		Assert.True(Is(S.Run, 45));
	}

	[Fact]
	public void ShieldDoesNotStopObstacleHits()
	{
		Street();
		PowerupManager.instance.shield.Activate(4f);
		cat.SendMessage("OnObstacleHit");
		Assert.Equal(S.Hit, cat.state);
	}

	[Fact]
	public void SecondPressWithin025sDashesOnKeyboardAndTouch()
	{
		Street();
		Key();
		// A second press 16 frames after the first is too late to dash. A third press 4 frames
		// later dashes.
		Host.Frames(16);
		Key();
		Assert.Equal(S.JumpAir, cat.state);
		Host.Frames(4);
		Key();
		Assert.Equal(S.Dash, cat.state);
		Assert.True(Is(S.Run));

		Tap();
		// Tap takes two frames, so the gaps here (15 frames, then 3) end up close to the
		// keyboard's gaps.
		Host.Frames(15);
		Tap();
		Assert.Equal(S.JumpAir, cat.state);
		Host.Frames(3);
		Tap();
		Assert.Equal(S.Dash, cat.state);
	}

	[Fact]
	public void SwipeDownFastLandsOnceItCrossesTheThreshold()
	{
		Street();
		cat.Jump();
		Assert.True(Is(S.JumpAir));
		UICamera.Press(true);
		// A 60-unit drag down is not enough. The further 10 crosses the threshold, and FastLand
		// follows without another frame.
		UICamera.Drag(new Vector2(0f, -60f));
		Host.Frame();
		Assert.Equal(S.JumpAir, cat.state);
		UICamera.Drag(new Vector2(0f, -10f));
		Assert.Equal(S.FastLand, cat.state);
	}

	//
	// LevelController: the mission's progress and result
	//

	static LevelManager Levels(params LevelData.LevelDefinition[] levels)
	{
		// Every Def loads "Empty", so registering it lets LevelManager load each level without a
		// real scene.
		Application.RegisterScene("Empty", () => { });
		LevelData data = ScriptableObject.CreateInstance<LevelData>();
		data.worlds = new[] { new LevelData.WorldDefinition { name = "W", levels = levels } };
		Build<LevelManager>(l => l.levelData = data);
		// As the menus do before any level plays (Awake leaves the instance to this lookup).
		return LevelManager.instance;
	}

	static LevelData.LevelDefinition Def(string id, M type, params int[] targets)
	{
		return new LevelData.LevelDefinition { id = id, scene = "Empty", missionType = type, missionTarget = targets, locked = false };
	}

	static void Play(LevelManager levels, Level level)
	{
		// Load, one frame, then activation, so the level's scene is in place before the test reads
		// the controller.
		levels.Load(level);
		Host.Frame();
		levels.ActivateLoadedScene();
	}

	static void Score(int value)
	{
		Build<ScoreElement>(s => s.scoreValue = value).DoScore();
	}

	static void Times(int n, Action eaten)
	{
		for (int i = 0; i < n; i++)
		{
			eaten();
		}
	}

	[Fact]
	public void MissionScoreCountsWhatTheTypeAsksAndTargetIsTheFirstUnreachedOrTheLast()
	{
		M[] types = { M.Score, M.Rats, M.Pigeons, M.Fish, M.Dogs, M.Animals, M.AllFish, M.AllPigeons, M.Survive };
		// Each type gets targets 3 and 6, and Survive gets none. Score 7 is past both targets, so
		// it shows against the last, 6. Rats 2 shows against 3, the first target not yet reached.
		// Pigeons 3 has reached 3, so it shows against 6. Survive, with no targets, shows 0/0.
		LevelManager levels = Levels(types.Select(t => Def(t.ToString(), t, t == M.Survive ? new int[0] : new[] { 3, 6 })).ToArray());
		LevelController lc = Build<LevelController>();
		Host.Frame();
		// All scoring and eating happens once, before any level is played. Each Play then reads
		// the totals under its own mission type.
		Score(7);
		Times(2, () => RatController.OnEaten());
		Times(3, () => PigeonController.OnEaten());
		Times(4, () => FishController.OnEaten());
		Times(5, () => DogController.OnEaten());

		List<string> seen = new List<string>();
		for (int i = 0; i < types.Length; i++)
		{
			Play(levels, levels[i]);
			seen.Add(types[i] + " " + lc.currentMissionScore + "/" + lc.currentMissionScoreTarget);
		}
		Assert.Equal(new[] { "Score 7/6", "Rats 2/3", "Pigeons 3/6", "Fish 4/6", "Dogs 5/6", "Animals 5/6", "AllFish 4/6", "AllPigeons 3/6", "Survive 0/0" }, seen);
	}

	[Fact]
	public void CompletionIsFirstThenNoChangeThenImproveAndFailsWithNoTargetReached()
	{
		LevelManager levels = Levels(Def("c", M.Score, 10, 20, 30));
		Build<GameManager>();
		LevelController lc = Build<LevelController>(l =>
		{
			PlayMakerFSM fsm = l.GetComponent<PlayMakerFSM>();
			fsm.AddState("Play");
			// Restart sends DoRestart and returns to Play, so each round below starts from a fresh
			// mission score.
			fsm.AddState("Restart", new SendMessage("DoRestart"));
			fsm.AddState("Complete", new SendMessage("OnCompleteEnter"));
			fsm.AddTransition("Restart", "FINISHED", "Play");
			fsm.AddTransition("Play", "OnComplete", "Complete");
			fsm.AddGlobalTransition("OnRestart", "Restart");
		});
		Play(levels, levels[0]);
		Host.Frame();

		List<string> seen = new List<string>();
		Action<int, int, LevelController.LevelSuccessType> complete = (score, stars, type) => seen.Add(type + " " + stars);
		Action<int, LevelController.LevelFailType> fail = (score, type) => seen.Add(type.ToString());
		LevelController.OnMissionComplete += complete;
		LevelController.OnMissionFail += fail;
		try
		{
			// Targets 10, 20 and 30. A score of 5 reaches none, so the mission fails. A score of
			// 15 is a first completion with 1 star. Another 15 is NoChange. A score of 25 improves
			// to 2 stars, and 25 is stored as the level's score.
			foreach (int score in new[] { 5, 15, 15, 25 })
			{
				Score(score);
				lc.SendMessage("OnComplete");
				lc.Restart();
				Host.Frame();
			}
		}
		finally
		{
			// The events are static, so the handlers are removed in finally even when a round
			// throws.
			LevelController.OnMissionComplete -= complete;
			LevelController.OnMissionFail -= fail;
		}
		Assert.Equal(new[] { "MissionIncomplete", "First 1", "NoChange 1", "Improve 2" }, seen);
		Assert.Equal(25, levels[0].score);
	}

	//
	// Power-ups and the camera
	//

	[Fact]
	public void PowerupTimeAddsToWhatIsLeft()
	{
		Powerup powerup = Build<Powerup>();
		// After 0.5 s, 0.5 s is left. Adding 1 s makes 1.5 s, so the power-up is still active at
		// 1.4 s and is off by 1.6 s.
		powerup.Activate(1f);
		Host.Seconds(0.5f);
		powerup.Activate(1f);
		Host.Seconds(1.4f);
		Assert.True(powerup.isActive);
		Host.Seconds(0.2f);
		Assert.False(powerup.isActive);
	}

	[Fact]
	public void FollowEasesOrJumpsInBoundsAndHoldsFixedOrTargetOffsets()
	{
		GameObject target = new GameObject("target");
		target.transform.position = new Vector3(10f, 4f, 0f);
		Follow follow = Build<Follow>(f =>
		{
			f.target = target;
			f.horizontalAxis = Follow.AxisType.InBounds;
			f.verticalAxis = Follow.AxisType.InBounds;
			f.xSmooth = 0.5f;
			f.marginTop = 1f;
			f.marginBottom = -1f;
			f.transform.position = new Vector3(7f, 0f, -10f);
		});
		Host.Frame();
		// In bounds, x eases from 7 toward the target's 10, moving only to 7.1 in one frame with
		// xSmooth 0.5. Meanwhile y jumps to 3, one margin below the target's 4.
		Assert.Equal(new Vector3(7.1f, 3f, -10f), follow.transform.position);

		follow.horizontalAxis = Follow.AxisType.FixedOffset;
		follow.verticalAxis = Follow.AxisType.TargetOffset;
		follow.offset = new Vector2(2f, 1f);
		Host.Frame();
		// A fixed offset sets x to offset.x (2). A target offset sets y to the target's 4 plus 1,
		// which is 5. z stays -10.
		Assert.Equal(new Vector3(2f, 5f, -10f), follow.transform.position);
	}

	[Fact]
	public void CameraSizeStopsAtTheFloor()
	{
		Screen.width = 720;
		Screen.height = 1280;
		CameraHorizontalSize size = Build<CameraHorizontalSize>(c => c.horizontalSize = 4f);
		Host.Frame();
		// On a 720 by 1280 screen with horizontalSize 4, the size asserted is 5.5.
		Assert.Equal(5.5f, size.GetComponent<Camera>().orthographicSize);
	}
}
