using System.Collections.Generic;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

/// <summary>
/// The level scene, as its scene file would hold it: the level root with LevelController, the cat,
/// the ground with its gap, the camera and scenery, the Runner with its patterns and pool, and one
/// of each item placed along the track. The cat runs right at 5 units a second from CatStartX;
/// the ground's top is at y 0.
/// </summary>
public static class LevelScene
{
	// The track (x, world units)
	public const float CatStartX = 0f;
	public const float GroundStartX = -20f;
	public const float FishX = 4f;
	public const float TutorialJumpStartX = 6f;
	public const float TutorialJumpEndX = 11.5f;
	public const float ObstacleX = 12f;
	public const float TutorialDashStartX = 16f;
	public const float TutorialDashEndX = 22f;
	public const float RatX = 26f;
	public const float OilStartX = 36f;
	public const float OilEndX = 40f;
	public const float PigeonX = 48f;
	public const float CheeseTrapX = 56f;
	public const float ShieldX = 62f;
	public const float DogX = 72f;
	public const float MagnetX = 80f;
	public const float BatX = 90f;
	public const float RaccoonX = 100f;
	public const float PlatformStartX = 106f;
	public const float PlatformEndX = 112f;
	public const float GapStartX = 118f;
	public const float GapEndX = 120.5f;
	public const float FinishX = 132f;
	public const float GroundEndX = 150f;

	// Heights (y, world units)
	public const float PlatformY = 2f;
	public const float BatY = 1.2f;
	public const float BottomLimitY = -6f;
	public const float RunnerY = 6f;

	/// <summary>
	/// How far before an enemy the Player's entry wakes it (rat, pigeon, dog).
	/// </summary>
	public const float AreaWidth = 4f;

	// Kcal of each catch
	public const int FishKcal = 10;
	public const int RatKcal = 20;
	public const int PigeonKcal = 20;
	public const int DogKcal = 30;
	public const int BatKcal = 25;

	public const float ShieldTime = 4f;
	public const float MagnetTime = 5f;

	/// <summary>
	/// The Hit state waits this long before the cat dies.
	/// </summary>
	public const float HitTime = 1f;

	// Where to press jump (the cat's x, running) to clear or catch each thing
	public const float DogJumpX = DogX - 4.5f;
	public const float BatJumpX = BatX - 3f;

	public static GameObject Build(string sceneName)
	{
		GameObject level = SceneKit.Make("Level", null, false);
		level.tag = "Level";
		LevelRoot(level);
		GameObject cat = Cat(level.transform);
		GameObject camera = CameraRig(level.transform, cat);
		GameObject puff = JumpPuff();
		CatGraph(cat, camera, puff);
		Ground(level.transform);
		Finish(level.transform, level);
		LevelGraph(level, TrackRunner(level.transform, sceneName, puff));
		Items(level.transform);
		level.SetActive(true);
		return level;
	}

	//
	// The level root
	//

	static void LevelRoot(GameObject level)
	{
		SceneKit.Add<LevelController>(level);
		Powerup shield = SceneKit.Add<Powerup>(level);
		Powerup magnet = SceneKit.Add<Powerup>(level);
		SceneKit.Add<PowerupManager>(level, m =>
		{
			m.shield = shield;
			m.magnet = magnet;
		});
	}

	/// <summary>
	/// Play; restart (which also resets the Runner), fail, complete and exit.
	/// </summary>
	static void LevelGraph(GameObject level, GameObject runner)
	{
		PlayMakerFSM fsm = level.GetComponent<PlayMakerFSM>();
		fsm.AddState("Play");
		fsm.AddState("Restart", new SendMessage("DoRestart"), new SendMessage(runner, "Reset"));
		fsm.AddState("Fail", new SendMessage("OnFailEnter"));
		fsm.AddState("Complete", new SendMessage("OnCompleteEnter"));
		fsm.AddState("Exit", new SendMessage("Unload"));
		fsm.AddTransition("Restart", "FINISHED", "Play");
		fsm.AddTransition("Play", "OnFail", "Fail");
		fsm.AddTransition("Play", "OnComplete", "Complete");
		fsm.AddGlobalTransition("OnRestart", "Restart");
		fsm.AddGlobalTransition("OnExit", "Exit");
	}

	//
	// The cat
	//

