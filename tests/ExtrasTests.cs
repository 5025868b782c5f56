/*
 * Drives game components through the simulated engine. Each test either resets the engine or
 * starts Level1, builds objects, advances frames or simulated seconds, and then checks state. The
 * tests cover the touch joystick, mesh bending and Bezier deformation of a four-vertex quad, and
 * the bug that Level1 switches on later. They also cover animation triggers, level setup and the
 * game-over score, the multipliers in StaticPlayerStats, the challenge variants and collectable
 * unlocks. Most tests end by asserting that Engine.exceptions is empty, so anything recorded there
 * during the frames fails them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The components that no scene of the game holds, through their public calls.</summary>
public class ExtrasTests
{
	static void Fresh ()
	{
		Engine.Reset();
		// A rotation of (90, 0, 0) turns the camera's forward axis from +z to straight down onto
		// the ground plane.
		Build.Camera(new Vector3(0, 20, 0), new Vector3(90, 0, 0));
	}

	[Fact]
	public void JoystickFollowsADragInsideTheFieldAndEasesBack ()
	{
		Fresh();
		// A 400 by 400 field centred on screen point (500, 500), holding a border and a stick
		// image at the same centre.
		RectTransform field = Build.Rect("JoystickField", null, new Vector2(500, 500), new Vector2(400, 400));
		Build.Rect("JoystickBorder", field, new Vector2(500, 500), new Vector2(100, 100)).gameObject.AddComponent<Image>();
		Build.Rect("Joystick", field, new Vector2(500, 500), new Vector2(50, 50)).gameObject.AddComponent<Image>();
		var stick = field.gameObject.AddComponent<touchJoystickField>();
		stick.JoystickRadius = 50;
		Engine.Frame();

		Input.PressMouse(0, new Vector2(500, 500));
		Engine.Frame();
		Input.MoveMouse(new Vector2(580, 560));
		Engine.Frame();
		// The drag offset is (80, 60), length 100. That is beyond the radius of 50, so the stick
		// stops at (40, 30) along the same direction, and the axis is (40, 30) / 50 = (0.8, 0.6).
		Assert.Equal(0.8f, stick.axis.x, 3);
		Assert.Equal(0.6f, stick.axis.y, 3);
		Assert.True(new Vector3(40, 30, 0) == stick.Joystick.localPosition);

		Input.ReleaseMouse(0);
		// One frame after release the stick has only partly returned, with the axis length between
		// 0.01 and 0.95. Two more seconds bring it to nearly zero.
		Engine.Frame();
		float eased = stick.axis.magnitude;
		Assert.InRange(eased, 0.01f, 0.95f);
		Engine.Run(2);
		Assert.True(stick.axis.magnitude < 0.001f);

		// A finger other than the last stored one takes the stick too.
		Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(500, 500), phase = TouchPhase.Began });
		Engine.Frame();
		Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(580, 560), phase = TouchPhase.Moved });
		Engine.Frame();
		Assert.True(stick.ActiveTouch);
		Assert.Equal(0.8f, stick.axis.x, 3);
		// Clears the touch so it does not carry into later frames.
		Input.SetTouches();
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>
	/// Builds a parent with a child "Mesh" holding a flat quad on y = 0. The quad runs 2 wide (x -
	/// 1 to x + 1) and 4 long (z from -2 to 2). Vertices 0 and 1 are at z = -2 and vertices 2 and 3
	/// at z = 2, with the even index on the left.
	/// </summary>
	static GameObject MeshObject (string name, float x = 0)
	{
		var go = new GameObject(name);
		var child = Build.Obj("Mesh", go.transform);
		var mesh = new Mesh { vertices = new[] { new Vector3(x - 1, 0, -2), new Vector3(x + 1, 0, -2), new Vector3(x - 1, 0, 2), new Vector3(x + 1, 0, 2) },
			uv = new Vector2[4], triangles = new[] { 0, 2, 1, 1, 2, 3 } };
		mesh.RecalculateBounds();
		child.AddComponent<MeshFilter>().sharedMesh = mesh;
		child.AddComponent<MeshRenderer>();
		return go;
	}

	[Fact]
	public void MeshBendBendsACopyLeftOrRightAndStraightensIt ()
	{
		Fresh();
		var go = MeshObject("Segment");
		var bend = go.AddComponent<meshBend>();
		Engine.Frame();
		MeshFilter[] filters = go.GetComponentsInChildren<MeshFilter>();
		// After one frame the object holds two mesh filters. The original's renderer is disabled,
		// and the bends are read from the second one.
		Assert.Equal(2, filters.Length);
		Assert.False(filters[0].GetComponent<MeshRenderer>().enabled);
		Vector3[] straight = filters[0].mesh.vertices;

		bend.doBend(1);
		Vector3[] right = filters[1].mesh.vertices;
		bend.doBend(-1);
		Vector3[] left = filters[1].mesh.vertices;
		Assert.NotEqual(straight, right);
		// Bent the other way: the mirror image, each vertex in its mirrored vertex's place.
		for (int i = 0; i < 4; i++)
			Assert.True(new Vector3(-right[i].x, right[i].y, right[i].z) == left[i ^ 1]);
		// After doBend(-1) the bent copy sits 6.5 units to the left. doBend(0) then restores both
		// the straight vertices and the zero offset.
		Assert.True(new Vector3(-6.5f, 0, 0) == filters[1].transform.localPosition);
		bend.doBend(0);
		Assert.Equal(straight, filters[1].mesh.vertices);
		Assert.True(Vector3.zero == filters[1].transform.localPosition);
	}

	[Fact]
	public void BezierDeformMeshFollowsItsHandlesCurveAndSetsUpTheBones ()
	{
		Fresh();
		// Off the origin: the bent mesh keeps its offset from its centre.
		var go = MeshObject("Deformed", 3);
		go.GetComponentInChildren<MeshFilter>().gameObject.AddComponent<SkinnedMeshRenderer>();
		var h1 = Build.Add<bezierMesh3dHandle>(Build.Obj("p12", null, new Vector3(0, 0, 10)));
		var h2 = Build.Add<bezierMesh3dHandle>(Build.Obj("p23", null, new Vector3(0, 0, -10)));
		var deform = go.AddComponent<BezierDeformMesh>();
		deform.p12 = h1; deform.p23 = h2;
		// With the handles at z = 10 and z = -10 on x = 0, the quad centred on x = 3 maps onto the
		// curve between them.
		deform.start = h1.transform; deform.stop = h2.transform;
		Engine.Frame();
		Engine.Frame();
		MeshFilter target = go.GetComponentsInChildren<MeshFilter>()[1];
		// The vertices at z = -2 go to the curve's start (p23.p1), those at z = 2 to its end (p12.p1).
		Assert.Equal(-10f, target.mesh.vertices[0].z, 3);
		Assert.Equal(10f, target.mesh.vertices[3].z, 3);
		Assert.Equal(-1f, target.mesh.vertices[0].x, 3);
		Assert.Equal(1f, target.mesh.vertices[3].x, 3);

		deform.doBoneStuff = true;
		Engine.Frame();
		var skin = go.GetComponentInChildren<SkinnedMeshRenderer>();
		// Bone 0 is the curve's start handle (p23) and bone 1 its end (p12). The z = -2 vertices 0
		// and 1 weigh on bone 0 and the z = 2 vertices on bone 1, with one bind pose per bone.
		Assert.Equal(new[] { h2.transform, h1.transform }, skin.bones);
		Assert.Equal(new[] { 0, 0, 1, 1 }, skin.sharedMesh.boneWeights.Select(w => w.boneIndex0));
		Assert.Equal(2, skin.sharedMesh.bindposes.Length);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheBugIsSwitchedOnLaterAndCrawlsOnTheGroundTowardItsTarget ()
	{
		Host.Start("Level1");
		GameObject bug = GameObject.Find("BugTimer").GetComponent<enableAfterXseconds>().go;
		// Lifted 2 units so the later y check shows the bug is brought back to the ground.
		bug.transform.position += Vector3.up * 2;
		Host.Wait(19);
		// Still inactive after 19 simulated seconds and active by 20.5, so the switch happens
		// between the two.
		Assert.False(bug.activeSelf);
		Host.Wait(1.5f);
		Assert.True(bug.activeSelf);
		float x = bug.transform.position.x;
		Host.Wait(3);
		// Over 3 seconds the bug moves more than 0.5 toward +x while its height returns to 0
		// within two decimals.
		Assert.True(bug.transform.position.x > x + 0.5f);
		Assert.Equal(0f, bug.transform.position.y, 2);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheLevelsAnimationHelpersFireTheirTriggers ()
	{
		Host.Start("Level1");
		Animator head = moveHead.instance.GetComponent<Animator>();
		GameObject end = GameObject.Find("BugEnd");
		GameObject bug = GameObject.Find("BugTimer").GetComponent<enableAfterXseconds>().go;
		// Only a moving obstacle reaching the far side plays its effect there.
		Build.Add<SphereCollider>(Build.Obj("Leaf", null, end.transform.position), c => c.isTrigger = true);
		Host.Wait(4.5f);
		// Neither animator has fired any trigger in the first 4.5 seconds.
		Assert.Empty(head.triggers);
		Assert.Empty(end.GetComponent<Animator>().triggers);
		Host.Wait(120);
		// After 120 more seconds BugEnd has fired "trEnter" exactly once, and the bug object
		// compares equal to null.
		Assert.Equal(new[] { "trEnter" }, end.GetComponent<Animator>().triggers);
		Assert.True(bug == null);
		// Weights 3 and 1: blink comes more often.
		int blinks = head.triggers.Count(t => t == "blink"), looks = head.triggers.Count(t => t == "look");
		Assert.Equal(head.triggers.Count, blinks + looks);
		// At least one look, and fewer looks than blinks; every head trigger is one of the two.
		Assert.InRange(looks, 1, blinks - 1);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void SmallHelpersDoTheirPartInTheLevel ()
	{
		Engine.Reset();
		// A landscape screen is set before the level loads; with it the camera's orthographic size
		// is expected to be 9.
		Screen.SetResolution(1920, 1080, true);
		Scenes.Register();
		Engine.LoadScene("Level1");
		Engine.Frame();
		Assert.Equal(9, Camera.main.orthographicSize);
		// Exactly four objects whose names start with "Stone" stand at (-8, 0, -8).
		Assert.Equal(4, Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("Stone") && t.position == new Vector3(-8, 0, -8)));
		// The game-over panel mirrors the score.
		scoreCounter.instance.addScore(5);
		// After 5 points, an up-arrow press and 4 simulated seconds, the finalScore text reads
		// "5".
		Host.Key(KeyCode.UpArrow);
		Host.Wait(4);
		Assert.Equal("5", Object.FindObjectsOfType<Text>().Single(t => t.name == "finalScore").text);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void StaticPlayerStatsRaisesAndKeepsTheMultipliers ()
	{
		Fresh();
		Assert.Equal(1, StaticPlayerStats.loadCoinMultiplier());
		// Raising by 2 from 1 gives 2, and raising 2 by 1 keeps 2, which fits multiplying the
		// stored value by the factor.
		Assert.Equal(2, StaticPlayerStats.increaseCoinMultiplier(2));
		StaticPlayerStats.setScoreMultiplier(1.5f);
		Assert.Equal(2, StaticPlayerStats.loadCoinMultiplier());
		Assert.Equal(1.5f, StaticPlayerStats.loadScoreMultiplier());
		// A factor of 1 changes nothing; a lower score multiplier isn't saved.
		Assert.Equal(2, StaticPlayerStats.increaseCoinMultiplier(1));
		StaticPlayerStats.setScoreMultiplier(1.2f);
		Assert.Equal(1.5f, StaticPlayerStats.loadScoreMultiplier());
	}

	/// <summary>
	/// Builds one challenge of type T with a ChallengeTimer, a target of 2 and a progress text. It
	/// runs one frame, resets the challenge and activates it only when asked.
	/// </summary>
	static T Challenge<T> (bool active) where T : challengeImplementation
	{
		Fresh();
		var go = new GameObject("Challenges");
		T c = go.AddComponent<T>();
		go.AddComponent<ChallengeTimer>();
		c._cState.numberToReach = 2;
		c._challengeProgressTexts.challengeProgressValue = Build.Text("progress", null);
		Engine.Frame();
		c.resetCallenge();
		if (active) c.setActive();
		return c;
	}

	[Fact]
	public void ChallengeVariantsCountOnlyWhileActiveAndComplete ()
	{
		var rounds = Challenge<Challenge_Rounds>(true);
		rounds.gameoverCount();
		// Counted only because the rounds challenge is active; the inactive coin challenge stays
		// at 0.
		Assert.Equal(1, rounds._cState.__numberReached);
		var coins = Challenge<challenge_CoinCollector>(false);
		coins.coinCollect();
		Assert.Equal(0, coins._cState.__numberReached);

		var distance = Challenge<challenge_DriveDistance>(true);
		Animator animator = Build.Add<Animator>(Build.Obj("ChallengeAnimator"));
		distance._cState.Anim.challengesAnimator = animator;
		distance.DistanceIncrease();
		distance.DistanceIncrease();
		// Two increases reach the target of 2. That completes the challenge, sets the animator's
		// "finished" bool and writes "2/2".
		Assert.True(distance._cState.isCompleted);
		Assert.True(animator.bools["finished"]);
		Assert.Equal("2/2", distance._challengeProgressTexts.challengeProgressValue.text);

		var powerups = Challenge<challenge_Powerups>(true);
		powerups.boosted();
		powerups.timeslowed();
		// Boosted and time-slowed alone add nothing; the count rises only when bombed follows. A
		// second full set of the three reaches the target of 2.
		Assert.Equal(0, powerups._cState.__numberReached);
		powerups.bombed();
		Assert.Equal(1, powerups._cState.__numberReached);
		powerups.boosted(); powerups.timeslowed(); powerups.bombed();
		Assert.True(powerups._cState.isCompleted);
		Assert.Empty(Engine.exceptions);

		// With a revenue manager, a challenge without a base text still counts and shows.
		var eat = Challenge<challenge_eat>(false);
		Build.Add<challenge_RevenueManager>(Build.Obj("ChallengeRevenue"));
		eat.setActive();
		Engine.Frame();
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void CollectableUnlockListsItsCollectablesFoundOrLocked ()
	{
		Fresh();
		// Both entries share the name "shell" and differ only by number. Unlocking the second
		// alone gives [false, true], in the order of the collectables array.
		var first = Build.Add<CollectableConf>(Build.Obj("C1"), c => { c.name = "shell"; c.number = 1; });
		var second = Build.Add<CollectableConf>(Build.Obj("C2"), c => { c.name = "shell"; c.number = 2; });
		var unlock = Build.Add<CollectableUnlock>(Build.Obj("Collectables"), u => u.collectables = new[] { first, second });
		second.unlock();
		Assert.Equal(new[] { false, true }, unlock.getCollectables().Select(c => c.isCollected()));
	}
}
