/*
 * Plays whole rounds of Level1 through the test host: crashes and retry, moving obstacles, coins,
 * power-ups, collectables, level stars, the overall score, daily challenges and achievements. At
 * places objects from the level's own prefabs on grid cells, so the head, which starts at cell (0,
 * 0) heading up, meets them at known times after the first arrow key. Challenge resets every
 * challenge in the scene before activating one with a chosen goal. Assertions read shown texts,
 * static game flags and tracked values compared with their values before the action.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Issue 4: a round's outcome, through the level scene that the example builds.</summary>
public class RoundTests
{
	/// <summary>An object of the level's own prefab on a cell.</summary>
	static GameObject At (GameObject prefab, int x, int z)
	{
		return Object.Instantiate(prefab, new Vector3(x, 0, z), Quaternion.identity);
	}
	/// <summary>
	/// First throws when the coin spawner has no prefab of that name, so a renamed prefab fails the
	/// test.
	/// </summary>
	static GameObject Spawned (string name) { return Object.FindObjectOfType<LevelProgressAndBalance>().CoinSpawner.objectsToSpawn.First(o => o.name == name); }
	static GameObject Food { get { return Object.FindObjectOfType<GoodiesSpawner>().foodPlacer.objectsToSpawn[0]; } }

	/// <summary>Makes this daily challenge the active one, with this goal.</summary>
	static T Challenge<T> (float goal) where T : challengeImplementation
	{
		// Every challenge is reset first so that only the one activated below counts; the goal
		// goes into its state before setActive.
		foreach (challengeImplementation c in Object.FindObjectsOfType<challengeImplementation>()) c.resetCallenge();
		T ch = Object.FindObjectOfType<T>();
		ch._cState.numberToReach = goal;
		ch.setActive();
		return ch;
	}

	[Fact]
	public void ACrashEndsTheRoundOnceAndRetryStartsClean ()
	{
		Host.Start("Level1");
		// The pre-body is kept so its fate can be checked after the crash.
		moveBody preBody = moveHead.instance.firstBodyElement;
		// Turning right from the start runs the snake into the wall within two seconds.
		Host.Key(KeyCode.RightArrow);
		Host.Wait(2);
		Assert.True(Gameovermanager.gameover);
		Assert.Equal("Game over", Shown.Text("gameover"));
		// The body fell apart: the pre-body flies off and is gone.
		Assert.False(preBody.mainRigid.isKinematic);
		// Two seconds later the pre-body is destroyed; Unity's overloaded == makes a destroyed
		// object compare equal to null.
		Host.Wait(2);
		Assert.True(preBody == null);
		// Nothing more is eaten.
		At(Food, 5, 0);
		// Food placed after game over adds nothing to the score.
		Host.Wait(0.5f);
		Assert.Equal("0", Shown.Text("score"));
		// Retry clears the game-over flag and text and puts the head back at (0, 0) facing up.
		Assert.True(Host.Click("retry"));
		Host.Wait(0.5f);
		Assert.False(Gameovermanager.gameover);
		Assert.Null(Shown.Text("gameover"));
		Assert.Equal("head: cell (0, 0) direction (0, 1)", Host.Show().Split('\n').Last());
		// Into its own body: turned back, the head runs into the tail.
		Host.Key(KeyCode.UpArrow);
		// Up for 0.4 s, then straight down reverses the head into its own tail and ends the round.
		Host.Wait(0.4f);
		Host.Key(KeyCode.DownArrow);
		Host.Wait(1);
		Assert.True(Gameovermanager.gameover);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AMovingObstacleOnTheHeadSmashesItFromItsDirection ()
	{
		Host.Start("Level1");
		// The bug is the object BugTimer would enable later; placed 1.5 cells ahead and enabled
		// now, it meets the head within half a second of the first move.
		GameObject bug = GameObject.Find("BugTimer").GetComponent<enableAfterXseconds>().go;
		bug.transform.position = new Vector3(0, 0, 1.5f);
		bug.SetActive(true);
		Host.Key(KeyCode.UpArrow);
		Host.Wait(0.5f);
		Assert.True(Gameovermanager.gameover);
		// triggerEvents measures from each ray's far start: the bug met head-on is nearest the ray cast back.
		Assert.Equal("fromBack", moveHead.instance.GetComponent<Animator>().triggers.Last());
		// Only the head's trigger is pinned to one direction; the tail's obstacle animator is only
		// checked to get a from trigger.
		Assert.StartsWith("from", moveHead.instance.tail.movingObstacleAnim.triggers.Last());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AMovingObstacleCutsTheBodyCountsAndIsRemovedAtTheEnd ()
	{
		Host.Start("Level1");
		// A freeze challenge with goal 5 is made active so the cut below is counted; food one cell
		// ahead makes three elements after 1.5 s.
		var freeze = Challenge<challenge_freezeMovingObstacle>(5);
		At(Food, 0, 1);
		Host.Key(KeyCode.UpArrow);
		Host.Wait(1.5f);
		moveBody segment = moveHead.instance.firstBodyElement;
		Assert.Equal(3, moveHead.instance.countElements());
		// isSlow is set before the bug is put on the first segment's collider; the bug then cuts
		// the body down to one element without ending the round, and the challenge counts 1.
		PowerUpManager.isSlow = true;
		GameObject bug = GameObject.Find("BugTimer").GetComponent<enableAfterXseconds>().go;
		bug.transform.position = segment.col.transform.position;
		bug.SetActive(true);
		Host.Wait(0.1f);
		Assert.False(Gameovermanager.gameover);
		Assert.Equal(1, moveHead.instance.countElements());
		Assert.Equal(1, freeze._cState.__numberReached);
		// Left alone, the bug walks on to the trigger at the right, which removes it.
		bug.transform.position = new Vector3(6, 0, -5);
		// Five seconds let the bug reach that trigger and be destroyed.
		Host.Wait(5);
		Assert.True(bug == null);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void CoinsAreCollectedCountedAndKeptAfterGameover ()
	{
		Host.Start("Level1");
		// With coinMultipl 2 and one extra ability coin the expected count is 2 × 2 ×
		// featuringFactor, so one coin shows 4 when the factor is 1 and 8 when it is 2;
		// additionaAbilityCoins is static, so the finally resets it to 0 even when an assertion
		// fails.
		SecurePlayerPrefs.SetInt("coinMultipl", 2, true);
		xpLevelingExecuter.additionaAbilityCoins = 1;
		try
		{
			// A coin of the spawner's at (1, -1), taken right then down.
			At(Spawned("Coin"), 1, -1);
			Host.Key(KeyCode.RightArrow);
			Host.Wait(0.1f);
			Host.Key(KeyCode.DownArrow);
			Host.Wait(0.8f);
			int coins = 2 * 2 * featuringController.featuringFactor;
			Assert.Equal(coins.ToString(), Shown.Text("coins"));
			Host.Wait(3);
			Assert.True(Gameovermanager.gameover);
			Assert.True(Host.Click("retry"));
			Host.Wait(0.5f);
			// The count survives game over and retry.
			Assert.Equal(coins.ToString(), Shown.Text("coins"));
		}
		finally { xpLevelingExecuter.additionaAbilityCoins = 0; }
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void EachPowerUpKindHasItsEffectAndIsCounted ()
	{
		Host.Start("Level1");
		// A diet challenge with goal 5 is active; the column ahead is slow at 1, food at 2 and 3,
		// diet at 4, gluttony at 5, food at 6, multiplier at 7 and food at 8.
		var diet = Challenge<challenge_bigDiet>(5);
		int counted = achivement_collectPowerups.instance.trackedValue;
		At(Spawned("Slow"), 0, 1);
		At(Food, 0, 2);
		At(Food, 0, 3);
		At(Spawned("Diet"), 0, 4);
		At(Spawned("Gluttony"), 0, 5);
		At(Food, 0, 6);
		At(Spawned("Multiplier"), 0, 7);
		At(Food, 0, 8);
		Host.Key(KeyCode.UpArrow);
		Host.Wait(0.5f);
		Assert.True(PowerUpManager.isSlow);
		Host.Wait(0.4f);
		// After the two foods the body shows 4/10; passing the diet then cuts it to 1/10 and
		// counts the challenge once.
		Assert.Equal("4/10", Shown.Text("body"));
		Host.Wait(0.65f);
		// The diet cut the long body once.
		Assert.Equal("1/10", Shown.Text("body"));
		Assert.Equal(1, diet._cState.__numberReached);
		Host.Wait(0.3f);
		// Under gluttony the food at 6 raises the score to 3 but leaves the body at 1/10; under
		// the multiplier the food at 8 adds 2, to 5.
		Assert.True(PowerUpManager.isGluttony);
		Assert.Equal("1/10", Shown.Text("body"));
		Assert.Equal("3", Shown.Text("score"));
		Host.Wait(0.55f);
		Assert.Equal("5", Shown.Text("score"));
		// Four power-ups were taken, so the achievement rose by four, and all four collected flags
		// on challenge_powerUp3diff are set.
		Assert.Equal(counted + 4, achivement_collectPowerups.instance.trackedValue);
		Assert.True(challenge_powerUp3diff.colSlow && challenge_powerUp3diff.colDiet && challenge_powerUp3diff.colGlut && challenge_powerUp3diff.colPMult);
		// Each state ends by itself.
		Host.Wait(10);
		// Ten seconds later slow and gluttony are off and the point multiplier is back at 1.
		Assert.False(PowerUpManager.isSlow || PowerUpManager.isGluttony);
		Assert.Equal(1f, PowerUpManager.PointMultiplierFactor);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ACollectableIsSpawnedUntilFoundUnlockedAndEarnsTheStar ()
	{
		Host.Start("Level1");
		// The counter is read first so its rise by one can be checked.
		int found = achievement_CollectableUnlockCharacters.instance.trackedValue;
		// It comes once, within its spawn time.
		Host.Wait(60);
		// Within 60 s exactly one Collectable-tagged object exists; moved two cells ahead, it is
		// eaten a second after the first key.
		GameObject gem = Assert.Single(GameObject.FindGameObjectsWithTag("Collectable"));
		gem.transform.position = new Vector3(0, 0, 2);
		Host.Key(KeyCode.UpArrow);
		Host.Wait(1);
		Assert.Equal("1/3", Shown.Text("collectables"));
		// Collecting stores gem1, shows 1 of 3 and earns a star that survives retry.
		Assert.True(SecurePlayerPrefs.HasKey("gem1"));
		Assert.Equal(found + 1, achievement_CollectableUnlockCharacters.instance.trackedValue);
		Assert.Equal("1", Shown.Text("stars"));
		Host.Wait(2);
		Assert.True(Host.Click("retry"));
		Host.Wait(0.5f);
		Assert.Equal("1", Shown.Text("stars"));
		// After retry another 60 s spawns no collectable, this one being found.
		Host.Wait(60);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Collectable"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void LevelStarsAreSavedAtGameoverAndRewardedOnTheNextLoad ()
	{
		Engine.Reset();
		// The seeded collectable star, owned characters and an overall score of 49999 make the
		// level show two stars at load.
		SecurePlayerPrefs.SetBool("LevelProgress_Level1star_col", true, true);
		SecurePlayerPrefs.SetString("unlockedPlayers", "Snake;Viper;Cobra;", true);
		SecurePlayerPrefs.SetInt("LevelProgress_Level1_Overallscore", 49999, true);
		Host.Start("Level1", true);
		Host.Wait(0.5f);
		Assert.Equal("2", Shown.Text("stars"));
		// The overall score star: one more point over all rounds of the level.
		At(Food, 0, 1);
		Host.Key(KeyCode.UpArrow);
		Host.Wait(3);
		Assert.True(Gameovermanager.gameover);
		// One food and a crash take the total over the threshold, so game over shows and saves
		// three stars.
		Assert.Equal("3", Shown.Text("stars"));
		Assert.Equal(3, LevelProgressAndBalance.getStarCount("Level1"));
		Assert.True(Host.Click("retry"));
		Host.Wait(0.5f);
		Assert.Equal("3", Shown.Text("stars"));
		// On the next load the stars are rewarded: the coin spawner's minimum gap is 5 × 0.66 =
		// 3.3 s, the food maximum is 4 and one food scores 1.1.
		var coins = Object.FindObjectOfType<LevelProgressAndBalance>().CoinSpawner;
		Assert.Equal(5f * 0.66f, coins.minTimeBetweenSpawn, 4);
		Assert.Equal(4, Object.FindObjectOfType<GoodiesSpawner>().maxFood);
		At(Food, 0, 1);
		Host.Key(KeyCode.UpArrow);
		Host.Wait(0.5f);
		Assert.Equal(1.1f, scoreCounter.instance.score, 4);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheOverallScoreCountsEachRoundOnce ()
	{
		Host.Start("Level1");
		At(Food, 0, 1);
		Host.Key(KeyCode.UpArrow);
		Host.Wait(3);
		Assert.True(Gameovermanager.gameover);
		// A round with one food leaves a positive total; a retry that crashes at once with no
		// points leaves it unchanged.
		int total = SecurePlayerPrefs.GetInt("LevelProgress_Level1_Overallscore", true);
		Assert.True(total > 0);
		// A round without points adds nothing.
		Assert.True(Host.Click("retry"));
		Host.Wait(0.5f);
		Host.Key(KeyCode.RightArrow);
		Host.Wait(2);
		Assert.True(Gameovermanager.gameover);
		Assert.Equal(total, SecurePlayerPrefs.GetInt("LevelProgress_Level1_Overallscore", true));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheActiveDailyChallengeCountsShowsAndPaysAtGameover ()
	{
		Host.Start("Level1");
		// Goal 2: after one food the progress shows 1/2 and the slider 0.5; the food at (0, 3)
		// completes it.
		var eat = Challenge<challenge_eat>(2);
		int completed = achievement_compl_daily_challenges.instance.trackedValue;
		At(Food, 0, 1);
		Host.Key(KeyCode.UpArrow);
		Host.Wait(0.5f);
		Assert.Equal("1/2", Shown.Text("challengeProgress"));
		Assert.Equal(0.5f, Object.FindObjectOfType<ChallengeTimer>().challengePercentage_Slider.value);
		At(Food, 0, 3);
		Host.Wait(0.6f);
		Assert.Equal("2/2", Shown.Text("challengeProgress"));
		Assert.True(eat._cState.isCompleted);
		// The crash after completion shows a 100-coin reward; five seconds later it is in the bank
		// and counter, marked executed, and the completed-challenges achievement has risen by one.
		Host.Wait(1.5f);
		Assert.True(Gameovermanager.gameover);
		Assert.Equal("100", Shown.Text("challengeReward"));
		Host.Wait(5);
		Assert.Equal(100, CoinBank.getCoins());
		Assert.Equal("100", Shown.Text("coins"));
		Assert.True(eat._cState.rewardExecuted);
		Assert.Equal(completed + 1, achievement_compl_daily_challenges.instance.trackedValue);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AchievementsLiveOnAcrossLevelLoadsAndCount ()
	{
		Host.Start("Level1");
		achievement_Play_Rounds rounds = achievement_Play_Rounds.instance;
		int played = rounds.trackedValue;
		At(Food, 0, 1);
		Host.Key(KeyCode.UpArrow);
		Host.Wait(3);
		Assert.Equal(played + 1, rounds.trackedValue);
		Assert.Equal(1, achievement_Score.instance.trackedValue);
		Assert.True(Host.Click("retry"));
		Host.Wait(1.5f);
		// After retry the same achievement instance and a single featuringController remain, and
		// the round count is carried in __actualAchievementProgress.
		Assert.Same(rounds, achievement_Play_Rounds.instance);
		Assert.Single(Object.FindObjectsOfType<featuringController>());
		Assert.Equal(played + 1, rounds.__actualAchievementProgress);
		At(Food, 0, 1);
		At(Food, 0, 2);
		Host.Key(KeyCode.UpArrow);
		Host.Wait(3);
		Assert.Equal(played + 2, rounds.trackedValue);
		// progressScore sums both rounds, one food then two giving 3, which the progress-score
		// achievement shows a second later.
		Assert.Equal(3, SecurePlayerPrefs.GetInt("progressScore", true));
		Host.Wait(1);
		Assert.Equal(3, achievement_ProgessScore.instance.__actualAchievementProgress);
		Assert.Empty(Engine.exceptions);
	}
}