	static GameObject Cat(Transform parent)
	{
		GameObject cat = SceneKit.Make("Cat", parent, new Vector3(CatStartX, 0.5f, 0f));
		cat.tag = "Player";
		cat.layer = SceneKit.playerLayer;
		SceneKit.Make("groundCheckBack", cat.transform, new Vector3(-0.3f, -0.55f, 0f));
		SceneKit.Make("groundCheckFront", cat.transform, new Vector3(0.3f, -0.55f, 0f));
		GameObject renderers = SceneKit.Make("catRenderers", cat.transform);
		SceneKit.Add<Animator>(renderers);
		SceneKit.Add<ParticleSystem>(SceneKit.Make("Dust", cat.transform, new Vector3(-0.4f, -0.5f, 0f)));
		CatBody(cat);
		GameObject magnet = SceneKit.Make("Magnet", cat.transform);
		magnet.layer = SceneKit.magnetLayer;
		SceneKit.Add<CircleCollider2D>(magnet, c =>
		{
			c.radius = 4f;
			c.isTrigger = true;
		});
		SceneKit.Add<Magnet>(magnet);

		SceneKit.Add<Rigidbody2D>(cat, r =>
		{
			r.gravityScale = 5f;
			r.fixedAngle = true;
		});
		SceneKit.Add<CircleCollider2D>(cat, c => c.radius = 0.5f);
		SceneKit.Add<PlayerController>(cat, p => p.catRenderers = renderers);
		SceneKit.Add<PlayerKeyboardInput>(cat);
		SceneKit.Add<PlayerTouchInput>(cat);
		return cat;
	}

	/// <summary>
	/// The trigger that turns contacts into the cat's messages, by the other's tag. A little wider
	/// than the solid collider, so it meets things first.
	/// </summary>
	static void CatBody(GameObject cat)
	{
		GameObject body = SceneKit.Make("Body", cat.transform);
		body.tag = "Player";
		SceneKit.Add<CircleCollider2D>(body, c =>
		{
			c.radius = 0.55f;
			c.isTrigger = true;
		});
		SceneKit.SendOnEnter(body, cat, "OnObstacleHit", "Obstacle");
		SceneKit.SendOnEnter(body, cat, "OnEnemyHit", "Enemy");
		SceneKit.SendOnEnter(body, cat, "OnEnemyKilled", "EnemyHead");
		SceneKit.SendOnEnter(body, cat, "OnOilEnter", "Oil").onTriggerExitMsg = "OnOilExit";
		SceneKit.SendOnEnter(body, cat, "OnMapacheEnter", "Mapache");
		SceneKit.SendOnEnter(body, cat, "OnLevelEnd", "Finish");
	}

