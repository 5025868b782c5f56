using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	static string Text (string name) { return Object.FindObjectsOfType<Text>().First(t => t.name == name).text; }
	static Button Button (string name) { return Object.FindObjectsOfType<Button>().First(b => b.name == name); }
	static string Unlocked () { return SecurePlayerPrefs.GetString("unlockedPlayers", true); }

	[Fact]
	public void TheIntroLoadsTheMenuWhereEscapeQuits ()
	{
		Host.Start(Scenes.First);
		Assert.Equal("Intro", SceneManager.GetActiveScene().name);
		Host.Wait(1);
		Assert.Equal("directLoad", SceneManager.GetActiveScene().name);
		Host.Key(KeyCode.Escape);
		Assert.True(Application.quitRequested);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ASwipeSettlesOnTheNextOrPreviousCharacter ()
	{
		Host.Start("directLoad");
		Assert.Equal("Snake", Text("snakeName"));
		Host.Mouse(new Vector2(300, 900), new Vector2(400, 900));
		Host.Wait(3);
		Assert.Equal("Viper", Text("snakeName"));
		Assert.Equal("locked", Text("snakeState"));
		Assert.True(Object.FindObjectOfType<PlayerSelector>().isSelectionStable());
		Host.Mouse(new Vector2(400, 900), new Vector2(300, 900));
		Host.Wait(3);
		Assert.Equal("Snake", Text("snakeName"));
		Assert.Equal("Snake", preGameManager.selectedObject.name);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheLotteryTakesItsCoinsAndUnlocksWhereItStops ()
	{
		Host.Start("directLoad");
		Host.Wait(0.5f);
		Assert.False(Button("lotterie").interactable);
		CoinBank.addCoins(100);
		Host.Wait(0.5f);
		Assert.True(Host.Click("lotterie"));
		Assert.Equal(0, CoinBank.getCoins());
		Host.Wait(12);
		Assert.Equal("Viper", Text("snakeName"));
		Assert.Equal("Snake;Viper;", Unlocked());
		Assert.Equal(2, SecurePlayerPrefs.GetInt("snakeCount", true));
		Assert.Equal(1, GameObject.Find("fxOnUnlock").GetComponent<ParticleSystem>().playCount);
		Assert.False(Button("lotterie").interactable);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void AnOwnedCharacterRunsTheAbilityLotteryAndFailsWhenThatIsOwnedToo ()
	{
		Engine.Reset();
		SecurePlayerPrefs.SetString("unlockedPlayers", "Snake;Viper;Cobra;", true);
		foreach (string k in xpLevelingExecuter.abilityKeys) SecurePlayerPrefs.SetBool(k, true, true);
		CoinBank.addCoins(100);
		Host.Start("directLoad", true);
		Host.Wait(0.5f);
		Assert.True(Host.Click("lotterie"));
		Host.Wait(12);
		Assert.Equal(1, GameObject.Find("fxOnFail").GetComponent<ParticleSystem>().playCount);
		Assert.Equal(1, PlayerPrefs.GetInt("failcnt"));
		Assert.Equal("random ability", Text("newAbility"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheStoreUnlocksOnlyAPaidCharacter ()
	{
		Host.Start("directLoad");
		Host.Mouse(new Vector2(300, 900), new Vector2(700, 900));
		Host.Wait(3);
		Assert.Equal("Dragon", Text("snakeName"));
		Assert.True(Host.Click("buy"));
		Assert.Equal("Snake;", Unlocked());
		UnityPurchasing.payAnswer = true;
		try { Assert.True(Host.Click("buy")); }
		finally { UnityPurchasing.payAnswer = false; }
		Assert.Equal("Snake;Dragon;", Unlocked());
		Assert.Equal("unlocked", Text("snakeState"));
		Assert.Empty(Engine.exceptions);
	}
}
