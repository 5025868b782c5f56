/*
 * Builds one playable level scene, whether reached from the menu or started directly. It first
 * makes sure the lasting objects and a chosen character exist, then lays out the walled field and
 * the snake's head and tail. It adds the spawners, which share one positionMap and one spawn
 * range, and then the score, coin, game-over and pause UI. Several builders are wired by handing
 * one component to another, such as the head to bodyPartManager, triggerEvents and the controls,
 * and the score Text to the final-score copy. Order matters: Lasting must run before the tag
 * lookup, and LevelScreens runs last so it sees every Image under the UI canvas.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The playing field's cells: x -5..5, z -8..8; walls around it.</summary>
	const int fieldX = 5, fieldZ = 8;

	/// <summary>
	/// A level: the snake on a walled grid, food, coins and power-ups, a collectable, a moving
	/// obstacle, the controls, and the score, coin and game-over UI.
	/// </summary>
	static void Level ()
	{
		// Lasting creates the featuringController together with every other lasting holder, so its
		// presence shows they already exist; calling Lasting again would create a second set of
		// achievements, challenges and music.
		if (Object.FindObjectOfType<featuringController>() == null)
		{
			// This has to come before the tag lookup, because Lasting creates the object tagged
			// AchievmentsCanvas; FindGameObjectWithTag finds only active objects, and the canvas
			// is still active right after it is made.
			Lasting();
			// As if left from the menu, where it shows.
			GameObject.FindGameObjectWithTag("AchievmentsCanvas").SetActive(false);
		}
		// selectedObject is static and is left null when no character was picked before this
		// scene, so the first character's head prefab is built and used.
		if (preGameManager.selectedObject == null) preGameManager.selectedObject = SnakeHead("Snake");
		// The camera sits 20 units above the field and is turned 90 degrees about x, so it looks
		// straight down on the x/z grid.
		Camera camera = Build.Camera(new Vector3(0, 20, 0), new Vector3(90, 0, 0));
		// Wider screens show more of the field.
		Build.Add<ZoomOnRation>(camera.gameObject, z => z.cameraZoomConfig = new[] {
			new RatioZoomHelper { start_ratio = 0, orthographicSize = 12 }, new RatioZoomHelper { start_ratio = 1, orthographicSize = 9 } });
		// Worked sizes: x is 2*5+10 = 20 and z is 2*8+10 = 26, centred at y -2.5 with a height of
		// 5, so the top face lies at y 0 and reaches four units past the walls at x ±6 and z ±9.
		Build.Add<BoxCollider>(Build.Obj("Ground", null, new Vector3(0, -2.5f, 0)), c => c.size = new Vector3(2 * fieldX + 10, 5, 2 * fieldZ + 10));
		// Stones beside the field.
		Build.Add<duplicate>(Build.Obj("Stones"), d => { d.original = Build.Obj("Stone", null, new Vector3(-fieldX - 3, 0, -fieldZ)); d.anzahl = 3; });

		// A single positionMap is passed as pM to the food, coin and collectable spawners.
		positionMap map = Build.Add<positionMap>(Build.Obj("PositionMap"));
		// The side walls stand at x ±6, just outside the cells at ±5. They are 2*8+3 = 19 long (z
		// -9.5 to 9.5), which reaches into the top and bottom walls at z ±9. Those walls are 13
		// wide (x -6.5 to 6.5), so the corners are closed.
		Wall("WallLeft", new Vector3(-fieldX - 1, 0, 0), new Vector3(1, 1, 2 * fieldZ + 3));
		Wall("WallRight", new Vector3(fieldX + 1, 0, 0), new Vector3(1, 1, 2 * fieldZ + 3));
		Wall("WallBottom", new Vector3(0, 0, -fieldZ - 1), new Vector3(2 * fieldX + 3, 1, 1));
		Wall("WallTop", new Vector3(0, 0, fieldZ + 1), new Vector3(2 * fieldX + 3, 1, 1));
		// The corners (-5, 0, -8) and (5, 0, 8) are the outermost cells. This one array is shared
		// by the food and coin spawners.
		var range = new[] { new CoinAndStuffSpawner.spawnRange {
			start = Build.Obj("SpawnStart", null, new Vector3(-fieldX, 0, -fieldZ)).transform,
			stop = Build.Obj("SpawnStop", null, new Vector3(fieldX, 0, fieldZ)).transform } };

		// The snake: head, then the pre-body that bodyPartManager adds, then the tail.
		GameObject snake = Build.Obj("Snake", null, Vector3.zero, "Player");
		// The head is a child of the Snake object, which carries the Player tag.
		GameObject headObj = Build.Obj("Head", snake.transform);
		// This is a trigger with the same 0.3 size as each segment's collider.
		Build.Add<BoxCollider>(headObj, c => { c.isTrigger = true; c.size = Vector3.one * 0.3f; });
		moveHead head = Build.Add<moveHead>(headObj);
		// The tail starts one cell behind the head.
		GameObject tailObj = Build.Obj("Tail", snake.transform, new Vector3(0, 0, -1));
		moveBody tail = Segment(tailObj);
		tail.isTail = true;
		tail.head = head;
		// Segment leaves every collider off, so the tail's is switched on here by hand.
		tail.col.enabled = true;
		tail.movingObstacleAnim = Build.Add<Animator>(tailObj);
		// Before any pre-body is added, the tail is also the first body element.
		head.firstBodyElement = head.tail = tail;

		// The dummy prefab is an ordinary segment that carries only the dummy flag, and it is
		// handed to bodyPartManager.
		GameObject dummy = Build.Prefab("DummyBody", go => Segment(go).isDummyElement = true);
		var bpm = Build.Add<bodyPartManager>(Build.Obj("BodyPartManager"), b => { b.mh = head; b.dummyBody = dummy; });
		Build.Add<triggerEvents>(headObj, t =>
		{
			t.mH = head;
			t.bpm = bpm;
			t.desintegrateBodyOnGameover = true;
			// randomAnimatorTrigger is added inside this callback after collisionAnimator is set,
			// so r.anim reads that same Animator; moving it earlier would hand it null.
			t.collisionAnimator = Build.Add<Animator>(headObj);
			// The head looks about now and then.
			Build.Add<randomAnimatorTrigger>(headObj, r => { r.anim = t.collisionAnimator; r.startTime = 5; r.minTime = 2; r.maxTime = 4;
				// Blink is weighted 3, while look sets no probability and keeps the field's
				// default.
				r.triggers = new[] { new ProbabilityString { trigger = "blink", probability = 3 }, new ProbabilityString { trigger = "look" } }; });
		});

		// The UI the round shows.
		Transform ui = Build.Canvas("GameCanvas").transform;
		// This Text is shared: scoreCounter writes it and the game-over copyText reads it.
		Text score = Build.Text("score", ui, "0");
		Build.Add<scoreCounter>(Build.Obj("ScoreCounter"), s => s.scoreText = score);
		Build.Add<MoneyCounter>(Build.Obj("MoneyCounter"), m => m.moneyText = new[] { Build.Text("coins", ui) });
		Build.Add<BodyValueShow>(Build.Obj("BodyValueShow"), b => b.bodyText = Build.Text("body", ui));
		Build.Add<staticAnimatorTrigger>(Build.Obj("SceneAnimator"), s => s.sceneAnimator = Build.Add<Animator>(s.gameObject));
		Build.Add<PowerUpManager>(Build.Obj("PowerUpManager"));

		// Food, then coins and power-ups now and then, and a collectable once.
		GameObject food = Build.Prefab("Food", go => { go.tag = "Food"; Build.Add<foodCounter>(go); Pickup(go); });
		// The food spawner starts disabled and reaches the round only as GoodiesSpawner's
		// foodPlacer.
		var placer = Build.Add<CoinAndStuffSpawner>(Build.Obj("FoodPlacer"), c => { c.objectsToSpawn = new[] { food }; c.pM = map; c.spawnRanges = range; c.enabled = false; });
		var goodies = Build.Add<GoodiesSpawner>(Build.Obj("GoodiesSpawner"), g => g.foodPlacer = placer);
		GameObject coin = Build.Prefab("Coin", go => { go.tag = "Coin"; Pickup(go); });
		// This spawner is kept in coins for LevelProgressAndBalance below.
		var coins = Build.Add<CoinAndStuffSpawner>(Build.Obj("CoinAndStuffSpawner"), c =>
		{
			c.pM = map;
			c.spawnRanges = range;
			// Coins come twice as often as each power-up.
			c.objectsToSpawn = new[] { coin, coin,
				PowerUp("Slow", PowerUpManager.powerUpKind.slow), PowerUp("Diet", PowerUpManager.powerUpKind.diet),
				PowerUp("Gluttony", PowerUpManager.powerUpKind.gluttony), PowerUp("Multiplier", PowerUpManager.powerUpKind.pointMultiplier) };
		});
		GameObject gem = Build.Prefab("Gem", go =>
		{
			go.tag = "Collectable";
			Pickup(go);
			Build.Add<MeshRenderer>(go);
			Build.Add<CollectableConf>(go, c => { c.name = "gem"; c.number = 1; c.maxCollectables = 3; });
		});
		// Gems appear between 5 and 60. CollectableSpawner has its own spawnRange type, so the
		// shared range's start and stop transforms are copied into it.
		Build.Add<CollectableSpawner>(Build.Obj("CollectableSpawner"), c => { c.collectableToSpawn = gem; c.pM = map; c.minTimeSpawn = 5; c.maxTimeSpawn = 60;
			c.spawnRanges = new[] { new CollectableSpawner.spawnRange { start = range[0].start, stop = range[0].stop } }; });

		// A bug walks across the field from the left now and then; a trigger on the right removes it.
		GameObject bug = Build.Obj("Bug", null, new Vector3(-fieldX - 3, 0, 3), "MovingObstacle");
		Build.Add<BoxCollider>(bug, c => c.size = Vector3.one * 0.6f);
		GameObject bugEnd = Build.Obj("BugEnd", null, new Vector3(fieldX + 3, 0, 3));
		// The end trigger sits at x 8 and is 2*8 = 16 deep around z 3, so it spans z -5 to 11.
		Build.Add<BoxCollider>(bugEnd, c => { c.isTrigger = true; c.size = new Vector3(1, 1, 2 * fieldZ); });
		Build.Add<destroyTriggerByTag>(bugEnd);
		Build.Add<animTriggerOnTriggerEnter>(bugEnd, a => { a.useTag = true; a.otherTag = "MovingObstacle"; a.anim = Build.Add<Animator>(bugEnd); });
		Build.Add<bug>(bug, b => { b.movement = 0.01f; b.TargetFollowing = 0.01f; b.targetPosition = bugEnd.transform;
			// The ray starts inside the bug, which it then passes, and finds the ground.
			b.rayCastOffset = Vector3.up * 0.2f; });
		// The bug stays inactive until BugTimer switches it on after 20.
		bug.SetActive(false);
		Build.Add<enableAfterXseconds>(Build.Obj("BugTimer"), e => { e.go = bug; e.timeToActivation = 20; });

		// Game over: the panel with the round's challenge, retry and menu; a collectable's message.
		GameObject over = Build.Obj("GameoverPanel", ui);
		Build.Text("gameover", over.transform, "Game over");
		// The final score mirrors the live score Text.
		Build.Add<copyText>(Build.Text("finalScore", over.transform).gameObject, c => c.sourceText = score);
		// Retry uses the active scene's name, so Level1 and Level2 each reload themselves even
		// though both come from this builder. Both loaders start inactive, and the buttons only
		// switch them on.
		GameObject retry = Loader(SceneManager.GetActiveScene().name), toMenu = Loader("directLoad");
		Build.Button("retry", over.transform, () => retry.SetActive(true));
		Button menu = Build.Button("menu", over.transform, () => toMenu.SetActive(true));
		Build.Add<TestForPossibleLotterie>(ui.gameObject, t => t.lotteriePossibleButtonAnimator = Build.Add<Animator>(menu.gameObject));
		GameObject challenge = Build.Obj("ChallengePanel", over.transform);
		GameObject reward = Build.Obj("rewardIcon", challenge.transform);
		Build.Add<challenge_RevenueManager>(Build.Obj("ChallengeRevenue"), r =>
		{
			r.GameoverPanel = challenge;
			r.Achievement_RevenueValue_GO = reward;
			r.Achievement_Text = Build.Text("challengeTask", challenge.transform);
			r.Achievement_Value = Build.Text("challengeValue", challenge.transform);
			r.Achievement_RevenueValue = Build.Text("challengeReward", reward.transform);
		});
		// Both panels are hidden only after their children are built and handed to their managers.
		challenge.SetActive(false);
		over.SetActive(false);
		GameObject found = Build.Obj("CollectablePanel", ui);
		Text foundText = Build.Text("collectables", found.transform);
		found.SetActive(false);
		Build.Add<Gameovermanager>(Build.Obj("Gameovermanager"), g => { g.gameoverPanel = over; g.collectablePanel = found; g.collectableText = foundText; });

		Build.Add<LevelProgressAndBalance>(Build.Obj("LevelProgressAndBalance"), l =>
		{
			// FoodSpawner gets the GoodiesSpawner, not the food placer it wraps.
			l.snakeIdsForStar = new[] { "Snake", "Viper", "Cobra" };
			l.CoinSpawner = coins;
			l.FoodSpawner = goodies;
			l.ActualStarCnt = Build.Text("stars", ui);
		});

		// Round start, pause and the back key.
		var stp = Build.Add<swipeToPlay>(Build.Obj("SwipeToPlay"));
		var ps = Build.Add<PauseScript>(Build.Obj("PauseScript"));
		GameObject paused = Build.Obj("PausedPanel", ui);
		Button pause = Build.Button("pause", ui);
		// Two listeners run in order: PauseScript.Pause first, then the swap from the pause button
		// to the paused panel; resume reverses both steps.
		pause.onClick.AddListener(ps.Pause);
		pause.onClick.AddListener(() => { pause.gameObject.SetActive(false); paused.SetActive(true); });
		Build.Button("resume", paused.transform, () => { ps.unPause(); paused.SetActive(false); pause.gameObject.SetActive(true); });
		paused.SetActive(false);
		Build.Add<ExitScript>(Build.Obj("ExitScript"), e => { e.PauseButton = pause.gameObject; e.PausedGame = paused; });

		// Controls receives the same head and swipeToPlay that the round uses.
		Controls(head, stp);

		LevelAbilities();
		// This stays last because LevelScreens collects every Image under ui, including inactive
		// ones, and anything added to ui afterwards would not be coloured.
		LevelScreens(ui);
	}

	/// <summary>controlManager with every control scheme; the stored one steers.</summary>
	static void Controls (moveHead head, swipeToPlay stp)
	{
		GameObject controls = Build.Obj("Controls");
		// One Controls object holds the manager, the keyboard control and the swipe control; each
		// touch scheme gets its own canvas.
		var cm = Build.Add<controlManager>(controls, c => { c.__mH = head; c.stp = stp; });
		cm._playerControl = Build.Add<playerControl>(controls, p => { p.mH = head; p.stp = stp; });
		cm._swipeControl = Build.Add<SwipeControl>(controls, s => { s.mH = head; s.stp = stp; });

		cm.LR_Canvas = Build.Canvas("LR_Canvas");
		cm._lrControl = Build.Add<leftRightControl>(cm.LR_Canvas, l =>
		{
			// Three 300×300 fields sit on one row at y 200, with their centres 340 apart.
			l.left = Build.TouchField("left", cm.LR_Canvas.transform, new Vector2(200, 200), new Vector2(300, 300));
			l.middle = Build.TouchField("middle", cm.LR_Canvas.transform, new Vector2(540, 200), new Vector2(300, 300));
			l.right = Build.TouchField("right", cm.LR_Canvas.transform, new Vector2(880, 200), new Vector2(300, 300));
		});
		cm.crossCanvas = Build.Canvas("crossCanvas");
		cm._crossControl = Build.Add<crossControl>(cm.crossCanvas, c =>
		{
			// The cross places up at y 500 and down at y 150, both at x 540, with left and right
			// between them at y 320.
			c.up = Build.TouchField("up", cm.crossCanvas.transform, new Vector2(540, 500), new Vector2(200, 200));
			c.down = Build.TouchField("down", cm.crossCanvas.transform, new Vector2(540, 150), new Vector2(200, 200));
			c.left = Build.TouchField("left", cm.crossCanvas.transform, new Vector2(300, 320), new Vector2(200, 200));
			c.right = Build.TouchField("right", cm.crossCanvas.transform, new Vector2(780, 320), new Vector2(200, 200));
		});
		cm._37_Canvas = Build.Canvas("37_Canvas");
		cm._37Control = Build.Add<Control37>(cm._37_Canvas, c =>
		{
			// This scheme's three fields form a row at y 450.
			c.seven = Build.TouchField("seven", cm._37_Canvas.transform, new Vector2(200, 450), new Vector2(300, 300));
			c.middle = Build.TouchField("middle", cm._37_Canvas.transform, new Vector2(540, 450), new Vector2(300, 300));
			c.three = Build.TouchField("three", cm._37_Canvas.transform, new Vector2(880, 450), new Vector2(300, 300));
		});
	}

	/// <summary>A character's head prefab: its body segments in headBasedConfiguration.</summary>
	static GameObject SnakeHead (string name)
	{
		// Each character has one body prefab, a segment marked for BodyCounter.
		GameObject body = Build.Prefab(name + "Body", go => { Segment(go); Build.Add<BodyCounter>(go, b => b.countMe = true); });
		return Build.Prefab(name, go => Build.Add<headBasedConfiguration>(go, h => h.bodyParts = new[] { body }));
	}

	/// <summary>
	/// A body segment: bones the mesh bends on, the mesh under a parent, and a collider tagged Body,
	/// off until the segment is born, that a moving obstacle cuts.
	/// </summary>
	static moveBody Segment (GameObject go)
	{
		// The Rigidbody is kinematic and is read back below as mainRigid.
		Build.Add<Rigidbody>(go, r => r.isKinematic = true);
		// Three empty children named front, center and back hang under Bones, and snakeBones is
		// added to that object.
		GameObject bones = Build.Obj("Bones", go.transform);
		Build.Obj("front", bones.transform);
		Build.Obj("center", bones.transform);
		Build.Obj("back", bones.transform);
		Build.Add<SkinnedMeshRenderer>(Build.Obj("Skin", Build.Obj("Mesh", go.transform).transform));
		// The collider lives on its own child tagged Body, so the Body tag does not sit on the
		// segment root.
		GameObject colObj = Build.Obj("Collider", go.transform, Vector3.zero, "Body");
		// The collider starts disabled; the tail switches its own on in Level.
		BoxCollider col = Build.Add<BoxCollider>(colObj, c => { c.isTrigger = true; c.size = Vector3.one * 0.3f; c.enabled = false; });
		moveBody mb = Build.Add<moveBody>(go, m =>
		{
			m._snakeBones = Build.Add<snakeBones>(bones);
			m.col = col;
			m.mainRigid = go.GetComponent<Rigidbody>();
			m.heigthOffset = 0;
		});
		// The collider child links back to its moveBody through mb.
		Build.Add<bodyTriggerEvents>(colObj, b => { b.mb = mb; b.enableCut = true; });
		return mb;
	}

	static void Pickup (GameObject go)
	{
		// Pickups are triggers with radius 0.3, the same reach as the 0.3 head box.
		Build.Add<SphereCollider>(go, c => { c.isTrigger = true; c.radius = 0.3f; });
	}

	static GameObject PowerUp (string name, PowerUpManager.powerUpKind kind)
	{
		// Each power-up prefab carries its own PowerUpManager holding only its kind, separate from
		// the scene's PowerUpManager.
		return Build.Prefab(name, go => { go.tag = "PowerUp"; Pickup(go); Build.Add<PowerUpManager>(go, p => p.kind = kind); });
	}

	static void Wall (string name, Vector3 position, Vector3 size)
	{
		// Walls are solid colliders tagged Obstacle, not triggers.
		Build.Add<BoxCollider>(Build.Obj(name, null, position, "Obstacle"), c => c.size = size);
	}

	/// <summary>An object that loads the scene once switched on (a button's target).</summary>
	static GameObject Loader (string scene)
	{
		GameObject loader = Build.Obj("load " + scene);
		Build.Add<autoLoad>(loader, a => a.levelName = scene);
		loader.SetActive(false);
		return loader;
	}
}