	/// <summary>
	/// One state per PlayerController.PlayerStates, plus LevelEnd; the events the script sends move
	/// between them. A jump leaves a puff from the pool where it starts.
	/// </summary>
	static void CatGraph(GameObject cat, GameObject camera, GameObject puff)
	{
		PlayMakerFSM fsm = cat.GetComponent<PlayMakerFSM>();
		GameObject dust = cat.transform.Find("Dust").gameObject;
		CatState(fsm, PlayerController.PlayerStates.Sleep,
			Dust(dust, false),
			new IgnoreLayerCollision { layer1 = "Player", layer2 = "Enemy", ignore = false, use2d = true },
			new SetProperty("PlayerKeyboardInput", "enabled", true),
			new SetProperty("PlayerTouchInput", "enabled", true));
		CatState(fsm, PlayerController.PlayerStates.WakeUp, new Wait(0.5f));
		CatState(fsm, PlayerController.PlayerStates.Run, Dust(dust, true));
		CatState(fsm, PlayerController.PlayerStates.Slide, Dust(dust, true));
		CatState(fsm, PlayerController.PlayerStates.Jump, Dust(dust, false), new PoolManagerSpawn { prefab = puff }, new Wait(0.1f));
		CatState(fsm, PlayerController.PlayerStates.JumpAir);
		CatState(fsm, PlayerController.PlayerStates.Rebound, new Wait(0.2f));
		CatState(fsm, PlayerController.PlayerStates.Trampoline, new Wait(0.3f));
		CatState(fsm, PlayerController.PlayerStates.FastLand, new Wait(0.1f));
		CatState(fsm, PlayerController.PlayerStates.Dash, new Wait(0.25f), new SendMessage("OnDashExit") { onExit = true });
		CatState(fsm, PlayerController.PlayerStates.Hit,
			Dust(dust, false),
			new IgnoreLayerCollision { layer1 = "Player", layer2 = "Enemy", ignore = true, use2d = true },
			new SendMessage(camera, "DoShake"),
			new Wait(HitTime),
			new SendMessage("Die") { onExit = true });
		CatState(fsm, PlayerController.PlayerStates.Die, Dust(dust, false));
		// Past the finish line the cat sleeps, deaf to input (a jump would wake it) until restart.
		fsm.AddState("LevelEnd",
			new SetProperty("PlayerController", "state", PlayerController.PlayerStates.Sleep),
			Dust(dust, false),
			new SetProperty("PlayerKeyboardInput", "enabled", false),
			new SetProperty("PlayerTouchInput", "enabled", false));

		string[] air = { "Jump", "JumpAir", "Rebound", "Trampoline", "FastLand", "Dash" };
		string[] moving = { "Run", "Slide", "Jump", "JumpAir", "Rebound", "Trampoline", "FastLand", "Dash" };
		fsm.AddTransition("Sleep", "OnWakeUp", "WakeUp");
		fsm.AddTransition("WakeUp", "FINISHED", "Run");
		fsm.AddTransition("Run", "OnJump", "Jump");
		fsm.AddTransition("Run", "OnSlide", "Slide");
		fsm.AddTransition("Slide", "OnRun", "Run");
		fsm.AddTransition("Jump", "FINISHED", "JumpAir");
		fsm.AddTransition("JumpAir", "OnRun", "Run");
		fsm.AddTransition("Rebound", "FINISHED", "JumpAir");
		fsm.AddTransition("Trampoline", "FINISHED", "JumpAir");
		fsm.AddTransition("FastLand", "FINISHED", "JumpAir");
		fsm.AddTransition("Dash", "FINISHED", "JumpAir");
		// Hit ends in Die: leaving Hit calls Die on the cat.
		fsm.AddTransition("Hit", "FINISHED", "Die");
		foreach (string state in air)
		{
			if (state != "Dash")
			{
				fsm.AddTransition(state, "OnDash", "Dash");
			}
			if (state != "FastLand")
			{
				fsm.AddTransition(state, "OnFastLand", "FastLand");
			}
		}
		foreach (string state in moving)
		{
			fsm.AddTransition(state, "OnRebound", "Rebound");
			fsm.AddTransition(state, "OnTrampoline", "Trampoline");
			fsm.AddTransition(state, "OnHit", "Hit");
			fsm.AddTransition(state, "OnDie", "Die");
			fsm.AddTransition(state, "OnLevelEnd", "LevelEnd");
		}
		fsm.AddTransition("Hit", "OnDie", "Die");
		fsm.AddGlobalTransition("OnRestart", "Sleep");
	}

	/// <summary>
	/// A state of the cat: sets PlayerController.state and calls its On...Enter, then the extras.
	/// </summary>
	static void CatState(PlayMakerFSM fsm, PlayerController.PlayerStates state, params FsmStateAction[] extra)
	{
		List<FsmStateAction> actions = new List<FsmStateAction>();
		actions.Add(new SetProperty("PlayerController", "state", state));
		actions.Add(new SendMessage("On" + state + "Enter"));
		actions.AddRange(extra);
		fsm.AddState(state.ToString(), actions.ToArray());
	}

	/// <summary>
	/// The pooled puff prefab: its own graph returns each copy to the pool after a short while.
	/// </summary>
	static GameObject JumpPuff()
	{
		GameObject puff = GameObject.CreatePrefab("JumpPuff");
		PlayMakerFSM fsm = SceneKit.Graph(puff);
		fsm.AddState("Puff", new Wait(0.3f));
		fsm.AddState("Done", new PoolManagerDespawn());
		fsm.AddTransition("Puff", "FINISHED", "Done");
		return puff;
	}

	static ShurikenEmitterOnOff Dust(GameObject dust, bool on)
	{
		return new ShurikenEmitterOnOff { gameObject = SceneKit.Target(dust), emitOnOff = on };
	}

	//
	// Camera and scenery
	//

