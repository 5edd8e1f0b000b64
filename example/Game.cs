/*
 * Builds the first scene (an inactive managers root, an inactive UI root with its panels),
 * registers a builder for each level's scene, and then drives the game from typed command lines.
 * Start sets up the host and runs the builders in a fixed order. BuildMenus must set uiCamera
 * before BuildPreview and BuildLevelPanels, which point their input graphs at it. Many button
 * callbacks read fields such as title, preview, inGame and result that are assigned later in the
 * same builder; they are read only when the button is clicked. Run turns each line into input or
 * frames, and Show reads back the active panels, labels and buttons, plus the cat, the score and
 * any popups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using static SceneKit;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part: builds what the first scene holds (the persistent managers and the menus),
/// registers the level scenes, and turns typed lines into input and frames.
/// </summary>
public class Game
{
	/// <summary>
	/// Filled in while Start builds the scene. Button callbacks and Show read them afterwards, so
	/// Show needs store and achievementPopup set before it runs.
	/// </summary>
	public GameManager gameManager;
	public StoreManager store;
	public LevelManager levels;
	public ChartboostController ads;
	public UICamera uiCamera;
	public PanelTitle title;
	public PanelLevelSelect levelSelect;
	public PanelMissionPreview preview;
	public PanelInGame inGame;
	public PanelMissionComplete result;
	public TransitionSet titleSet, exitSet, settingsSet, levelSelectSet, previewSet, loadingSet,
		backgroundSet, getReadyFade, inGameSet, resultSet, achievementsSet, jumpHintSet, dashHintSet;
	public GameObject pauseContent, achievementPopup;

	/// <summary>
	/// Parent of every menu object made after BuildMenus assigns it; the Build* helpers it calls
	/// all rely on it.
	/// </summary>
	private Transform mUi;

	/// <summary>
	/// A fresh game: the project's settings, the store's inventory, the first scene.
	/// </summary>
	public static Game Start(string levelsPath)
	{
		Host.Clear();
		// Touch scales its drags by these sizes, and the UI root's manualHeight of 720 matches the
		// height.
		Screen.width = 1280;
		Screen.height = 720;
		ProjectSettings();
		Unibiller.SetInventory(new PurchasableItem("com.example.removeads", "remove_ads", "$0.99"));

		// Level scenes are only registered here. Each builder lambda runs when its scene is
		// loaded, not now.
		LevelData data = ReadLevels(levelsPath);
		foreach (LevelData.WorldDefinition world in data.worlds)
		{
			foreach (LevelData.LevelDefinition level in world.levels)
			{
				// A per-iteration local, so each lambda builds the scene it was registered for.
				string scene = level.scene;
				Application.RegisterScene(scene, () => LevelScene.Build(scene));
			}
		}

		Game game = new Game();
		// Managers come before menus; the frame that follows runs with both in place, so the first
		// Run command sees a scene that has already had one frame.
		game.BuildManagers(data);
		game.BuildMenus();
		Host.Frame();
		return game;
	}

	/// <summary>
	/// The LevelData asset, read from JSON (worlds, each with its levels).
	/// </summary>
	public static LevelData ReadLevels(string path)
	{
		// IncludeFields lets public fields be filled, not only properties. Matching ignores case
		// ("Worlds" fills worlds), and enum values are read from their names.
		JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };
		options.Converters.Add(new JsonStringEnumConverter());
		// The returned asset comes from CreateInstance. Only worlds is copied over from the
		// deserialized object; anything else in the JSON is dropped along with that object.
		LevelData data = ScriptableObject.CreateInstance<LevelData>();
		data.worlds = JsonSerializer.Deserialize<LevelData>(File.ReadAllText(path), options).worlds;
		return data;
	}

	private void BuildManagers(LevelData data)
	{
		// Created inactive and switched on only at the end, after every child component has had
		// its fields set by the configure lambdas.
		GameObject root = Make("Managers", null, false);
		gameManager = Add<GameManager>(Make("GameManager", root.transform), g => g.androidLeaderBoardId = "board_kcal");
		store = Add<StoreManager>(Make("StoreManager", root.transform), s => s.priceNotReadyText = "...");
		levels = Add<LevelManager>(Make("LevelManager", root.transform), l => l.levelData = data);
		Add<GameServices>(Make("GameServices", root.transform));
		ads = Add<ChartboostController>(Make("Chartboost", root.transform), c =>
		{
			c.androidAppId = "example-app";
			c.androidAppSig = "example-signature";
		});
		Add<AnaliticsEvents>(Make("Analytics", root.transform));
		Add<Statistics>(Make("Statistics", root.transform));
		// Three run thresholds in Kcal: 50, 150 and 400.
		Add<AchivementManager>(Make("Achievements", root.transform), a => a.achivements = new Achivement[]
		{
			NewAchivement("Snack", "Eat 50 Kcal in one run", 50),
			NewAchivement("Feast", "Eat 150 Kcal in one run", 150),
			NewAchivement("Glutton", "Eat 400 Kcal in one run", 400)
		});
		root.SetActive(true);
	}

	private static Achivement NewAchivement(string name, string description, int score)
	{
		Achivement a = new Achivement();
		a.name = name;
		a.description = description;
		a.score = score;
		return a;
	}

	private void BuildMenus()
	{
		// Inactive until the end of BuildMenus, like the managers root.
		GameObject ui = Make("UI Root", null, false);
		ui.layer = uiLayer;
		mUi = ui.transform;
		Add<UIRoot>(ui, r => r.manualHeight = 720);

		GameObject cam = Make("Camera", mUi);
		// The mask holds only the UI layer's bit, so this camera draws only objects on uiLayer.
		// That is why every prefab below sets its layer to uiLayer.
		Add<Camera>(cam, c => c.cullingMask = 1 << uiLayer);
		// Must be set before BuildPreview and BuildLevelPanels, which target uiCamera.gameObject.
		uiCamera = Add<UICamera>(cam);
		Add<NGuiInput>(cam, n => n.uiCamera = uiCamera);
		Add<ChartboostDisableInputOnAd>(cam);

		GameObject background = Make("Background", mUi);
		backgroundSet = Panel("background", background.transform, true);
		Label("art", backgroundSet.transform, "(the city at night)");
		Add<PanelBackground>(background, p => p.backgroundFade = backgroundSet);

		GameObject levelSelectObj = Make("LevelSelect", mUi);
		// The level select object is also passed to the exit dialog and the achievements list as
		// the target of their back keys.
		BuildTitle(levelSelectObj);
		BuildLevelSelect(levelSelectObj);
		BuildPreview();
		BuildLevelPanels();
		BuildAchievements(levelSelectObj);
		ui.SetActive(true);
	}

	private void BuildTitle(GameObject goBack)
	{
		GameObject t = Make("Title", mUi);
		titleSet = Panel("title", t.transform, true);
		Label("name", titleSet.transform, "A hungry cat in the city");
		Button("play", titleSet.transform, () => UITransitionManager.MakeTransition(levelSelectSet, titleSet));
		// title is assigned only at the end of BuildTitle; this lambda reads the field when
		// clicked, not now.
		Button("settings", titleSet.transform, () => title.OnConfigClick());
		Button("rank", titleSet.transform, () => GameManager.instance.OnRankClick());
		Button("achievements", titleSet.transform, () => UITransitionManager.MakeTransition(achievementsSet, titleSet));
		// The remove-ads button gets purchase, hide-once-bought and analytics components under the
		// same item name.
		GameObject removeAds = Button("remove_ads", titleSet.transform);
		Add<PurchaseButton>(removeAds, b => b.itemName = "remove_ads");
		Add<DisableIfPurchased>(removeAds, d => d.itemName = "remove_ads");
		Add<ButtonDesignEvent>(removeAds, e => e.eventName = "Button:RemoveAds");
		Add<AndroidBackButton>(titleSet.gameObject, b => b.target = t);

		// Nested inside titleSet, so Show leaves it out of the title's listing and lists it under
		// its own header when it is active.
		settingsSet = Panel("settings_menu", titleSet.transform, false);
		Add<RestoreButton>(Button("restore", settingsSet.transform));
		Add<AppDetailsButton>(Button("rate", settingsSet.transform), a => a.androidBundleID = "com.example.cat");

		// Made under t, not titleSet, so it does not hide along with the title panel's contents.
		exitSet = Panel("exit", t.transform, false);
		Label("question", exitSet.transform, "Leave the game?");
		Button("yes", exitSet.transform, () => GameManager.instance.ExitGame());
		Button("no", exitSet.transform, () => UITransitionManager.GoBack());
		// The dialog's back key closes it, as the level select's does.
		Add<AndroidBackButton>(exitSet.gameObject, b => b.target = goBack);

		title = Add<PanelTitle>(t, p =>
		{
			p.titleDown = titleSet;
			p.exitUp = exitSet;
			p.configDropdown = settingsSet;
		});
	}

	private void BuildLevelSelect(GameObject panel)
	{
		// One level-item prefab shared by every world page. The crown and the three stars start
		// inactive, and the index label starts at "0".
		GameObject levelItem = GameObject.CreatePrefab("LevelItem");
		levelItem.layer = uiLayer;
		UILabel index = Label("index", levelItem.transform, "0");
		UISprite button = Sprite("button", levelItem.transform, "button_level_select");
		UISprite lockSprite = Sprite("lock", levelItem.transform, "lock");
		UISprite crown = Sprite("crown", levelItem.transform, "crown", false);
		GameObject[] stars = { Make("star1", levelItem.transform, false), Make("star2", levelItem.transform, false), Make("star3", levelItem.transform, false) };
		// The collider makes level items clickable. Show checks for LevelItemController first, so
		// level items are reported as levels and not listed as buttons.
		Add<Collider>(levelItem);
		Add<LevelItemController>(levelItem, l =>
		{
			l.levelIndex = index;
			l.buttonSprite = button;
			l.lockSprite = lockSprite;
			l.krown = crown;
			l.stars = stars;
			l.disabledColor = Color.gray;
		});

		GameObject worldItem = GameObject.CreatePrefab("WorldPage");
		worldItem.layer = uiLayer;
		// Levels are laid out in 160 by 160 cells on each world page.
		Add<UIGrid>(worldItem, g =>
		{
			g.cellWidth = 160f;
			g.cellHeight = 160f;
		});
		Add<WorldItemController>(worldItem, w => w.levelItemPrefab = levelItem);

		levelSelectSet = Panel("level_select", panel.transform, false);
		Label("caption", levelSelectSet.transform, "Choose a level");
		Button("back", levelSelectSet.transform, () => UITransitionManager.GoBack());
		Add<AndroidBackButton>(levelSelectSet.gameObject, b => b.target = panel);
		// The scroll view gets the world page prefab, which in turn carries the level-item prefab.
		LevelsScrollView scrollView = Add<LevelsScrollView>(Make("levels", levelSelectSet.transform), s => s.worldItemPrefab = worldItem);

		levelSelect = Add<PanelLevelSelect>(panel, p =>
		{
			p.levelSelectTop = levelSelectSet;
			p.levelsScrollView = scrollView;
		});
	}

	private void BuildPreview()
	{
		GameObject loading = Make("Loading", mUi);
		loadingSet = Panel("loading", loading.transform, false);
		Label("caption", loadingSet.transform, "Loading...");
		// While loading covers the screen, the UI takes no input; get-ready gives it back.
		Graph(loadingSet.gameObject).AddState("Covering", new EnableInput { gameObject = Target(uiCamera.gameObject) });
		// Nor the back key: the loading panel takes it and sends nothing.
		Add<AndroidBackButton>(loadingSet.gameObject, b => b.message = string.Empty);
		Add<PanelLoading>(loading, p => p.loading = loadingSet);

		GameObject panel = Make("MissionPreview", mUi);
		previewSet = Panel("preview", panel.transform, false);
		Transform t = previewSet.transform;
		// Labels start empty; Show prints a label only once its text is non-empty.
		UILabel titleLabel = Label("title", t, string.Empty);
		UILabel target = Label("target", t, string.Empty);
		GameObject krownRoot = Make("crown_root", t, false);
		GameObject krown = Make("crown", krownRoot.transform, false);
		GameObject starsRoot = Make("stars_root", t, false);
		GameObject[] stars = { Make("star1", starsRoot.transform, false), Make("star2", starsRoot.transform, false), Make("star3", starsRoot.transform, false) };
		UISprite icon = Sprite("icon", t, string.Empty);
		UISprite bar = Sprite("bar", t, string.Empty);
		Button("play", t, () => preview.OnPlayClick());
		Button("close", t, () => UITransitionManager.GoBack());

		preview = Add<PanelMissionPreview>(panel, p =>
		{
			p.surviveMessage = "Survive to the finish line";
			p.collectAllMessage = "Catch every one of them";
			p.missionPreview = previewSet;
			p.loading = loadingSet;
			p.titleLabel = titleLabel;
			p.missionTargetLabel = target;
			p.krownRoot = krownRoot;
			p.krown = krown;
			p.starsRoot = starsRoot;
			p.star1 = stars[0];
			p.star2 = stars[1];
			p.star3 = stars[2];
			p.iconMission = icon;
			p.missionObjectiveBar = bar;
		});
	}

	private void BuildLevelPanels()
	{
		GameObject getReady = Make("GetReady", mUi);
		GameObject content = Make("get_ready", getReady.transform, false);
		// Two fades and one instant entry on the same object. Both sets share fadeOut and differ
		// only in how they come in (0.3 s or 0 s).
		UITransition fadeIn = Add<UITransition>(content, u => u.duration = 0.3f);
		UITransition fadeOut = Add<UITransition>(content, u => u.duration = 0.3f);
		UITransition instantIn = Add<UITransition>(content, u => u.duration = 0f);
		// This object carries two TransitionSets, which is why Show deduplicates sets by game
		// object.
		getReadyFade = Add<TransitionSet>(content, s =>
		{
			s.transitionIn = fadeIn;
			s.transitionOut = fadeOut;
		});
		TransitionSet getReadyInstant = Add<TransitionSet>(content, s =>
		{
			s.transitionIn = instantIn;
			s.transitionOut = fadeOut;
		});
		Label("caption", content.transform, "Jump to start running");
		Graph(content).AddState("Ready", new EnableInput
		{
			gameObject = Target(uiCamera.gameObject),
			enableMouse = true,
			enableTouch = true,
			enableKeyboard = true,
			enableController = true
		});
		// Captured as a variable: the lambda sees the component assigned at the end of this block,
		// not this null.
		PanelGetReady panelGetReady = null;
		Button("back", content.transform, () => panelGetReady.OnBackClick());
		Add<AndroidBackButton>(content, b => b.target = getReady);
		panelGetReady = Add<PanelGetReady>(getReady, p =>
		{
			p.getReadyFade = getReadyFade;
			p.getReadyInstant = getReadyInstant;
		});

		GameObject hud = Make("InGame", mUi);
		inGameSet = Panel("hud", hud.transform, false);
		Transform h = inGameSet.transform;
		UILabel score = Label("score", h, "0 Kcal.");
		UILabel objective = Label("objective", h, string.Empty);
		UISprite icon = Sprite("icon", h, string.Empty);
		GameObject pause = Button("pause", h, () => inGame.OnPauseClick());
		UISprite pauseIcon = Sprite("pause_icon", pause.transform, "pause");
		// Mission stars start inactive; PanelInGame gets them to switch on.
		UISprite[] stars = { Sprite("star1", h, "star", false), Sprite("star2", h, "star", false), Sprite("star3", h, "star", false) };
		pauseContent = Make("paused", h, false);
		Label("caption", pauseContent.transform, "Paused");
		Button("resume", pauseContent.transform, () => inGame.OnPauseClick());
		// Unpauses before restarting, so the restarted level does not start paused.
		Button("restart", pauseContent.transform, () =>
		{
			GameManager.instance.Pause(false);
			GameManager.instance.LevelRestart();
		});
		// Unpauses, hides the HUD, then exits the level, in that order.
		Button("exit", pauseContent.transform, () =>
		{
			GameManager.instance.Pause(false);
			inGameSet.Hide();
			GameManager.instance.LevelExit();
		});
		inGame = Add<PanelInGame>(hud, p =>
		{
			p.inGame = inGameSet;
			p.scoreLabel = score;
			p.objectiveLabel = objective;
			p.iconMission = icon;
			p.iconPause = pauseIcon;
			p.pauseContent = pauseContent;
			p.stars = stars;
		});

		GameObject tutorial = Make("Tutorial", mUi);
		jumpHintSet = Panel("jump_hint", tutorial.transform, false);
		Label("caption", jumpHintSet.transform, "Tap or press jump to jump");
		dashHintSet = Panel("dash_hint", tutorial.transform, false);
		Label("caption", dashHintSet.transform, "Jump twice quickly to dash");
		Add<PanelTutorial>(tutorial, p =>
		{
			p.jumpTutorial = jumpHintSet;
			p.dashTutorial = dashHintSet;
		});

		BuildResult();

		// Score popup prefab: each copy's label is what Show prints as "popup:".
		GameObject popup = GameObject.CreatePrefab("ScorePopup");
		popup.layer = uiLayer;
		UILabel popupLabel = Add<UILabel>(popup);
		Add<UIScoreElement>(popup, e => e.label = popupLabel);
		Add<UIScore>(Make("Score", mUi), s => s.scoreElementPrefab = popup);
	}

	private void BuildResult()
	{
		// The fade sits outside the result panel, so its transitions don't reach the panel's
		// OnTransitionInFinished.
		TransitionSet fade = Panel("fade", Make("Fade", mUi).transform, false, 0.2f);
		GameObject panel = Make("MissionComplete", mUi);
		resultSet = Panel("result", panel.transform, false);
		Transform t = resultSet.transform;
		GameObject completed = Make("completed", t, false);
		Label("caption", completed.transform, "Mission complete!");
		Button("next", completed.transform, () => result.OnNextClick());
		GameObject failed = Make("failed", t, false);
		Label("caption", failed.transform, "Mission failed");
		UILabel titleLabel = Label("title", t, string.Empty);
		UILabel scoreLabel = Label("score", t, string.Empty);
		UILabel bestLabel = Label("best", t, string.Empty);
		GameObject krownRoot = Make("crown_root", t, false);
		GameObject krown = Make("crown", krownRoot.transform, false);
		GameObject starsRoot = Make("stars_root", t, false);
		// Three stars plus four particle objects; the fourth slot is the smoke.
		GameObject[] stars = new GameObject[3];
		GameObject[] particles = new GameObject[4];
		// For i = 0 this makes "star1" under starsRoot and "star1_particles" under the panel, and
		// so on up to star3.
		for (int i = 0; i < 3; i++)
		{
			stars[i] = Make("star" + (i + 1), starsRoot.transform, false);
			particles[i] = Make("star" + (i + 1) + "_particles", t, false);
			Add<ParticleSystem>(particles[i]);
		}
		particles[3] = Make("smoke", t, false);
		Add<ParticleSystem>(particles[3]);
		Button("retry", t, () => result.OnRetryClick());
		Button("close", t, () => result.OnCloseClick());

		result = Add<PanelMissionComplete>(panel, p =>
		{
			p.missionComplete = resultSet;
			p.fade = fade;
			p.completedContent = completed;
			p.failedContent = failed;
			p.titleLabel = titleLabel;
			p.scoreLabel = scoreLabel;
			p.bestScoreLabel = bestLabel;
			p.krownRoot = krownRoot;
			p.krown = krown;
			p.starsRoot = starsRoot;
			p.star1 = stars[0];
			p.star2 = stars[1];
			p.star3 = stars[2];
			p.star1Particles = particles[0];
			p.star2Particles = particles[1];
			p.star3Particles = particles[2];
			p.smokeParticles = particles[3];
		});
	}

	private void BuildAchievements(GameObject goBack)
	{
		// Row prefab for the achievement list: a name label and a description label.
		GameObject item = GameObject.CreatePrefab("AchievementItem");
		item.layer = uiLayer;
		UILabel nameLabel = Label("name", item.transform, string.Empty);
		UILabel descriptionLabel = Label("description", item.transform, string.Empty);
		Add<UIAchivementItem>(item, i =>
		{
			i.nameLabel = nameLabel;
			i.descriptionLabel = descriptionLabel;
		});

		GameObject panel = Make("AchievementList", mUi);
		achievementsSet = Panel("achievements", panel.transform, false);
		Button("back", achievementsSet.transform, () => UITransitionManager.GoBack());
		Add<AndroidBackButton>(achievementsSet.gameObject, b => b.target = goBack);
		GameObject list = Make("list", achievementsSet.transform);
		// Rows are stacked 80 units apart.
		Add<UIGrid>(list, g => g.cellHeight = 80f);
		Add<UIAchivementList>(list, l => l.itemPrefab = item);

		// The notice that drops in when an achievement is reached: its graph shows it for 2 s.
		GameObject notice = Make("AchievementNotice", mUi);
		achievementPopup = Make("achievement_popup", notice.transform, false);
		UILabel noticeTitle = Label("title", achievementPopup.transform, string.Empty);
		// Any state can jump to Shown on OnShow. Shown activates the popup and, after a 2 s wait
		// on real time rather than game time, finishes into Hidden. Show reports the popup while
		// it is active.
		PlayMakerFSM graph = Graph(notice);
		graph.AddState("Hidden", new ActivateGameObject(achievementPopup, false));
		graph.AddState("Shown", new ActivateGameObject(achievementPopup, true), new Wait(2f) { realTime = true });
		graph.AddGlobalTransition("OnShow", "Shown");
		graph.AddTransition("Shown", "FINISHED", "Hidden");
		Add<UIAchivementPanel>(notice, p =>
		{
			p.notification = graph;
			p.notificationTitle = noticeTitle;
		});
	}

	//
	// Typed input
	//

	/// <summary>
	/// Carries out one typed line; false when it is not a command.
	/// </summary>
	public bool Run(string line)
	{
		// Case and extra spacing are ignored: "  Click   PLAY " becomes ["click", "play"]. Every
		// button name built here is lowercase, so they can all still be matched.
		string[] words = line.Trim().ToLowerInvariant().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		// A blank line counts as a command that does nothing and runs no frame.
		if (words.Length == 0)
		{
			return true;
		}
		// Only the second word is used; any later words are ignored.
		string arg = words.Length > 1 ? words[1] : string.Empty;
		int frames;
		// wait, show, tap, swipe, quit and plain numbers return at once. The other commands fall
		// through to the single frame at the end.
		switch (words[0])
		{
			case "wait":
				Wait(arg);
				return true;
			case "show":
				Console.Write(Show());
				return true;
			// Presses the button; the frame at the end of Run delivers it.
			case "jump":
				Input.PressButton("Jump");
				break;
			case "down":
				Input.SetAxis("Vertical", -1f);
				break;
			case "back":
				Input.PressKey(KeyCode.Escape);
				// Escape gets one frame here and another at the end of Run.
				Host.Frame();
				break;
			case "tap":
				Touch(Vector2.zero);
				return true;
			case "swipe":
				// "up" gives (0, 1), "left" (-1, 0) and "right" (1, 0). Anything else, including
				// no argument, swipes down (0, -1).
				Touch(arg == "up" ? Vector2.up : arg == "left" ? -Vector2.right : arg == "right" ? Vector2.right : -Vector2.up);
				return true;
			case "click":
				Report(Click(FindButton(arg)), line);
				break;
			case "level":
				Report(Click(FindLevelButton(arg)), line);
				break;
			case "background":
				Host.ApplicationPause(true);
				break;
			case "foreground":
				Host.ApplicationPause(false);
				break;
			case "quit":
				Application.Quit();
				return true;
			default:
				// "30" runs 30 frames; any other non-number word is reported as not a command.
				if (!int.TryParse(words[0], out frames))
				{
					return false;
				}
				Host.Frames(frames);
				return true;
		}
		Host.Frame();
		return true;
	}

	/// <summary>
	/// "wait 30" waits 30 frames; "wait 2s" two seconds.
	/// </summary>
	private static void Wait(string arg)
	{
		float seconds;
		int frames;
		// "2s" becomes "2" and waits two seconds. "1.5s" parses as 1.5 with a point in any
		// culture. "ss" trims to an empty string, fails both parses and waits one frame.
		if (arg.EndsWith("s") && float.TryParse(arg.TrimEnd('s'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
		{
			Host.Seconds(seconds);
		}
		else
		{
			// No argument or an unreadable one waits a single frame.
			Host.Frames(int.TryParse(arg, out frames) ? frames : 1);
		}
	}

	/// <summary>
	/// A press on empty screen, a drag along direction (a fifth of the screen), and the release.
	/// </summary>
	private static void Touch(Vector2 direction)
	{
		// Press, an optional drag, one frame, release, one frame. The release therefore lands in a
		// different frame from the press.
		UICamera.Press(true);
		if (direction != Vector2.zero)
		{
			// At 1280 by 720, "up" drags (0, 144) and "left" (-256, 0).
			UICamera.Drag(new Vector2(direction.x * Screen.width, direction.y * Screen.height) * 0.2f);
		}
		Host.Frame();
		UICamera.Press(false);
		Host.Frame();
	}

	private static bool Click(GameObject button)
	{
		// A missing button yields false without calling Click.
		return button && UICamera.Click(button);
	}

	private static void Report(bool delivered, string line)
	{
		if (!delivered)
		{
			// "click foo" with no such button prints "(nothing to click foo on screen)".
			Console.WriteLine("(nothing to " + line.Trim() + " on screen)");
		}
	}

	/// <summary>
	/// The shown button with this name.
	/// </summary>
	public GameObject FindButton(string name)
	{
		// FindObjectsOfType returns only active objects, so hidden buttons are never found. Names
		// such as back, close and play occur on several panels; if more than one is active, the
		// first one returned is used.
		foreach (Collider c in Object.FindObjectsOfType<Collider>())
		{
			if (c.name == name)
			{
				return c.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// The shown level button with this number.
	/// </summary>
	public GameObject FindLevelButton(string number)
	{
		// Matches by the item's index label text, so "level 3" finds the item whose label reads
		// "3".
		foreach (LevelItemController item in Object.FindObjectsOfType<LevelItemController>())
		{
			if (item.levelIndex.text == number)
			{
				return item.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// What the screen holds: the shown panels with their labels and buttons, the level buttons,
	/// the cat and the score.
	/// </summary>
	public string Show()
	{
		StringBuilder sb = new StringBuilder();
		HashSet<GameObject> shown = new HashSet<GameObject>();
		foreach (TransitionSet set in Object.FindObjectsOfType<TransitionSet>())
		{
			// The get-ready content carries two sets; without this check its panel would be
			// printed twice.
			if (!shown.Add(set.gameObject))
			{
				continue;
			}
			sb.AppendLine("[" + set.name + "]");
			List<string> buttons = new List<string>();
			foreach (Transform t in Descendants(set.transform))
			{
				UILabel label = t.GetComponent<UILabel>();
				// Labels directly under a level item are skipped, because the level line below
				// already reports the item's number.
				if (label && label.text.Length > 0 && !t.parent.GetComponent<LevelItemController>())
				{
					sb.AppendLine("  " + label.name + ": " + label.text);
				}
				LevelItemController level = t.GetComponent<LevelItemController>();
				if (level)
				{
					sb.AppendLine("  level " + level.levelIndex.text + ": " + LevelStatus(level));
				}
				else if (t.GetComponent<Collider>())
				{
					// The remove-ads button also shows the store's current price.
					buttons.Add(t.name == "remove_ads" ? "remove_ads (" + store.GetPrice("remove_ads") + ")" : t.name);
				}
			}
			if (buttons.Count > 0)
			{
				sb.AppendLine("  buttons: " + string.Join(", ", buttons));
			}
		}
		// Any score popups that are active at the moment.
		foreach (UIScoreElement popup in Object.FindObjectsOfType<UIScoreElement>())
		{
			sb.AppendLine("popup: " + popup.label.text);
		}
		if (achievementPopup.activeInHierarchy)
		{
			sb.AppendLine("achievement: " + achievementPopup.GetComponentInChildren<UILabel>().text);
		}
		PlayerController cat = Object.FindObjectOfType<PlayerController>();
		if (cat)
		{
			sb.AppendLine("cat: " + cat.state + " at " + cat.transform.position + (GameManager.instance.paused ? " (paused)" : string.Empty));
		}
		// isActive is checked first, so instance is not touched when no level is running.
		if (LevelController.isActive && LevelController.instance.gameObject.activeInHierarchy)
		{
			LevelController lc = LevelController.instance;
			sb.AppendLine("score: " + lc.score + " Kcal, mission " + lc.currentMissionScore + " / " + lc.currentMissionScoreTarget);
		}
		return sb.ToString();
	}

	private static string LevelStatus(LevelItemController item)
	{
		// Locked wins over everything else, and the crown wins over stars.
		if (item.level.isLocked)
		{
			return "locked";
		}
		if (item.krown.gameObject.activeSelf)
		{
			return "open, crown";
		}
		// Counts active stars: two gives "open, 2 stars", one gives "open, 1 star", none gives
		// "open, 0 stars".
		int stars = 0;
		foreach (GameObject star in item.stars)
		{
			stars += star.activeSelf ? 1 : 0;
		}
		return "open, " + stars + " star" + (stars == 1 ? string.Empty : "s");
	}

	/// <summary>
	/// The shown descendants, but for panels inside (they are listed on their own).
	/// </summary>
	private static IEnumerable<Transform> Descendants(Transform root)
	{
		// Depth-first in hierarchy order. An inactive child or a nested panel is skipped together
		// with its whole subtree; an active nested panel gets its own header in Show.
		foreach (Transform child in root)
		{
			if (!child.gameObject.activeInHierarchy || child.GetComponent<TransitionSet>())
			{
				continue;
			}
			yield return child;
			foreach (Transform t in Descendants(child))
			{
				yield return t;
			}
		}
	}
}
