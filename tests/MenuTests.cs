/*
 * Drives the menu scenes through the test host: the intro handing over to the menu, choosing a
 * character by swipe and taking it into the level, the coin lottery for characters and abilities,
 * the store, pausing, and the lottery hint after a round. Each test starts a scene with Host.Start
 * or ScreensTests.Menu, acts with simulated clicks, keys, swipes and waits, then reads shown
 * texts, scene names and saved prefs. Engine.Reset followed by Menu(true) lets a test seed
 * SecurePlayerPrefs and still have them when the menu starts.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// First throws when no button has that name, so a missing button fails the test instead of
	/// yielding null.
	/// </summary>
	static Button Button (string name) { return Object.FindObjectsOfType<Button>().First(b => b.name == name); }
	/// <summary>
	/// Read with the same true flag the tests pass when seeding it; expected as names each followed
	/// by a semicolon, such as "Snake;Viper;".
	/// </summary>
	static string Unlocked () { return SecurePlayerPrefs.GetString("unlockedPlayers", true); }

	[Fact]
	public void TheIntroLoadsTheMenuWhereEscapeQuits ()
	{
		Host.Start(Scenes.First);
		// The two waits bracket the hand-off: still Intro at 0.9 s, directLoad by 1.2 s.
		Host.Wait(0.9f);
		Assert.Equal("Intro", SceneManager.GetActiveScene().name);
		Host.Wait(0.3f);
		Assert.Equal("directLoad", SceneManager.GetActiveScene().name);
		Host.Key(KeyCode.Escape);
		Assert.True(Application.quitRequested);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ASwipeSettlesOnACharacterThatPlayTakesIntoTheLevel ()
	{
		Engine.Reset();
		// Snake and Viper owned, so the swipes below pass an owned, a locked and again an owned
		// character.
		SecurePlayerPrefs.SetString("unlockedPlayers", "Snake;Viper;", true);
		Assert.True(ScreensTests.Menu(true));
		Assert.Equal("Snake", Shown.Text("snakeName"));
		// Two left-to-right swipes, each given three seconds to settle, step from Snake past Viper
		// to Cobra, which is not in the seeded list and shows as locked; the reverse swipe steps
		// back one, to Viper.
		Host.Mouse(new Vector2(300, 900), new Vector2(400, 900));
		Host.Wait(3);
		Host.Mouse(new Vector2(300, 900), new Vector2(400, 900));
		Host.Wait(3);
		Assert.Equal("Cobra", Shown.Text("snakeName"));
		Assert.Equal("locked", Shown.Text("snakeState"));
		Assert.True(Object.FindObjectOfType<PlayerSelector>().isSelectionStable());
		Host.Mouse(new Vector2(400, 900), new Vector2(300, 900));
		Host.Wait(3);
		Assert.Equal("Viper", Shown.Text("snakeName"));
		Assert.True(Host.Click("play"));
		Host.Wait(0.5f);
		Assert.Equal("Level1", SceneManager.GetActiveScene().name);
		// Food two cells ahead: the new segment is Viper's.
		Object.Instantiate(Object.FindObjectOfType<GoodiesSpawner>().foodPlacer.objectsToSpawn[0], new Vector3(0, 0, 2), Quaternion.identity);
		Host.Key(KeyCode.UpArrow);
		Host.Wait(1);
		// The segment spawned on eating is the chosen character's body prefab, so its clone name
		// shows the choice carried from the menu into the level.
		Assert.NotNull(GameObject.Find("ViperBody(Clone)"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheLotteryTakesItsCoinsAndUnlocksWhereItStops ()
	{
		Assert.True(ScreensTests.Menu());
		Host.Wait(0.5f);
		Assert.False(Button("lotterie").interactable);
		// With no coins the lottery button is not interactable; 100 coins make it clickable, and a
		// spin takes all 100, leaving 0.
		CoinBank.addCoins(100);
		Host.Wait(0.5f);
		Assert.True(Host.Click("lotterie"));
		Assert.Equal("0", Shown.Text("coins"));
		// Another 100 during the spin does not start a second one: the click fails and the coins
		// stay at 100.
		CoinBank.addCoins(100);
		Host.Wait(0.3f);
		Assert.False(Host.Click("lotterie"));
		Assert.Equal("100", Shown.Text("coins"));
		// After twelve seconds the spin has stopped on Viper, which is appended to the unlocked
		// list, raises snakeCount to 2 and plays the unlock effect exactly once; with 100 coins
		// left, the button works again.
		Host.Wait(12);
		Assert.Equal("Viper", Shown.Text("snakeName"));
		Assert.Equal("Snake;Viper;", Unlocked());
		Assert.Equal(2, SecurePlayerPrefs.GetInt("snakeCount", true));
		Assert.Equal(1, GameObject.Find("fxOnUnlock").GetComponent<ParticleSystem>().playCount);
		Assert.True(Host.Click("lotterie"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AnOwnedCharacterRunsTheAbilityLotteryWhoseAbilitiesCountInTheLevel ()
	{
		Engine.Reset();
		// With the selected character already owned, the lottery spins for abilities instead of
		// characters.
		SecurePlayerPrefs.SetString("unlockedPlayers", "Snake;Viper;Cobra;", true);
		CoinBank.addCoins(200);
		Assert.True(ScreensTests.Menu(true));
		Host.Wait(0.5f);
		// With no ability yet, the spin wins one.
		Assert.True(Host.Click("lotterie"));
		Host.Wait(12);
		Assert.Single(xpLevelingExecuter.abilityKeys, k => SecurePlayerPrefs.GetBool(k, true));
		Assert.Equal(1, GameObject.Find("fxOnUnlock").GetComponent<ParticleSystem>().playCount);
		// With all of them owned, it fails.
		foreach (string k in xpLevelingExecuter.abilityKeys) SecurePlayerPrefs.SetBool(k, true, true);
		// With every ability key set the spin fails: the fail effect plays once, failcnt in plain
		// PlayerPrefs becomes 1 and the result text shows the generic label.
		Assert.True(Host.Click("lotterie"));
		Host.Wait(12);
		Assert.Equal(1, GameObject.Find("fxOnFail").GetComponent<ParticleSystem>().playCount);
		Assert.Equal(1, PlayerPrefs.GetInt("failcnt"));
		Assert.Equal("random ability", Shown.Text("newAbility"));
		// The owned abilities count in the next level.
		Assert.True(Host.Click("play"));
		Host.Wait(0.5f);
		// On entering the level the owned abilities are read into static settings: one extra
		// ability coin, and both speedupGluttonyEnabled and obstacleScoreMultiplier on.
		Assert.Equal(1, xpLevelingExecuter.additionaAbilityCoins);
		Assert.True(xpLevelingExecuter.speedupGluttonyEnabled && xpLevelingExecuter.obstacleScoreMultiplier);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheStoreUnlocksOnlyAPaidCharacter ()
	{
		Assert.True(ScreensTests.Menu());
		Host.Mouse(new Vector2(300, 900), new Vector2(700, 900));
		Host.Wait(3);
		Assert.Equal("Dragon", Shown.Text("snakeName"));
		// Console output is captured while buy and restore run so the purchase code's log lines
		// can be checked; the finally puts the real writer back even when a click assertion
		// throws.
		var log = new System.IO.StringWriter();
		System.IO.TextWriter console = System.Console.Out;
		System.Console.SetOut(log);
		try { Assert.True(Host.Click("buy")); Assert.True(Host.Click("restore")); }
		finally { System.Console.SetOut(console); }
		Assert.Contains("OnPurchaseFailed", log.ToString());
		Assert.Contains("RestorePurchases FAIL. Not supported on this platform", log.ToString());
		// Neither the failed purchase nor the failed restore changed the unlocked list.
		Assert.Equal("Snake;", Unlocked());
		// payAnswer is static, so the finally sets it back to false and purchases fail again for
		// later tests.
		UnityPurchasing.payAnswer = true;
		try { Assert.True(Host.Click("buy")); }
		finally { UnityPurchasing.payAnswer = false; }
		Assert.Equal("Snake;Dragon;", Unlocked());
		Assert.Equal("unlocked", Shown.Text("snakeState"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void EscapePausesTheRoundAndLeadsBackToTheMenuWithTheRoundsCoins ()
	{
		Assert.True(ScreensTests.Menu());
		Assert.True(Host.Click("play"));
		Host.Wait(0.5f);
		Host.Key(KeyCode.UpArrow);
		// Escape in a running round pauses it and shows the pause panel; a second Escape leaves
		// for the menu scene.
		Host.Key(KeyCode.Escape);
		Assert.True(PauseScript.instance.paused);
		Assert.NotNull(GameObject.Find("PausedPanel"));
		Host.Key(KeyCode.Escape);
		Assert.Equal("directLoad", SceneManager.GetActiveScene().name);
		Assert.True(Host.Click("play"));
		Host.Wait(0.5f);
		// A coin at (1, -1), taken right then down; then the wall.
		Object.Instantiate(Object.FindObjectOfType<LevelProgressAndBalance>().CoinSpawner.objectsToSpawn.First(o => o.name == "Coin"), new Vector3(1, 0, -1), Quaternion.identity);
		Host.Key(KeyCode.RightArrow);
		Host.Wait(0.1f);
		Host.Key(KeyCode.DownArrow);
		Host.Wait(3);
		Assert.True(Gameovermanager.gameover);
		// Escape on the game-over screen returns to the menu, which by then shows the coins earned
		// in the round.
		Host.Key(KeyCode.Escape);
		Host.Wait(0.5f);
		Assert.Equal("directLoad", SceneManager.GetActiveScene().name);
		// The coin counts twice if Level1 is the day's featured level.
		Assert.Equal(featuringController.isFeatured("Level1") ? "2" : "1", Shown.Text("coins"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ARoundThatLeavesALotteryHintsAtIt ()
	{
		Host.Start("Level1");
		// The 100 coins added during the round make a spin affordable; the crash right into the
		// wall ends the round, and two seconds later the menu Animator has received the lottery
		// trigger twice.
		CoinBank.addCoins(100);
		Host.Key(KeyCode.RightArrow);
		Host.Wait(2);
		Assert.True(Gameovermanager.gameover);
		Host.Wait(2);
		Assert.Equal(new[] { "lottery", "lottery" }, GameObject.Find("menu").GetComponent<Animator>().triggers);
		Assert.Empty(Engine.exceptions);
	}
}