	/// <summary>
	/// A rig that follows the cat, with the shaking camera, a parallax strip and a cloud below it.
	/// </summary>
	static GameObject CameraRig(Transform parent, GameObject cat)
	{
		GameObject rig = SceneKit.Make("CameraRig", parent, new Vector3(CatStartX + 5f, 2.5f, 0f));
		SceneKit.Add<Follow>(rig, f =>
		{
			f.target = cat;
			f.horizontalAxis = Follow.AxisType.TargetOffset;
			f.verticalAxis = Follow.AxisType.FixedOffset;
			f.offset = new Vector2(5f, 2.5f);
		});
		GameObject camera = SceneKit.Make("Camera", rig.transform, new Vector3(0f, 0f, -10f));
		camera.tag = "MainCamera";
		SceneKit.Add<Camera>(camera);
		SceneKit.Add<CameraHorizontalSize>(camera, c => c.horizontalSize = 16f);
		SceneKit.Add<Shake>(camera, s =>
		{
			s.duration = 0.3f;
			s.magnitude = 0.3f;
			s.shakeZ = false;
		});

		GameObject strip = SceneKit.Make("Background", rig.transform);
		SpriteRenderer[] sprites = new SpriteRenderer[3];
		for (int i = 0; i < sprites.Length; i++)
		{
			sprites[i] = SceneKit.Add<SpriteRenderer>(SceneKit.Make("Houses" + i, strip.transform), r => r.sprite = new Sprite(10f, 6f));
		}
		SceneKit.Add<SpriteCycle>(strip, s =>
		{
			s.spriteRenderers = sprites;
			s.offset = 0.5f;
		});
		SceneKit.Add<SpriteCycleParallax>(strip, p =>
		{
			p.target = camera.transform;
			p.factor = new Vector2(-0.5f, 0f);
		});

		GameObject cloud = SceneKit.Make("Cloud", rig.transform, new Vector3(0f, 5f, 0f));
		SceneKit.Add<SpriteRenderer>(cloud, r => r.sprite = new Sprite(3f, 1f));
		SceneKit.Add<Cloud>(cloud, c =>
		{
			c.velocity = -1f;
			c.minX = -15f;
			c.maxX = 15f;
		});
		return camera;
	}

	//
	// Ground, bottom limit and finish line
	//

	static void Ground(Transform parent)
	{
		GroundBox("Ground", parent, GroundStartX, GapStartX);
		GroundBox("Ground", parent, GapEndX, GroundEndX);
		GameObject limit = Zone("BottomLimit", parent, (GroundStartX + GroundEndX) * 0.5f, BottomLimitY, GroundEndX - GroundStartX + 40f, 1f, "BottomLimit");
		SceneKit.Add<BottomLimit>(limit);
	}

	/// <summary>
	/// A solid box on the Ground layer from x0 to x1, its top at y 0.
	/// </summary>
	static GameObject GroundBox(string name, Transform parent, float x0, float x1)
	{
		GameObject ground = SceneKit.Make(name, parent, new Vector3((x0 + x1) * 0.5f, -0.5f, 0f));
		ground.layer = SceneKit.groundLayer;
		SceneKit.Box(ground, x1 - x0, 1f, false);
		return ground;
	}

	/// <summary>
	/// Tells the level it is complete; the cat's Body tells the cat (OnLevelEnd) by the tag.
	/// </summary>
	static void Finish(Transform parent, GameObject level)
	{
		GameObject finish = Zone("Finish", parent, FinishX, 5f, 0.5f, 10f, "Finish");
		SceneKit.SendOnEnter(finish, level, "OnComplete", "Player");
	}

	/// <summary>
	/// A trigger box centred at (x, y), tagged.
	/// </summary>
	static GameObject Zone(string name, Transform parent, float x, float y, float width, float height, string tag)
	{
		GameObject zone = SceneKit.Make(name, parent, new Vector3(x, y, 0f));
		zone.tag = tag;
		SceneKit.Box(zone, width, height, true);
		return zone;
	}

	//
	// The Runner, its patterns and the pool
	//

