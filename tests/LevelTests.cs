using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Issue 3: the level's jobs, through the scene that the example builds.</summary>
public class LevelTests
{
	static string Head () { return Host.Show().Split('\n').Last(); }

	/// <summary>Moves the level's i-th food to a cell.</summary>
	internal static GameObject FoodAt (int i, int x, int z)
	{
		GameObject food = GameObject.FindGameObjectsWithTag("Food")[i];
		food.transform.position = new Vector3(x, 0, z);
		return food;
	}

	[Fact]
	public void ArrowKeysTurnTheHeadAtItsNextCell ()
	{
		Host.Start("Level1");
		foreach (var (key, x, z) in new[] { (KeyCode.RightArrow, 1, 0), (KeyCode.DownArrow, 0, -1), (KeyCode.LeftArrow, -1, 0), (KeyCode.UpArrow, 0, 1) })
		{
			Vector3 before = moveHead.instance.transform.position;
			Host.Key(key);
			Host.Wait(0.7f);
			Assert.EndsWith("direction (" + x + ", " + z + ")", Head());
			Assert.True(Vector3.Dot(moveHead.instance.transform.position - before, new Vector3(x, 0, z)) >= 1f);
		}
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>Each stored scheme steers by its own input, from a head heading up: a swipe right or a tap turns it right.</summary>
	[Theory]
	[InlineData(0, 540, 900, 900, 900)]
	[InlineData(1, 880, 200, 880, 200)]
	[InlineData(2, 780, 320, 780, 320)]
	[InlineData(3, 880, 450, 880, 450)]
	public void TheStoredControlSchemeSteersAndOnlyThatOne (int scheme, float x, float y, float x2, float y2)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("ControlSheme", scheme);
		Host.Start("Level1", true);
		// For the button schemes a swipe right, for the swipe schemes a tap where buttons would be: neither steers.
		if (scheme == 0 || scheme == 4) Host.Mouse(new Vector2(880, 200), new Vector2(880, 200));
		else Host.Mouse(new Vector2(540, 900), new Vector2(900, 900));
		Host.Wait(0.5f);
		Assert.Equal("head: cell (0, 0) direction (0, 1)", Head());
		Host.Mouse(new Vector2(x, y), new Vector2(x2, y2));
		Host.Wait(0.5f);
		Assert.EndsWith("direction (1, 0)", Head());
		Assert.NotEqual("head: cell (0, 0) direction (1, 0)", Head());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ATouchOnAButtonTurnsTheHeadWhateverItsFinger ()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("ControlSheme", 1);
		Host.Start("Level1", true);
		Host.Key(KeyCode.UpArrow);
		Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(880, 200), phase = TouchPhase.Began });
		Engine.Frame();
		Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(880, 200), phase = TouchPhase.Stationary });
		Engine.Frame();
		Input.SetTouches();
		Host.Wait(0.5f);
		Assert.EndsWith("direction (1, 0)", Head());
		Assert.Empty(Engine.exceptions);
	}

	/// <summary>Swipe with a break takes one turn a drag; without a break (4) a drag that goes on turns again.</summary>
	[Theory]
	[InlineData(0, "direction (1, 0)")]
	[InlineData(4, "direction (0, 1)")]
	public void ASwipeWithoutABreakTurnsAgainWithinOneDrag (int scheme, string direction)
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("ControlSheme", scheme);
		Host.Start("Level1", true);
		Host.Key(KeyCode.UpArrow);
		Input.PressMouse(0, new Vector2(540, 900));
		for (int i = 1; i <= 6; i++) { Input.MoveMouse(new Vector2(540 + 60 * i, 900)); Engine.Frame(); }
		for (int i = 1; i <= 6; i++) { Input.MoveMouse(new Vector2(900, 900 + 60 * i)); Engine.Frame(); }
		Input.ReleaseMouse(0);
		Host.Wait(0.5f);
		Assert.EndsWith(direction, Head());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheSnakeWaitsForTheFirstKeyThenRuns ()
	{
		Host.Start("Level1");
		Host.Wait(3);
		Assert.Equal("head: cell (0, 0) direction (0, 1)", Head());
		Host.Key(KeyCode.UpArrow);
		Host.Wait(1);
		Assert.Equal("head: cell (0, 3) direction (0, 1)", Head());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void EatenFoodGrowsTheBodyRaisesTheScoreAndComesBack ()
	{
		Host.Start("Level1");
		Host.Wait(0.5f);
		GameObject food = FoodAt(0, 0, 2);
		int foods = GameObject.FindGameObjectsWithTag("Food").Length;
		int bodies = BodyCounter.bodyCount;
		Host.Key(KeyCode.UpArrow);
		Host.Wait(1);
		Assert.True(food == null);
		Assert.Equal(bodies + 1, BodyCounter.bodyCount);
		Assert.Equal("1", Shown.Text("score"));
		Assert.Equal("3/10", Shown.Text("body"));
		Assert.Equal(foods, GameObject.FindGameObjectsWithTag("Food").Length);
		// The new segment follows the head's path in front of the pre-body: each element one cell behind the one before.
		Host.Wait(1);
		Assert.False(moveHead.instance.firstBodyElement.isDummyElement);
		Vector3 cell = moveHead.instance.oldPosition;
		for (moveBody b = moveHead.instance.firstBodyElement; b != null; b = b.nextBodyElement, cell -= Vector3.forward)
			Assert.Equal(cell, b.oldPosition);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void OneTwoTwoPutsTheSecondPartBehindTheFrontLinkedBothWays ()
	{
		Host.Start("Level1");
		headBasedConfiguration head = preGameManager.selectedObject.GetComponent<headBasedConfiguration>();
		head.bodyParts = new[] { head.bodyParts[0], head.bodyParts[0] };
		bodyPartManager.instance.spawnOrder = bodyPartManager.bodySpawnOrder.OneTwoTwo;
		Host.Wait(0.5f);
		FoodAt(0, 0, 2);
		int bodies = BodyCounter.bodyCount;
		Host.Key(KeyCode.UpArrow);
		Host.Wait(1);
		Assert.Equal(bodies + 1, BodyCounter.bodyCount);
		moveBody front = moveHead.instance.firstBodyElement;
		Assert.True(front.nextBodyElement.prevBodyElement == front);
		Assert.True(front.nextBodyElement.nextBodyElement.prevBodyElement == front.nextBodyElement);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AtItsLengthLimitTheBodyIsCutTheLimitGrowsAndTheSnakeSpeedsUp ()
	{
		Host.Start("Level1");
		bodyPartManager.instance.maxBodyParts = 4;
		Host.Wait(0.5f);
		FoodAt(0, 0, 1);
		FoodAt(1, 0, 2);
		Host.Key(KeyCode.UpArrow);
		Host.Wait(1.2f);
		Assert.Equal("1/5", Shown.Text("body"));
		Assert.Equal(0.3f / 1.1f, moveHead.instance.timePerSlot, 4);
		Assert.Equal(new[] { "speedup" }, staticAnimatorTrigger.myAnimator.triggers);
		// The tail left right behind the head is untagged, so a turn goes on.
		Host.Key(KeyCode.RightArrow);
		Host.Wait(0.5f);
		Assert.False(Gameovermanager.gameover);
		// The cut segments stop counting once they are gone.
		Host.Wait(2.5f);
		Assert.Equal(Object.FindObjectsOfType<BodyCounter>().Count(b => b.countMe), BodyCounter.bodyCount);
		Assert.Empty(Engine.exceptions);
	}
}
