/*
 * Plays the example level through GameTest's helpers. EnterLevel loads a level, and Type sends
 * scripted input such as jump, tap, click with a button name, back, wait with a frame count, or
 * wait with seconds. Place and RunTo take x positions named in LevelScene. Each test then asserts
 * the cat's PlayerStates, LevelController counters, UI labels and objects, saved Level data and
 * lines printed to output. Until polls a condition over frames, and Find and Graph look objects
 * and PlayMaker states up by name in the live scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static LevelScene;
using S = PlayerController.PlayerStates;

/// <summary>
/// The level jobs (4-11, 13-17, 19, 20) played through the example, as a player would.
/// </summary>
public class LevelJobTests : GameTest
{
	int Count(string text)
	{
		// Counts printed lines containing the text, so a message printed twice counts 2.
		return output.ToString().Split('\n').Count(l => l.Contains(text));
	}

	static GameObject Find(string name)
	{
		// First throws when no live Transform has the name, so the test fails at the lookup.
		return Object.FindObjectsOfType<Transform>().First(t => t.name == name).gameObject;
	}

	static string Graph(string name)
	{
		return Find(name).GetComponent<PlayMakerFSM>().ActiveStateName;
	}

	static Powerup Shield { get { return PowerupManager.instance.shield; } }
	static Powerup Magnet { get { return PowerupManager.instance.magnet; } }
	static LevelController Lc { get { return LevelController.instance; } }

	/// <summary>
	/// Places the cat at x and waits for the state.
	/// </summary>
	void PlaceUntil(float x, S state)
	{
		Place(x);
		// On failure the message shows where the cat was and what state it held instead.
		Assert.True(Until(() => cat.state == state), "cat " + cat.state + " at " + cat.transform.position + ", not " + state);
	}

	void Jumps(float fromX)
	{
		RunTo(fromX);
		Type("jump");
	}

	[Fact]
	public void CatWakesJumpsDashesLandsSlidesReboundsBouncesAndFallsToDeath()
	{
		// EnterLevel(1, false) leaves the cat asleep: thirty frames pass in Sleep, and the first
		// jump only wakes it into Run.
		EnterLevel(1, false);
		Type("wait 30");
		Assert.Equal(S.Sleep, cat.state);
		Type("jump", "wait 40");
		Assert.Equal(S.Run, cat.state);
		Assert.True(cat.transform.position.x > CatStartX);

		Type("jump", "wait 5");
		Assert.Equal(S.Jump, cat.state);
		// A jump while airborne dashes at 15 on x, and down then forces FastLand.
		Type("jump", "wait 2");
		Assert.Equal(S.Dash, cat.state);
		Assert.Equal(15f, cat.rigidbody2D.velocity.x);
		Type("down");
		Assert.Equal(S.FastLand, cat.state);
		Assert.True(Until(() => cat.state == S.Run, 60));

		// tap and swipe down act as the touch forms of jump and down.
		Type("wait 30", "tap");
		Assert.Equal(S.Jump, cat.state);
		Type("wait 20", "swipe down");
		Assert.Equal(S.FastLand, cat.state);
		Assert.True(Until(() => cat.state == S.Run, 60));

		Place(DogJumpX - 3f);
		Jumps(DogJumpX);
		// Jumping at DogJumpX lands on the dog, which rebounds the cat and counts one dog.
		Assert.True(Until(() => cat.state == S.Rebound, 90));
		Assert.Equal(1, Lc.dogs);
		// The raccoon gives Trampoline, oil gives Slide, and the gap gives Die, with the cat below
		// BottomLimitY + 1.
		PlaceUntil(RaccoonX - 3f, S.Trampoline);
		PlaceUntil(OilStartX - 3f, S.Slide);
		PlaceUntil(GapStartX - 3f, S.Die);
		Assert.True(cat.transform.position.y < BottomLimitY + 1f);
	}

	[Fact]
	public void TrackKeepsPatternsOfTheGroupInTheWindowAndReusesReturnedOnes()
	{
		EnterLevel();
		Runner runner = Object.FindObjectOfType<Runner>();
		// Ordered by x, the starting window holds a Row and then a Pause pattern.
		Transform[] first = runner.transform.Cast<Transform>().OrderBy(t => t.localPosition.x).ToArray();
		Assert.Equal(new[] { "Row", "Pause" }, first.Select(t => t.name));

		Place(ObstacleX + 2f);
		for (int i = 0; i < 120; i++)
		{
			Host.Frame();
			// The checked window runs from distance + windowOffset to windowSize beyond it,
			// widened by 0.2 at each end.
			float near = runner.distance + runner.windowOffset - 0.2f, far = near + runner.windowSize + 0.4f;
			Transform[] live = runner.transform.Cast<Transform>().ToArray();
			Assert.InRange(live.Length, 2, 4);
			// After the first two frames, every live pattern must overlap the window, with its
			// extent taken from Length.
			Assert.True(i < 2 || live.All(t => t.localPosition.x <= far && t.localPosition.x + Length(t.name) >= near));
			// Together the patterns must reach within 0.4 of both window ends, so no stretch of
			// the window is left empty.
			Assert.True(i < 2 || live.Min(t => t.localPosition.x) <= near + 0.4f && live.Max(t => t.localPosition.x + Length(t.name)) >= far - 0.4f);
		}
		Transform[] now = runner.transform.Cast<Transform>().OrderBy(t => t.localPosition.x).ToArray();
		Assert.Equal(new[] { "Row", "Arc", "Pause" }, now.Select(t => t.name));
		// Row at 16 with length 8 ends at 24, where Arc starts, and Arc's 12 end at 36, where
		// Pause starts, so the patterns abut.
		Assert.Equal(new[] { 16f, 24f, 36f }, now.Select(t => t.localPosition.x));
		// The Row seen at the start is the same object, reused rather than built again.
		Assert.Same(first[0], now[0]);
		// Arc lays five fish 2 apart along an arch that rises from -1 to 1 and back.
		Assert.Equal(new[] { 2f, 4f, 6f, 8f, 10f }, now[1].Cast<Transform>().Select(f => f.localPosition.x));
		Assert.Equal(new[] { -1f, 0f, 1f, 0f, -1f }, now[1].Cast<Transform>().Select(f => f.localPosition.y));
		Assert.All(now[1].Cast<Transform>(), f => Assert.NotNull(f.GetComponent<FishController>()));

		// Another group starts at its first pattern, wherever the last group's sequence stood.
		runner.SetPatternGroup("Hard", true);
		Place(44f);
		Host.Frames(2);
		runner.SetPatternGroup("Easy", true);
		Place(54f);
		Host.Frames(2);
		// Only patterns from x 52 on, placed after the return to Easy, are checked: Arc and then
		// Row.
		Assert.Equal(new[] { "Arc", "Row" }, runner.transform.Cast<Transform>().Where(t => t.localPosition.x >= 52f).OrderBy(t => t.localPosition.x).Select(t => t.name));
		// A null pattern instantiates an object with no children.
		Assert.Equal(0, runner.GetComponent<PatternInstancer>().InstantiatePattern(null).transform.childCount);
	}

	static float Length(string pattern)
	{
		// Pattern extents in x; any name other than Row or Arc is taken as the 16-long Pause.
		return pattern == "Row" ? 8f : pattern == "Arc" ? 12f : 16f;
	}

	[Fact]
	public void CatchesCountScoreFillTheObjectiveAndStarsAndPopUp()
	{
		EnterLevel();
		RunTo(FishX + 1f);
		Assert.Equal(1, Lc.fish);
		// One fish is worth 10 kcal, and the objective shows progress against the first target,
		// 50.
		Assert.Equal("10 Kcal.", game.inGame.scoreLabel.text);
		Assert.Equal("10 / 50", game.inGame.objectiveLabel.text);
		UIScoreElement popup = Object.FindObjectOfType<UIScoreElement>();
		Assert.Equal("+10", popup.label.text);
		Type("wait 1s");
		// The score popup hides itself within a second.
		Assert.False(popup.gameObject.activeSelf);

		Place(RatX - 4f);
		RunTo(RatX + 6f);
		// The same popup object shows the rat's +20, so popups are reused.
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("+20", popup.label.text);
		Place(OilEndX + 1f);
		RunTo(PigeonX + 1f);
		Place(DogJumpX - 3f);
		Jumps(DogJumpX);
		RunTo(DogX + 4f);
		Place(BatJumpX - 3f);
		Jumps(BatJumpX);
		RunTo(BatX + 3f);
		// The bat is not among the four counters checked, but its kcal is in the score.
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { Lc.fish, Lc.rats, Lc.pigeons, Lc.dogs });
		Assert.Equal(FishKcal + RatKcal + PigeonKcal + DogKcal + BatKcal, Lc.score);
		Assert.Equal("105 / 150", game.inGame.objectiveLabel.text);
		// At 105 the targets 50 and 100 are met, so the label moves to 150 and two of three stars
		// show.
		Assert.Equal(new[] { true, true, false }, game.inGame.stars.Select(s => s.gameObject.activeSelf));
	}

	[Fact]
	public void RaccoonAttacksTrapClosesAndItsHitStopsTheCatAndFailsTheLevel()
	{
		EnterLevel();
		PlaceUntil(RaccoonX - 3f, S.Trampoline);
		// The raccoon's animator is in Attack as the cat bounces off it.
		Assert.Equal("Attack", Find("Raccoon").GetComponentInChildren<Animator>().currentState);

		Assert.True(Until(() => cat.state == S.Run));
		PlaceUntil(CheeseTrapX - 3f, S.Hit);
		Type("wait 2");
		Assert.Equal("Closing", Find("CheeseTrap").GetComponentInChildren<Animator>().currentState);
		// The cheese trap's hit stops the cat; two seconds later it is in Die and the failed
		// result shows.
		Assert.Equal(0f, cat.rigidbody2D.velocity.x);
		Type("wait 2s");
		Assert.Equal(S.Die, cat.state);
		Assert.True(game.result.failedContent.activeInHierarchy);
		Assert.Contains("Mission failed", game.Show());
	}

	[Fact]
	public void ShieldIgnoresTheDogMagnetPullsFishAndRestartEndsBoth()
	{
		EnterLevel();
		Place(MagnetX - 2f);
		RunTo(MagnetX + 1f);
		Assert.True(Magnet.isActive);
		Type("jump", "wait 1s");
		// With the magnet on, fish are caught while the cat is in the air; only a count above zero
		// is asserted.
		Assert.True(Lc.fish > 0);

		Place(ShieldX - 2f);
		RunTo(DogX + 2f);
		Assert.True(Shield.isActive);
		Assert.Equal(S.Run, cat.state);
		// With the shield on, the dog's graph goes to Stop and the cat keeps running.
		Assert.Equal("Stop", Graph("Dog"));

		Assert.True(Magnet.isActive);
		Type("click pause", "click restart", "wait 2");
		Assert.False(Shield.isActive);
		// Restarting from the pause menu ends both powerups.
		Assert.False(Magnet.isActive);
	}

	[Fact]
	public void WinningRunEarnsStarsSavesTheBestUnlocksTheNextAndShowsTheResult()
	{
		EnterLevel(1, false);
		// Fixed frame counts between jumps make up a full winning run; a change to the level
		// layout or the cat's speeds can break this script.
		Type("jump", "wait 148", "jump", "wait 502", "jump", "wait 100", "wait 294", "jump", "wait 100", "wait 258", "jump", "wait 60", "wait 150", "wait 1s");
		Assert.Contains("caption: Mission complete!", game.Show());
		Assert.Contains("score: Score: 155 Kcal.", game.Show());
		Assert.Equal(new[] { true, true, true }, new[] { game.result.star1, game.result.star2, game.result.star3 }.Select(s => s.activeSelf));
		Level saved = new Level(new LevelData.LevelDefinition { id = "1-1", missionTarget = new[] { 50, 100, 150 } });
		// A fresh Level for 1-1 reads the saved 155 and 3 stars, as 155 meets the last target,
		// 150.
		Assert.Equal(new[] { 155, 3 }, new[] { saved.score, saved.qualitativeScore });
		Assert.False(game.levels[1].isLocked);
		// Only the level right after is unlocked.
		Assert.True(game.levels[2].isLocked);
	}

	[Fact]
	public void RetryResetsTheRunAndCloseAfterAWinSelectsTheNextLevel()
	{
		// Saving isLocked false under id 1-4 unlocks that level before entering it.
		new Level(new LevelData.LevelDefinition { id = "1-4" }).isLocked = false;
		EnterLevel(4);
		RunTo(FishX + 1f);
		Place(RatX - 4f);
		RunTo(RatX + 6f);
		Place(ShieldX - 2f);
		RunTo(DogX + 2f);
		PlaceUntil(ObstacleX - 3f, S.Die);
		Type("wait 2s", "click retry", "wait 2s");

		Assert.Equal(new[] { 0, 0, 0 }, new[] { Lc.score, Lc.fish, Lc.rats });
		Assert.Equal("0 Kcal.", game.inGame.scoreLabel.text);
		Assert.Equal(S.Sleep, cat.state);
		Assert.Equal(new Vector3(CatStartX, 0.5f, 0f), cat.transform.position);
		// Besides the counters, retry restores pickups, the rat's and dog's positions, the dog's
		// graph and the powerups.
		Assert.True(Find("Fish").activeSelf);
		Assert.Equal(new Vector3(RatX, 0.25f, 0f), Find("Rat").transform.position);
		Assert.Equal("Idle", Graph("Dog"));
		Assert.Equal(new Vector3(DogX, 0f, 0f), Find("Dog").transform.Find("Root").position);
		Assert.True(Find("Shield").activeSelf);
		Assert.False(Shield.isActive);

		Type("jump", "wait 40");
		Place(FinishX - 2f);
		Type("wait 3s", "click close", "wait 2s");
		Assert.Null(GameObject.FindGameObjectWithTag("Level"));
		Assert.True(game.levelSelectSet.gameObject.activeSelf);
		// Closing after the win at 1-4 returns to level select with 2-1 chosen as the next level.
		Assert.Equal("2-1", game.levels.selectedLevel.id);
		Assert.True(game.previewSet.gameObject.activeSelf);
	}

	[Fact]
	public void PauseButtonAndBackgroundPauseOnlyDuringPlay()
	{
		EnterLevel(1, false);
		// Going to the background before the first jump does not pause.
		Type("background", "foreground");
		Assert.False(game.gameManager.paused);
		Type("jump", "wait 40", "click pause", "wait 30");
		float x = cat.transform.position.x;
		Assert.True(game.gameManager.paused);
		Assert.True(game.pauseContent.activeSelf);
		Assert.Equal("play", game.inGame.iconPause.spriteName);
		Type("wait 30");
		// While paused, the cat has not moved.
		Assert.Equal(x, cat.transform.position.x);

		Type("click resume", "wait 10");
		Assert.False(game.gameManager.paused);
		Assert.True(cat.transform.position.x > x);
		Type("background", "foreground");
		// Going to the background during play pauses.
		Assert.True(game.gameManager.paused);
	}

	[Fact]
	public void InterstitialAfterTheLevelEndsTurnsUiInputOffUntilBackClosesIt()
	{
		StartGame();
		Host.Seconds(91f);
		Type("click play", "wait 30", "level 1", "wait 30", "click play", "wait 2s", "jump", "wait 40");
		cat = Object.FindObjectOfType<PlayerController>();
		PlaceUntil(ObstacleX - 3f, S.Die);
		Type("wait 3s");
		Assert.Equal(1, Count("ads: interstitial Default shows"));
		// While the interstitial is up, UI touch and the back-button handler are off, so the retry
		// click finds nothing.
		Assert.False(game.uiCamera.useTouch);
		Assert.False(AndroidBackButton.enableBackButton);
		Type("click retry");
		Assert.Contains("(nothing to click retry on screen)", output.ToString());

		// back closes the ad and turns both on again.
		Type("back", "wait 2");
		Assert.Equal(1, Count("ads: interstitial Default closed"));
		Assert.True(game.uiCamera.useTouch);
		Assert.True(AndroidBackButton.enableBackButton);
		Type("click retry", "wait 2s");
		Assert.Equal(S.Sleep, cat.state);
	}

	[Fact]
	public void RankSignsInReportsTheRunsBestScoreAndShowsTheBoard()
	{
		EnterLevel();
		RunTo(FishX + 1f);
		Assert.True(Until(() => cat.state == S.Die));
		Type("wait 2s", "click close", "wait 1s", "click back", "wait 1s", "click rank");
		string log = output.ToString();
		Assert.Contains("social: signed in", log);
		// After signing in, the run's 10 kcal is reported to board_kcal as the best.
		Assert.Contains("social: score 10 reported to board_kcal, best 10", log);
		Assert.Contains("social: leaderboard board_kcal: best 10", log);
	}

	[Fact]
	public void AchievementListShowsEachAndARunNotifiesOnceWithItsName()
	{
		StartGame();
		Type("click achievements", "wait 30");
		// The list shows each achievement by name, in this order.
		Assert.Equal(new[] { "Snack", "Feast", "Glutton" }, Object.FindObjectsOfType<UIAchivementItem>().Select(i => i.nameLabel.text));
		Assert.Contains("description: Eat 50 Kcal in one run", game.Show());

		Type("click back", "wait 30", "click play", "wait 30", "level 1", "wait 30", "click play", "wait 2s", "jump", "wait 40");
		cat = Object.FindObjectOfType<PlayerController>();
		Place(DogJumpX - 3f);
		Jumps(DogJumpX);
		RunTo(DogX + 4f);
		Place(BatJumpX - 3f);
		Jumps(BatJumpX);
		RunTo(BatX + 2f);
		Assert.Contains("achievement: Snack", game.Show());
		Type("wait 3s");
		Assert.False(game.achievementPopup.activeSelf);
		// Snack is printed once, so the achievement notified only once in the run.
		Assert.Equal(1, Count("Snack"));
	}

	[Fact]
	public void AnalyticsPrintsButtonStartHitEndRestartFallAndPurchase()
	{
		StartGame();
		Type("click remove_ads");
		StoreManager.OnPurchaseComplete("remove_ads");
		EnterLevel();
		PlaceUntil(ObstacleX - 3f, S.Die);
		Type("wait 2s", "click retry", "wait 2s", "jump", "wait 40");
		PlaceUntil(GapStartX - 3f, S.Die);
		// Keeps only the analytics lines, each cut before " at ".
		string[] events = output.ToString().Split('\n').Where(l => l.StartsWith("analytics:")).Select(l => l.Split(" at ")[0].Trim()).ToArray();
		// The purchase comes first, the restart carries :0, and the fall into the gap ends with
		// PlayerDie, like the obstacle death.
		Assert.Equal(new[]
		{
			"analytics: design Button:RemoveAds",
			"analytics: business Remove Ads 99 USD",
			"analytics: design Game:Init:Start:1-1",
			"analytics: design Player:Hit:1-1",
			"analytics: design Game:End:Fail:1-1:PlayerDie",
			"analytics: design Game:Init:Restart:1-1:0",
			"analytics: design Player:Fall:1-1",
			"analytics: design Game:End:Fail:1-1:PlayerDie"
		}, events);
	}

	[Fact]
	public void HintsShowOnlyWhileTheCatIsInsideTheirZones()
	{
		EnterLevel();
		Place(TutorialDashStartX - 1f);
		RunTo(TutorialDashStartX + 1f);
		Assert.True(game.dashHintSet.gameObject.activeSelf);
		RunTo(TutorialDashEndX + 3f);
		Assert.False(game.dashHintSet.gameObject.activeSelf);

		Place(TutorialJumpStartX - 1f);
		RunTo(TutorialJumpStartX + 1f);
		Assert.True(game.jumpHintSet.gameObject.activeSelf);
		// Rising turns the cat's solid collider off; its Body trigger stays inside the zone.
		Type("jump");
		// Until must time out: the hint stays shown for 60 frames after the jump.
		Assert.False(Until(() => !game.jumpHintSet.gameObject.activeSelf, 60));
		// The cat dies on the obstacle inside the zone; leaving the level hides the hint.
		Type("wait 3s", "click close", "wait 1s");
		Assert.False(game.jumpHintSet.gameObject.activeSelf);
	}

	[Fact]
	public void CameraFitsTheWidthFollowsShakesOnHitAndSceneryMoves()
	{
		EnterLevel();
		Camera camera = Camera.main;
		Screen.height = 960;
		Type("wait 1");
		// At 1280 by 960 the aspect is 4/3, so a view 16 units wide needs orthographicSize 6.
		Assert.Equal(16f, camera.orthographicSize * 2f * camera.aspect, 3);
		Transform rig = camera.transform.parent;
		// The rig sits 5 ahead of the cat, at height 2.5.
		Assert.Equal(cat.transform.position.x + 5f, rig.position.x, 3);
		Assert.Equal(2.5f, rig.position.y);
		Transform house = Find("Houses0").transform;
		Transform cloud = Find("Cloud").transform;
		float houseX = house.localPosition.x, cloudX = cloud.localPosition.x, cameraX = camera.transform.position.x;
		Type("wait 30");
		// Houses move half the camera's travel in the other direction.
		Assert.Equal(-0.5f * (camera.transform.position.x - cameraX), house.localPosition.x - houseX, 2);
		// Over these 30 frames the cloud drifts 0.5 to the left on its own.
		Assert.Equal(cloudX - 0.5f, cloud.localPosition.x, 1);

		PlaceUntil(ObstacleX - 3f, S.Hit);
		Type("wait 3");
		// Three frames after the hit, the shake has moved the camera off its rest at (0, 0, -10).
		Assert.NotEqual(new Vector3(0f, 0f, -10f), camera.transform.localPosition);
		// A shake started again mid-shake still ends where the camera sat.
		camera.gameObject.SendMessage("DoShake");
		Type("wait 1s");
		Assert.Equal(new Vector3(0f, 0f, -10f), camera.transform.localPosition);
	}

	[Fact]
	public void GraphActionsAndTriggerHelpersActInTheLevel()
	{
		EnterLevel();
		int player = LayerMask.NameToLayer("Player"), enemy = LayerMask.NameToLayer("Enemy");
		ParticleSystem dust = Find("Dust").GetComponent<ParticleSystem>();
		Assert.True(dust.isPlaying);
		Type("jump");
		Assert.True(Until(() => cat.state == S.Jump, 2));
		GameObject puff = Find("JumpPuff(Clone)");
		// The jump puff appears at the cat's position.
		Assert.Equal(cat.transform.position, puff.transform.position);
		Type("wait 3");
		Assert.False(dust.isPlaying);
		Assert.True(Until(() => !puff.activeSelf, 30));
		// Once inactive, the puff goes back under PoolManager.
		Assert.Same(Find("PoolManager").transform, puff.transform.parent);

		GameObject shield = Find("Shield");
		Place(ShieldX - 2f);
		RunTo(ShieldX + 1f);
		Assert.False(shield.activeSelf);
		// The picked-up shield is deactivated, with its collider disabled.
		Assert.False(shield.GetComponent<Collider>().enabled);

		Collider2D platform = Find("Platform").GetComponent<Collider2D>();
		Place(PlatformStartX + 1f);
		Type("wait 2");
		// Near the platform start the cat ignores the platform's collider; after it jumps and runs
		// above PlatformY, the collision is on again.
		Assert.True(Physics2D.GetIgnoreCollision(platform, cat.collider2D));
		Type("jump");
		Assert.True(Until(() => cat.state == S.Jump, 2));
		Assert.Equal(cat.transform.position, puff.transform.position);
		Assert.True(Until(() => cat.transform.position.y > PlatformY && cat.state == S.Run, 120));
		Assert.False(Physics2D.GetIgnoreCollision(platform, cat.collider2D));

		Assert.False(Physics2D.GetIgnoreLayerCollision(player, enemy));
		PlaceUntil(CheeseTrapX - 3f, S.Hit);
		// A hit makes the Player layer ignore the Enemy layer.
		Assert.True(Physics2D.GetIgnoreLayerCollision(player, enemy));
	}
}