	static GameObject TrackRunner(Transform parent, string sceneName, GameObject puff)
	{
		GameObject empty = GameObject.CreatePrefab("Empty");
		GameObject pool = SceneKit.Make("PoolManager", parent);
		SceneKit.Add<PoolManager>(pool, p => p.prefabs = new GameObject[] { empty, puff });

		GameObject fish = GameObject.CreatePrefab("Fish");
		Fish(fish);
		ObjectSourceDatabase database = ScriptableObject.CreateInstance<ObjectSourceDatabase>();
		database.sources = new PatternObjectSource[]
		{
			new PatternObjectSource { name = "Fish", objects = new GameObject[] { fish } },
			new PatternObjectSource { name = "Space", objects = new GameObject[0] }
		};
		RunnerInfo info = ScriptableObject.CreateInstance<RunnerInfo>();
		info.database = database;
		info.patternGroups = new PatternGroup[]
		{
			new PatternGroup { name = "Easy", patterns = new Pattern[] { Row(), Arc(), Pause() } },
			new PatternGroup { name = "Hard", patterns = new Pattern[] { Arc(), Row(), Arc(), Pause() } }
		};

		GameObject runner = SceneKit.Make("Runner", parent, new Vector3(0f, RunnerY, 0f));
		PlayMakerFSM fsm = SceneKit.Graph(runner);
		SceneKit.Add<PoolManagerPatternInstancer>(runner);
		runner.GetComponent<Runner>().runnerInfo = info;
		SceneKit.Add<RunnerDistanceFromPlayer>(runner);
		SceneKit.Add<RunnerWindowFromCamera>(runner);
		bool street = sceneName == "Street";
		fsm.AddState("Patterns", new SetActivePatternGroup { groupName = street ? "Easy" : "Hard", playSequentially = street });
		return runner;
	}

	static Pattern Row()
	{
		return MakePattern("Row", 8f, Obj("Fish", 0, 2), Obj("Fish", 0, 4), Obj("Fish", 0, 6));
	}

	static Pattern Arc()
	{
		return MakePattern("Arc", 12f, Obj("Fish", 0, 2), Obj("Fish", 1, 4), Obj("Fish", 2, 6), Obj("Fish", 1, 8), Obj("Fish", 0, 10));
	}

	static Pattern Pause()
	{
		return MakePattern("Pause", 16f, Obj("Space", 1, 4), Obj("Fish", 2, 12));
	}

	static Pattern MakePattern(string name, float length, params PatternObject[] objects)
	{
		return new Pattern { name = name, length = length, patternObjects = objects };
	}

	static PatternObject Obj(string source, int lane, int row)
	{
		return new PatternObject { sourceName = source, lane = lane, row = row };
	}

	//
	// Items along the track
	//

	static void Items(Transform parent)
	{
		GameObject fish = SceneKit.Make("Fish", parent, new Vector3(FishX, 0.5f, 0f));
		Fish(fish);
		SceneKit.Add<ActivateOnRestart>(fish);
		TutorialZone("TutorialJump", parent, TutorialJumpStartX, TutorialJumpEndX, Tutorial.Type.Jump);
		Zone("Obstacle", parent, ObstacleX, 0.3f, 0.8f, 0.6f, "Obstacle");
		TutorialZone("TutorialDash", parent, TutorialDashStartX, TutorialDashEndX, Tutorial.Type.Dash);
		Rat(parent);
		Zone("Oil", parent, (OilStartX + OilEndX) * 0.5f, 0.15f, OilEndX - OilStartX, 0.3f, "Oil");
		Pigeon(parent);
		CheeseTrap(parent);
		SceneKit.Add<ShieldPowerup>(Pickup("Shield", parent, ShieldX), p => p.time = ShieldTime);
		Dog(parent);
		SceneKit.Add<MagnetPowerup>(Pickup("MagnetPickup", parent, MagnetX), p => p.time = MagnetTime);
		Bat(parent);
		Raccoon(parent);
		Platform(parent);
	}

	/// <summary>
	/// A zone from x0 to x1 that asks for a hint while the Player is inside.
	/// </summary>
	static void TutorialZone(string name, Transform parent, float x0, float x1, Tutorial.Type type)
	{
		GameObject zone = Zone(name, parent, (x0 + x1) * 0.5f, 2f, x1 - x0, 4f, "Untagged");
		SceneKit.Add<Tutorial>(zone, t => t.type = type);
	}

	/// <summary>
	/// A fish (placed, or the Runner's prefab): eaten when the Player touches it.
	/// </summary>
	static void Fish(GameObject fish)
	{
		fish.layer = SceneKit.pickupLayer;
		SceneKit.Box(fish, 0.6f, 0.6f, true);
		SceneKit.Add<ScoreElement>(fish, s => s.scoreValue = FishKcal);
		SceneKit.Add<FishController>(fish);
		SceneKit.SendOnEnter(fish, null, "OnCatHit", "Player");
	}

