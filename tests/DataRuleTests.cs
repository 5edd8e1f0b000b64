/*
 * Checks the saved-progress rules on Level, LevelManager, Statistics and AchivementManager objects
 * made through Build. Score and lock state are expected back from a fresh Level with the same id.
 * Best score and completed achievements are expected back after Host.Clear and a second Build.
 * Statistics and achievements are fed through LevelController's static OnMission and
 * OnScoreUpdated calls rather than through a played level.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static SceneKit;

/// <summary>
/// The rules of the saved progress: levels, the level list, the best score, achievements.
/// </summary>
public class DataRuleTests : GameTest
{
	static LevelData.LevelDefinition Def(string id, params int[] targets)
	{
		return new LevelData.LevelDefinition { id = id, missionTarget = targets };
	}

	/// <summary>
	/// Components built under an inactive root, so their fields are set before Awake.
	/// </summary>
	internal static T Build<T>(Action<T> setup = null) where T : Component
	{
		GameObject root = Make("Root", null, false);
		T c = Add(Make(typeof(T).Name, root.transform), setup);
		root.SetActive(true);
		return c;
	}

	static LevelManager Levels()
	{
		// Reads levels.json from the test output folder, so the world and level counts asserted
		// below come from that file.
		return Build<LevelManager>(l => l.levelData = Game.ReadLevels(Path.Combine(AppContext.BaseDirectory, "levels.json")));
	}

	[Fact]
	public void QualitativeScoreCountsReachedTargetsAndIsOneWithoutTargets()
	{
		// With targets 10, 20 and 30 at score 20 the first two are reached, giving 2; a level with
		// no targets gives 1 even at score 0.
		Assert.Equal(2, new Level(Def("a", 10, 20, 30)).CalculateQualitativeScore(20));
		Assert.Equal(1, new Level(Def("b")).CalculateQualitativeScore(0));
	}

	[Fact]
	public void ScoreAndStarsOnlyRiseAndAreSavedUnderTheLevelId()
	{
		Level level = new Level(Def("1-1", 10, 20, 30));
		level.score = 50;
		// The lower 30 and 5 are ignored: score stays 50, and missionScore 25 reaches 10 and 20
		// for 2 stars.
		level.score = 30;
		level.missionScore = 25;
		level.missionScore = 5;
		level.isLocked = false;
		Assert.Equal(50, level.score);
		Assert.Equal(2, level.qualitativeScore);

		Level again = new Level(Def("1-1", 10, 20, 30));
		Assert.Equal(new object[] { 50, 2, true, false }, new object[] { again.score, again.qualitativeScore, again.isCompleted, again.isLocked });
		Level other = new Level(Def("1-2", 10, 20, 30));
		Assert.Equal(new object[] { 0, 0, false, true }, new object[] { other.score, other.qualitativeScore, other.isCompleted, other.isLocked });
	}

	[Fact]
	public void NextLevelStopsAtTheLastAndStartsAtTheFirstForAnUnknownLevel()
	{
		LevelManager levels = Levels();
		Level last = levels[levels.Count() - 1];
		Assert.Same(last, levels.GetNextLevel(last));
		Assert.Same(levels[0], levels.GetNextLevel(new Level(Def("unknown"))));

		// The last level's next is itself, and UnlockNext must leave it locked.
		levels.UnlockNext(last);
		Assert.True(last.isLocked);
	}

	[Fact]
	public void WorldsClampTheIndexAndFindTheLevelsWorld()
	{
		LevelManager levels = Levels();
		// Indexes below 0 map to world 0 and indexes past the end to world 1, the last in
		// levels.json.
		Assert.Same(levels.GetWorld(0), levels.GetWorld(-1));
		Assert.Same(levels.GetWorld(1), levels.GetWorld(5));
		Assert.Equal("The Roofs", levels.GetWorld(1).name);
		Assert.Equal(1, levels.GetWorldIndexFromLevel(levels[4]));
		Assert.Equal(-1, levels.GetWorldIndexFromLevel(new Level(Def("unknown"))));
	}

	[Fact]
	public void BestScoreOnlyRisesAndIsKept()
	{
		Build<Statistics>();
		// A failed run's 120 still counts, and the later 80 does not lower it.
		LevelController.OnMissionFail(120, LevelController.LevelFailType.PlayerDie);
		LevelController.OnMissionComplete(80, 1, LevelController.LevelSuccessType.First);
		Assert.Equal(120, Statistics.instance.bestScore);

		Host.Clear();
		Build<Statistics>();
		Assert.Equal(120, Statistics.instance.bestScore);
		LevelController.OnMissionComplete(150, 1, LevelController.LevelSuccessType.Improve);
		Assert.Equal(150, Statistics.instance.bestScore);
	}

	[Fact]
	public void AchievementCompletesOnceAndStaysCompleted()
	{
		int completed = 0;
		Action<Achivement> count = a => completed++;
		Action build = () => Build<AchivementManager>(m => m.achivements = new[] { new Achivement { name = "Snack", score = 50 } });
		AchivementManager.OnAchivementCompleted += count;
		try
		{
			build();
			LevelController.OnScoreUpdated(49);
			Assert.Equal(0, completed);
			LevelController.OnScoreUpdated(50);
			LevelController.OnScoreUpdated(60);
			// Only the crossing to 50 fires; at 60 the achievement is already done.
			Assert.Equal(1, completed);

			Host.Clear();
			build();
			LevelController.OnScoreUpdated(70);
			// After rebuilding, the saved completion keeps 70 from firing it again.
			Assert.Equal(1, completed);
		}
		finally
		{
			// Unsubscribing keeps the static event from counting in later tests.
			AchivementManager.OnAchivementCompleted -= count;
		}
	}
}
