/*
 * Covers the tap mini game reached from the menu: taps counting only while a round runs, the end
 * of a round with its best score, coin tier and start lock, and the characters standing on the
 * field. Tap clicks one screen point a given number of times through Host.Mouse with equal start
 * and end points. Tests either come from the menu with a seeded progressScore or start the
 * MiniGame scene directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MiniGameTests
{
	static void Tap (int times) { for (int i = 0; i < times; i++) Host.Mouse(new Vector2(540, 700), new Vector2(540, 700)); }

	[Fact]
	public void TapsScoreOnlyWhileTheRoundRuns ()
	{
		Engine.Reset();
		// A progressScore of 20 is seeded before the menu loads, and with it the miniGame button
		// takes a click.
		SecurePlayerPrefs.SetInt("progressScore", 20, true);
		Assert.True(ScreensTests.Menu(true));
		Assert.True(Host.Click("miniGame"));
		Host.Wait(0.5f);
		Assert.Equal("MiniGame", SceneManager.GetActiveScene().name);
		// The two taps before start score nothing; the three after it show 6, two points a tap,
		// with 30 seconds left.
		Tap(2);
		Assert.True(Host.Click("start"));
		Tap(3);
		Host.Wait(0.1f);
		Assert.Equal("6", Shown.Text("score"));
		Assert.Equal("30", Shown.Text("timeLeft"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheRoundsEndKeepsTheBestPaysItsTierAndLocksTheStart ()
	{
		Host.Start("MiniGame");
		Assert.True(Host.Click("start"));
		// Twelve taps and a wait past 30 s end the round: 12 becomes the best score and the
		// 100-coin tier goes into the bank at once, while the shown coins stay 0 until the counter
		// catches up within five seconds.
		Tap(12);
		Host.Wait(30.5f);
		Assert.Equal("12", Shown.Text("bestScore"));
		Assert.Equal("100", Shown.Text("reward"));
		Assert.Equal("200", Shown.Text("nextReward"));
		Assert.Equal(100, CoinBank.getCoins());
		Assert.Equal("0", Shown.Text("coins"));
		Assert.NotNull(GameObject.Find("rewardOffer"));
		Assert.Null(GameObject.Find("klicker"));
		Assert.False(Host.Click("start"));
		Host.Wait(5);
		Assert.Equal("100", Shown.Text("coins"));
		Assert.StartsWith("19:59:", Shown.Text("startLock"));
		// Restarting the scene with prefs kept still shows best 12 and refuses the start.
		Host.Start("MiniGame", true);
		Host.Wait(1.5f);
		Assert.Equal("12", Shown.Text("bestScore"));
		Assert.False(Host.Click("start"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheUnlockedCharactersStandWithTheirBodiesAndEatWhileTapsAreFast ()
	{
		Engine.Reset();
		// With Snake and Cobra owned, one clone of each stands under Snakes in that order;
		// Cobra's, the second, stands at SpawnPoint1 with three children, and only the few-food
		// display is present.
		SecurePlayerPrefs.SetString("unlockedPlayers", "Snake;Cobra;", true);
		Host.Start("MiniGame", true);
		Transform snakes = GameObject.Find("Snakes").transform;
		Assert.Equal(new[] { "Snake(Clone)", "Cobra(Clone)" }, snakes.Cast<Transform>().Select(s => s.GetChild(0).name));
		Transform cobra = snakes.GetChild(1).GetChild(0);
		Assert.Equal(GameObject.Find("SpawnPoint1").transform.position, cobra.position);
		Assert.Equal(3, cobra.childCount);
		Assert.NotNull(GameObject.Find("foodFew"));
		Assert.Null(GameObject.Find("foodMany"));
		Vector3 parked = snakes.GetChild(1).position;
		Assert.True(Host.Click("start"));
		// Eating, it moves along moveCurve.
		float moved = 0;
		// A hundred taps keep the character eating; the largest z offset of its parent from the
		// parked place must stay between 0.1 and 0.5.
		for (int i = 0; i < 100; i++) { Tap(1); moved = Mathf.Max(moved, Mathf.Abs(snakes.GetChild(1).position.z - parked.z)); }
		Assert.InRange(moved, 0.1f, 0.5f);
		var mgc = MiniGameController.instance;
		Assert.Contains("eat", cobra.GetComponent<Animator>().triggers);
		// Fast taps push the food particle emission above 10; two seconds without taps bring it
		// below 0.1.
		Assert.True(mgc.foodParticle.emission.rate.constantMax > 10);
		Host.Wait(2);
		Assert.True(mgc.foodParticle.emission.rate.constantMax < 0.1f);
		Assert.Empty(Engine.exceptions);
	}
}