	/// <summary>
	/// A rat that runs away when the cat comes near and is eaten when caught. Its spot puts it back
	/// on restart.
	/// </summary>
	static void Rat(Transform parent)
	{
		GameObject spot = SceneKit.Make("RatSpot", parent, new Vector3(RatX, 0f, 0f));
		SceneKit.Add<ResetChildTransforms>(spot);
		SceneKit.Add<ActivateOnRestart>(spot, a => a.activateChildren = true);

		GameObject rat = SceneKit.Make("Rat", spot.transform, new Vector3(0f, 0.25f, 0f));
		rat.tag = "Rat";
		rat.layer = SceneKit.enemyLayer;
		Transform groundCheck = SceneKit.Make("GroundCheck", rat.transform, new Vector3(0.4f, -0.3f, 0f)).transform;
		SceneKit.Add<Rigidbody2D>(rat, r => r.fixedAngle = true);
		SceneKit.Box(rat, 0.6f, 0.5f, false);
		SceneKit.Box(rat, 0.6f, 0.5f, true);
		SceneKit.Add<ScoreElement>(rat, s => s.scoreValue = RatKcal);
		SceneKit.Add<RatController>(rat, r => r.groundCheck = groundCheck);
		SceneKit.SendOnEnter(rat, null, "OnCatHit", "Player");
		SceneKit.SendOnEnter(rat, null, "OnBottomLimit", "BottomLimit");
		Area(spot, rat, -AreaWidth * 0.5f);

		PlayMakerFSM fsm = rat.GetComponent<PlayMakerFSM>();
		fsm.AddState("Idle", new SetProperty("Rigidbody2D", "velocity", Vector2.zero));
		fsm.AddState("RunAway", new SetProperty("Rigidbody2D", "velocity", new Vector2(3f, 0f)));
		// Long enough to land again (RatController asks for a jump while it finds no ground).
		fsm.AddState("Jump", new SetProperty("Rigidbody2D", "velocity", new Vector2(3f, 6f)), new Wait(1.3f));
		fsm.AddState("Eaten", new SendMessage("OnEatenEnter"), new SendMessage("DoScore"), new ActivateGameObject { activate = false });
		fsm.AddState("Dead", new ActivateGameObject { activate = false });
		fsm.AddTransition("Idle", "OnPlayerInArea", "RunAway");
		fsm.AddTransition("RunAway", "OnJump", "Jump");
		fsm.AddTransition("Jump", "FINISHED", "RunAway");
		foreach (string state in new string[] { "Idle", "RunAway", "Jump" })
		{
			fsm.AddTransition(state, "OnEaten", "Eaten");
			fsm.AddTransition(state, "OnBottomLimit", "Dead");
		}
		fsm.AddGlobalTransition("OnRestart", "Idle");
	}

	/// <summary>
	/// The trigger in front of an enemy (centre at localX from holder) that sends it OnPlayerInArea.
	/// </summary>
	static void Area(GameObject holder, GameObject enemy, float localX)
	{
		GameObject area = SceneKit.Make("Area", holder.transform, new Vector3(localX, 1.5f, 0f));
		area.layer = 0;
		SceneKit.Box(area, AreaWidth, 3f, true);
		SceneKit.SendOnEnter(area, enemy, "OnPlayerInArea", "Player");
	}

