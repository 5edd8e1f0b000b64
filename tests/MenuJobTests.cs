/*
 * Runs the menu jobs through game.Run, one typed line at a time, as a player would, and asserts on
 * the panels, labels and printed lines that result. Level progress is set up before StartGame
 * through Level objects, built from bare definitions with no scene. Count finds printed lines in
 * the captured console output. ReadsLevelManager checks that a script looking up
 * LevelManager.instance in its own Awake gets the manager that is in the scene.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu jobs (1, 2, 3, 12, 18) typed in as a player would.
/// </summary>
public class MenuJobTests : GameTest
{
	static LevelData.LevelDefinition Def(string id, params int[] targets)
	{
		// There is no scene: these definitions only carry mission targets for stored progress.
		return new LevelData.LevelDefinition { id = id, missionTarget = targets, locked = false };
	}

	int Count(string line)
	{
		// Regex.Escape makes the line match literally, so characters such as "(" or "$" count as
		// themselves.
		return Regex.Matches(output.ToString(), Regex.Escape(line)).Count;
	}

	class ReadsLevelManager : MonoBehaviour
	{
		public LevelManager found;

		void Awake()
		{
			// Reads the instance in Awake, which can run before the LevelManager's own Awake.
			found = LevelManager.instance;
		}
	}

	[Fact]
	public void LevelSelectShowsAPagePerWorldAndEachLevelsState()
	{
		// A script that reads LevelManager.instance before the manager's own Awake: the manager
		// stays and loads the levels.
		GameObject root = SceneKit.Make("Root", null, false);
		// The root is created inactive and its children are added first, so activating it wakes
		// them together and the reader may look the manager up early.
		ReadsLevelManager reader = SceneKit.Add<ReadsLevelManager>(SceneKit.Make("Reader", root.transform));
		LevelManager early = SceneKit.Add<LevelManager>(SceneKit.Make("LevelManager", root.transform),
			l => l.levelData = Game.ReadLevels(System.IO.Path.Combine(System.AppContext.BaseDirectory, "levels.json")));
		root.SetActive(true);
		Host.Frame();
		Assert.Same(early, reader.found);
		Assert.True(early);
		Assert.Equal(2, early.worldCount);
		// The prefs are cleared after this scene has run, so the progress written next is the only
		// progress StartGame sees.
		PlayerPrefs.DeleteAll();

		// A score of 100 against targets 50, 100 and 150 gives level 1 two stars. A score of 1 on
		// level 4, which has no targets, shows a crown with 0 stars.
		new Level(Def("1-1", 50, 100, 150)).missionScore = 100;
		new Level(Def("1-4")).missionScore = 1;
		StartGame();
		Type("click play", "wait 30");

		LevelsScrollView view = game.levelSelect.levelsScrollView;
		// There is one page per world, with 4 and 3 levels.
		Assert.Equal(new[] { 4, 3 }, view.transform.Cast<Transform>().Select(p => p.GetComponentsInChildren<LevelItemController>().Length));
		string[] items = view.GetComponentsInChildren<LevelItemController>().Select(i =>
			i.levelIndex.text + (i.lockSprite.gameObject.activeSelf ? " lock" : "") + (i.krown.gameObject.activeSelf ? " crown" : "")
			+ " " + i.stars.Count(s => s.activeSelf)).ToArray();
		Assert.Equal(new[] { "1 2", "2 lock 0", "3 lock 0", "4 crown 0", "5 lock 0", "6 lock 0", "7 lock 0" }, items);
	}

	[Fact]
	public void PreviewOpensForAnUnlockedLevelOnly()
	{
		// 60 passes only the first target, 50. So the preview shows "x 50" and one star, and the
		// assert after the first preview attempt shows that level 2 stays shut.
		new Level(Def("1-1", 50, 100, 150)).missionScore = 60;
		StartGame();
		Type("click play", "wait 30", "level 2", "wait 30");
		Assert.False(game.previewSet.gameObject.activeSelf);

		Type("level 1", "wait 30");
		PanelMissionPreview p = game.preview;
		Assert.True(game.previewSet.gameObject.activeSelf);
		Assert.Equal("First Steps", p.titleLabel.text);
		Assert.Equal("x 50", p.missionTargetLabel.text);
		Assert.Equal("icon_kcal", p.iconMission.spriteName);
		Assert.Equal("mission_objective_bar_kcal", p.missionObjectiveBar.spriteName);
		Assert.Equal(new[] { true, false, false }, new[] { p.star1, p.star2, p.star3 }.Select(s => s.activeSelf));
		Assert.False(p.krownRoot.activeSelf);
	}

	[Fact]
	public void PlayLoadsTheLevelBehindTheLoadingPanel()
	{
		StartGame();
		// 25 frames after the second click play, the loading panel is up, touch is off and no
		// Level-tagged object exists yet.
		Type("click play", "wait 30", "level 1", "wait 30", "click play", "wait 25");
		Assert.False(game.previewSet.gameObject.activeSelf);
		Assert.True(game.loadingSet.gameObject.activeSelf);
		Assert.False(game.uiCamera.useTouch);
		Assert.Null(GameObject.FindGameObjectWithTag("Level"));

		// After 2 s the level is active, touch is back on, the get-ready fade shows, and the menus
		// are hidden with no errors logged.
		Type("wait 2s");
		Assert.Equal("1-1", game.levels.currentLevel.id);
		Assert.True(GameObject.FindGameObjectWithTag("Level").activeInHierarchy);
		Assert.False(game.loadingSet.gameObject.activeSelf);
		Assert.True(game.getReadyFade.gameObject.activeSelf);
		Assert.True(game.uiCamera.useTouch);
		Assert.False(game.backgroundSet.gameObject.activeSelf);
		Assert.False(game.levelSelectSet.gameObject.activeSelf);
		Assert.Empty(Host.errors);
	}

	[Fact]
	public void StoreShowsThePriceFailsUnpaidRestoresOnceAndHidesWhatIsBought()
	{
		// A fresh first scene (the last one's StoreManager destroyed), and a second StoreManager in
		// it: each answer of the store still reaches the game once.
		StartGame();
		// Starting twice destroys the first scene's StoreManager. Adding a second one to the new
		// scene then checks that the failure still reaches the handler once.
		StartGame();
		game.store.gameObject.AddComponent<StoreManager>();
		int failed = 0;
		System.Action<string> onFailed = item => failed++;
		StoreManager.OnPurchaseFailed += onFailed;
		Assert.Contains("remove_ads ($0.99)", game.Show());
		GameObject removeAds = game.FindButton("remove_ads");

		// The purchase is unpaid, so it fails once: the count stays 0, ads stay on and the button
		// stays shown.
		Type("click remove_ads", "wait 1s");
		StoreManager.OnPurchaseFailed -= onFailed;
		Assert.Equal(1, failed);
		Assert.Equal(1, Count("store: purchase com.example.removeads failed"));
		Assert.Equal(0, game.store.GetPurchaseCount("remove_ads"));
		Assert.False(game.gameManager.adsRemoved);
		Assert.True(removeAds.activeSelf);

		// Restoring finds nothing, and the restore button is gone afterwards.
		Type("click settings", "wait 30", "click restore", "wait 1s");
		Assert.Equal(1, Count("store: transactions restored (none)"));
		Assert.Null(game.FindButton("restore"));

		Type("click play", "wait 30");
		// The purchase is recorded while the level select is open. The assertions after returning
		// to the title show the button hidden and adsRemoved set.
		Unibiller.SetPurchaseCount("com.example.removeads", 1);
		Type("click back", "wait 30");
		Assert.True(game.titleSet.gameObject.activeSelf);
		Assert.False(removeAds.activeSelf);
		Assert.True(game.gameManager.adsRemoved);
	}

	[Fact]
	public void BackKeyAndTitleMenus()
	{
		StartGame();
		Type("back", "wait 30");
		Assert.True(game.exitSet.gameObject.activeSelf);
		Assert.False(game.titleSet.gameObject.activeSelf);
		Type("click no", "wait 30", "click play", "wait 30", "back", "wait 30");
		Assert.False(game.levelSelectSet.gameObject.activeSelf);
		Assert.True(game.titleSet.gameObject.activeSelf);

		// Back pressed during the 2 s load does not bring the title back. The next back leaves the
		// level for the level select.
		Type("click play", "wait 30", "level 1", "wait 30", "click play", "wait 20", "back", "wait 2s");
		Assert.False(game.titleSet.gameObject.activeSelf);
		Type("back", "wait 30");
		Assert.False(game.getReadyFade.gameObject.activeSelf);
		Assert.True(game.levelSelectSet.gameObject.activeSelf);
		Assert.True(game.backgroundSet.gameObject.activeSelf);

		Type("back", "wait 30", "click settings", "wait 30");
		Assert.True(game.settingsSet.gameObject.activeSelf);
		// Rate prints the store URL. The second click on settings hides the settings panel.
		Type("click rate", "click settings", "wait 30");
		Assert.Contains("url: market://details?id=com.example.cat", output.ToString());
		Assert.False(game.settingsSet.gameObject.activeSelf);
		Type("click settings", "wait 30");
		Assert.True(game.settingsSet.gameObject.activeSelf);

		// Back from settings opens the exit panel over it, and "yes" quits the host.
		Type("back", "wait 30");
		Assert.True(game.exitSet.gameObject.activeSelf);
		Assert.False(game.settingsSet.gameObject.activeInHierarchy);
		Type("click yes");
		Assert.True(Host.quit);
	}
}