	/// <summary>
	/// A pigeon on the ground that flies up and away (its Root towards Fly_target) when the cat
	/// comes near; running on catches it while it is still low, a jump later.
	/// </summary>
	static void Pigeon(Transform parent)
	{
		GameObject pigeon = SceneKit.Make("Pigeon", parent, new Vector3(PigeonX, 0.3f, 0f));
		pigeon.layer = SceneKit.enemyLayer;
		GameObject root = SceneKit.Make("Root", pigeon.transform);
		root.tag = "Pigeon";
		SceneKit.Box(root, 0.6f, 0.6f, true);
		SceneKit.Add<Animator>(root);
		SceneKit.SendOnEnter(root, pigeon, "OnCatHit", "Player");
		SceneKit.Make("Fly_target", pigeon.transform, new Vector3(1f, 1f, 0f));
		Area(pigeon, pigeon, -AreaWidth * 0.5f);
		SceneKit.Add<ResetChildTransforms>(pigeon);
		SceneKit.Add<ActivateOnRestart>(pigeon, a => a.activateChildren = true);
		SceneKit.Add<ScoreElement>(pigeon, s => s.scoreValue = PigeonKcal);
		SceneKit.Add<PigeonController>(pigeon, p => p.speed = 1f);

		PlayMakerFSM fsm = pigeon.GetComponent<PlayMakerFSM>();
		fsm.AddState("Idle");
		fsm.AddState("Fly", new SendMessage("Fly"));
		fsm.AddState("Gone", new ActivateGameObject(root, false));
		fsm.AddState("Eaten", new SendMessage("OnEatenEnter"), new SendMessage("DoScore"), new ActivateGameObject(root, false));
		fsm.AddTransition("Idle", "OnPlayerInArea", "Fly");
		fsm.AddTransition("Fly", "OnFlyEnd", "Gone");
		fsm.AddTransition("Idle", "OnEaten", "Eaten");
		fsm.AddTransition("Fly", "OnEaten", "Eaten");
		fsm.AddGlobalTransition("OnRestart", "Idle");
	}

	/// <summary>
	/// A trap that hits the cat like an obstacle and closes on it.
	/// </summary>
	static void CheeseTrap(Transform parent)
	{
		GameObject trap = Zone("CheeseTrap", parent, CheeseTrapX, 0.25f, 0.8f, 0.5f, "Obstacle");
		SceneKit.Add<Animator>(SceneKit.Make("Renderer", trap.transform));
		SceneKit.Add<CheeseTrapController>(trap);
		SceneKit.SendOnEnter(trap, null, "OnCatHit", "Player");
	}

	/// <summary>
	/// A power-up pickup: gives DoPowerup to its script, then hides until restart.
	/// </summary>
	static GameObject Pickup(string name, Transform parent, float x)
	{
		GameObject pickup = SceneKit.Make(name, parent, new Vector3(x, 0.5f, 0f));
		pickup.layer = SceneKit.pickupLayer;
		SceneKit.Box(pickup, 0.6f, 0.6f, true);
		// The 3D collider the pickup's graph switches with EnableColliders (a tap area in the game).
		SceneKit.Add<Collider>(pickup);
		GameObject sparkle = SceneKit.Make("Sparkle", pickup.transform);
		SceneKit.Add<ParticleSystem>(sparkle);
		SceneKit.Add<ParticleRestart>(sparkle);
		SceneKit.Add<ActivateOnRestart>(pickup);
		SceneKit.SendOnEnter(pickup, null, "DoPowerup", "Player");
		PlayMakerFSM fsm = SceneKit.Graph(pickup);
		SceneKit.Add<OnTrigger2DSendEvent>(pickup, s =>
		{
			s.target = fsm;
			s.tags = new string[] { "Player" };
			s.onTriggerEnterEvent = "OnTaken";
		});
		fsm.AddState("Idle", new EnableColliders { enable = true });
		fsm.AddState("Taken", new EnableColliders { enable = false }, new ActivateGameObject { activate = false });
		fsm.AddTransition("Idle", "OnTaken", "Taken");
		return pickup;
	}

	/// <summary>
	/// A dog that runs at the cat: its body hits the cat, a landing on its head eats it.
	/// </summary>
	static void Dog(Transform parent)
	{
		GameObject dog = SceneKit.Make("Dog", parent, new Vector3(DogX, 0f, 0f));
		dog.layer = SceneKit.enemyLayer;
		GameObject root = SceneKit.Make("Root", dog.transform);
		GameObject body = SceneKit.Make("Body", root.transform, new Vector3(0f, 0.4f, 0f));
		body.tag = "Enemy";
		SceneKit.Box(body, 1.2f, 0.8f, true);
		SceneKit.SendOnEnter(body, dog, "OnCatHit", "Player");
		GameObject head = SceneKit.Make("Head", root.transform, new Vector3(0f, 0.95f, 0f));
		head.tag = "EnemyHead";
		BoxCollider2D headCollider = SceneKit.Box(head, 1.2f, 0.3f, true);
		SceneKit.SendOnEnter(head, dog, "OnKilled", "Player");
		Transform groundCheck = SceneKit.Make("GroundCheck", root.transform, new Vector3(-0.7f, -0.05f, 0f)).transform;
		Area(dog, dog, -AreaWidth * 0.5f - 0.6f);
		SceneKit.Add<ResetChildTransforms>(dog);
		SceneKit.Add<ActivateOnRestart>(dog, a => a.activateChildren = true);
		SceneKit.Add<ScoreElement>(dog, s => s.scoreValue = DogKcal);
		PlayMakerFSM fsm = SceneKit.Graph(dog);
		SceneKit.Add<DogController>(dog, d =>
		{
			d.root = root;
			d.headCollider = headCollider;
			d.groundCheck = groundCheck;
			d.velocity = new Vector3(-1f, 0f, 0f);
		});

		fsm.AddState("Idle");
		fsm.AddState("Run", new SendMessage("OnBarkEnter"));
		fsm.AddState("Stop");
		fsm.AddState("Eaten", new SendMessage("OnEatenEnter"), new SendMessage("DoScore"), new ActivateGameObject(root, false));
		fsm.AddTransition("Idle", "OnPlayerInArea", "Run");
		fsm.AddTransition("Run", "OnStop", "Stop");
		foreach (string state in new string[] { "Idle", "Run", "Stop" })
		{
			fsm.AddTransition(state, "OnKilled", "Eaten");
		}
		fsm.AddGlobalTransition("OnRestart", "Idle");
	}

	/// <summary>
	/// A bat that flies at the cat at BatY: running into it hits the cat, a landing on its head
	/// kills it (it scores itself).
	/// </summary>
	static void Bat(Transform parent)
	{
		GameObject bat = SceneKit.Make("Bat", parent, new Vector3(BatX, BatY, 0f));
		bat.layer = SceneKit.enemyLayer;
		GameObject root = SceneKit.Make("Root", bat.transform);
		SceneKit.Add<Rigidbody2D>(root, r => r.isKinematic = true);
		SceneKit.Add<Animator>(root);
		GameObject body = SceneKit.Make("Body", root.transform);
		body.tag = "Enemy";
		SceneKit.Box(body, 0.8f, 0.6f, true);
		SceneKit.SendOnEnter(body, bat, "OnCatHit", "Player");
		GameObject head = SceneKit.Make("Head", root.transform, new Vector3(0f, 0.45f, 0f));
		head.tag = "EnemyHead";
		BoxCollider2D headCollider = SceneKit.Box(head, 0.8f, 0.3f, true);
		SceneKit.SendOnEnter(head, bat, "OnKilled", "Player");
		SceneKit.Add<ScoreElement>(bat, s => s.scoreValue = BatKcal);
		SceneKit.Add<BatController>(bat, b =>
		{
			b.root = root;
			b.headCollider = headCollider;
		});
	}

	/// <summary>
	/// A raccoon that throws the cat up (trampoline).
	/// </summary>
	static void Raccoon(Transform parent)
	{
		GameObject raccoon = Zone("Raccoon", parent, RaccoonX, 0.4f, 0.8f, 0.8f, "Mapache");
		raccoon.layer = SceneKit.enemyLayer;
		SceneKit.Add<Animator>(SceneKit.Make("Renderer", raccoon.transform));
		SceneKit.Add<MapacheController>(raccoon);
		SceneKit.SendOnEnter(raccoon, null, "OnPlayerHit", "Player");
	}

	/// <summary>
	/// A one-way platform at PlatformY: the cat passes up through it from below and lands on it.
	/// </summary>
	static void Platform(Transform parent)
	{
		GameObject platform = GroundBox("Platform", parent, PlatformStartX, PlatformEndX);
		platform.transform.localPosition = new Vector3((PlatformStartX + PlatformEndX) * 0.5f, PlatformY - 0.15f, 0f);
		platform.GetComponent<BoxCollider2D>().size = new Vector2(PlatformEndX - PlatformStartX, 0.3f);
		GameObject below = SceneKit.Make("Below", platform.transform, new Vector3(0f, -1f, 0f));
		below.layer = 0;
		SceneKit.Box(below, PlatformEndX - PlatformStartX, 1.7f, true);
		SceneKit.Add<IgnoreCollisionTrigger>(below, i =>
		{
			i.objectWithColliders = platform;
			i.layers.Add("Player");
		});
	}
}
