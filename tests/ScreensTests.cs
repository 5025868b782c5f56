/*
 * Exercises the settings and menu screens, from framerate, shadows, language, resolution, volume,
 * control scheme and colours to music, links, the XP bar, first start, achievements and featured
 * levels, and checks which choices survive a reload. Menu starts directLoad and closes the
 * first-start canvas; Shown reads a value from the host's text dump by its label. Reloading
 * through Menu(true) keeps PlayerPrefs, so an assertion after it tests what was stored.
 */
using System.Collections.Generic;
using System.Linq;
using Lean;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreensTests
{
	/// <summary>The menu, past the first-start canvas; false if that canvas had no button to close.</summary>
	internal static bool Menu (bool keepPrefs = false)
	{
		// keepPrefs is passed on so a reload can show stored settings.
		Host.Start("directLoad", keepPrefs);
		return Host.Click("FirstStartDone");
	}

	static string Shown (string text)
	{
		// Returns the rest of the first dump line that starts with the label and ": ", so
		// "Framerate: 30 FPS" gives "30 FPS"; with no such line FirstOrDefault and ?. give null,
		// which tests use to check that a value is absent.
		return Host.Show().Split('\n').FirstOrDefault(l => l.StartsWith(text + ": "))?.Substring(text.Length + 2);
	}

	static T Get<T> (string name) where T : Component
	{
		// First throws when no component of that type has the name.
		return Object.FindObjectsOfType<T>().First(c => c.name == name);
	}

	[Fact]
	public void FramerateToggleSetsThirtyOrSixtyAndIsKept ()
	{
		Menu();
		// The default is 60; the toggle switches to 30 and the text to 30 FPS, and both hold after
		// a reload with prefs kept.
		Assert.Equal(60, Application.targetFrameRate);
		Host.Toggle("FramerateToggle");
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Equal("30 FPS", Shown("Framerate"));
		Menu(true);
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Equal("30 FPS", Shown("Framerate"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ShadowToggleSwitchesTheLightAndIsKept ()
	{
		Menu();
		Host.Toggle("ShadowsToggle");
		// The toggle switches the light to Hard shadows, kept across a reload, and back to None,
		// the label following ON and OFF.
		Assert.Equal(LightShadows.Hard, Object.FindObjectOfType<Light>().shadows);
		Assert.Equal("ON", Shown("Shadows"));
		Menu(true);
		Assert.Equal(LightShadows.Hard, Object.FindObjectOfType<Light>().shadows);
		Host.Toggle("ShadowsToggle");
		Assert.Equal(LightShadows.None, Object.FindObjectOfType<Light>().shadows);
		Assert.Equal("OFF", Shown("Shadows"));
		Assert.Empty(Engine.exceptions);
	}

	static void StartWithSystemLanguage (SystemLanguage language, bool keepPrefs = false)
	{
		// Prefs are cleared unless kept, and the system language is set before the scenes are
		// registered and directLoad is loaded, so the menu reads it when it starts; one frame runs
		// before the first-start canvas is closed.
		Engine.Reset(!keepPrefs);
		Application.systemLanguage = language;
		Scenes.Register();
		Engine.LoadScene("directLoad");
		Engine.Frame();
		Host.Click("FirstStartDone");
	}

	[Fact]
	public void LanguageStartsFromTheSystemOrTheDefaultCyclesAndIsKept ()
	{
		// Japanese falls back to English; German is taken from the system, and NextLanguage cycles
		// German, French, English, storing languageID 0 for English; with prefs kept the stored
		// English wins over the German system language.
		StartWithSystemLanguage(SystemLanguage.Japanese);
		Assert.Equal("English", LeanLocalization.Instance.CurrentLanguage);
		StartWithSystemLanguage(SystemLanguage.German);
		Assert.Equal("German", LeanLocalization.Instance.CurrentLanguage);
		Host.Click("NextLanguage");
		Assert.Equal("French", LeanLocalization.Instance.CurrentLanguage);
		Host.Click("NextLanguage");
		Assert.Equal("English", LeanLocalization.Instance.CurrentLanguage);
		Assert.Equal(0, PlayerPrefs.GetInt("languageID"));
		StartWithSystemLanguage(SystemLanguage.German, true);
		Assert.Equal("English", LeanLocalization.Instance.CurrentLanguage);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ResolutionStepsThroughPresetsAndNativeWrappingAndIsKept ()
	{
		Menu();
		// From the start one step up gives 540x960 LOW, two more give 1080x1920 FULL and one down
		// 810x1440 MEDIUM, which becomes the screen size and is restored after a reload.
		Host.Click("ResolutionUp");
		Assert.Equal("540x960 LOW", Shown("Resolution") + " " + Shown("ResolutionPreset"));
		Host.Click("ResolutionUp");
		Host.Click("ResolutionUp");
		Assert.Equal("1080x1920 FULL", Shown("Resolution") + " " + Shown("ResolutionPreset"));
		Host.Click("ResolutionDown");
		Assert.Equal("810x1440 MEDIUM", Shown("Resolution") + " " + Shown("ResolutionPreset"));
		Assert.Equal(810, Screen.width);
		Menu(true);
		Assert.Equal(1440, Screen.height);
		Assert.Equal("810x1440 MEDIUM", Shown("Resolution") + " " + Shown("ResolutionPreset"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void VolumeSliderSetsTheListenerVolume ()
	{
		Menu();
		// Slider value 25 gives a listener volume of 0.25.
		Host.Slide("Volume", 25);
		Assert.Equal(0.25f, AudioListener.volume);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ControlSchemeCyclesAndIsStored ()
	{
		Menu();
		// SWIPE is the default; Down gives SWIPE NO BREAK and two Ups LEFT / RIGHT, under which a
		// tap at the right button's position in Level1 turns the head to (1, 0).
		Assert.Equal("SWIPE", Shown("ControlScheme"));
		Host.Click("ControlDown");
		Assert.Equal("SWIPE NO BREAK", Shown("ControlScheme"));
		Host.Click("ControlUp");
		Host.Click("ControlUp");
		Assert.Equal("LEFT / RIGHT", Shown("ControlScheme"));
		Load("Level1");
		Host.Mouse(new Vector2(880, 200), new Vector2(880, 200));
		Host.Wait(0.5f);
		Assert.EndsWith("direction (1, 0)", Host.Show());
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void NextColourCyclesThePresetsOnTheImagesAndIsKept ()
	{
		Menu();
		canvasImageColorManager colors = Object.FindObjectOfType<canvasImageColorManager>();
		// Each NextColor applies the next preset to every dependent image; three clicks return to
		// index 0, so three presets are cycled here, and the fourth click's index 1 is kept across
		// a reload while Level1 uses its own colour.
		Host.Click("NextColor");
		Assert.All(colors.dependentImages, i => Assert.Equal(colors.preSetColors[1], i.color));
		Host.Click("NextColor");
		Host.Click("NextColor");
		Assert.All(colors.dependentImages, i => Assert.Equal(colors.preSetColors[0], i.color));
		Host.Click("NextColor");
		Menu(true);
		colors = Object.FindObjectOfType<canvasImageColorManager>();
		Assert.All(colors.dependentImages, i => Assert.Equal(colors.preSetColors[1], i.color));
		Load("Level1");
		levelBasedUIcolors level = Object.FindObjectOfType<levelBasedUIcolors>();
		Assert.NotEmpty(level.dependentImages);
		Assert.All(level.dependentImages, i => Assert.Equal(level.imageColor, i.color));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void MusicCrossFadesToTheNextClipLoopsAndStopsWhileDisabled ()
	{
		Host.Start("Intro");
		MusicPlayer player = Object.FindObjectOfType<MusicPlayer>();
		// The player holds two sources, and only the first plays at start.
		AudioSource[] songs = player._audioSources;
		Assert.True(songs[0].isPlaying && !songs[1].isPlaying);
		// At 93.2 s the crossfade is under way with both playing and neither at its end volume;
		// 2.5 s later source 0 has stopped and source 1 is at 1.
		Host.Wait(93.2f);
		Assert.True(songs[0].isPlaying && songs[1].isPlaying && songs[1].volume < 1f && songs[0].volume > 0f);
		Host.Wait(2.5f);
		Assert.True(!songs[0].isPlaying && songs[1].isPlaying && songs[1].volume == 1f);
		// With loopSong set, the same source fades back in at its end while source 0 stays silent,
		// reaching full volume 2.5 s later.
		player.loopSong = true;
		Host.Wait(76.5f);
		Assert.True(songs[1].isPlaying && songs[1].volume < 1f && !songs[0].isPlaying);
		Host.Wait(2.5f);
		Assert.Equal(1f, songs[1].volume);
		// Disabling the component stops the playing source; enabling it starts it again.
		player.enabled = false;
		Assert.False(songs[1].isPlaying);
		player.enabled = true;
		Assert.True(songs[1].isPlaying);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void MusicWithOneSongFadesItBackInAtItsEnd ()
	{
		Engine.Reset();
		GameObject music = new GameObject("Music");
		AudioSource song = music.AddComponent<AudioSource>();
		song.clip = AudioClip.Create("Song", 10);
		MusicPlayer player = music.AddComponent<MusicPlayer>();
		player._audioSources = new[] { song };
		// fadeDuration is private, so reflection sets it to 2 s; after 12 s the single song plays
		// again at full volume.
		typeof(MusicPlayer).GetField("fadeDuration", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(player, 2f);
		Engine.Run(12);
		Assert.True(song.isPlaying);
		Assert.Equal(1f, song.volume);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ResolutionInPcModeStepsBackFromEitherEndOfTheSystemList ()
	{
		Engine.Reset();
		// Three system resolutions and no presets, in PC-system mode: four steps up then one down
		// give 1280, and four down then one up give 1280 again, so stepping past either end stays
		// at that end.
		Screen.resolutions = new[] { new Resolution { width = 800, height = 600 }, new Resolution { width = 1280, height = 720 }, new Resolution { width = 1920, height = 1080 } };
		Dropdown list = new GameObject("Resolutions").AddComponent<Dropdown>();
		resolutionManager resolution = new GameObject("Settings").AddComponent<resolutionManager>();
		resolution.uniResolutions = new resolutionManager.uniResolution[0];
		resolution.actualResMode = resolutionManager.modes.modePcSystem;
		resolution.SystemResolutionSelector = list;
		// With no scene, the dropdown's change event is wired to the manager by hand.
		list.onValueChanged.AddListener(resolution.dropDownSelectResolution);
		Engine.Frame();
		for (int i = 0; i < 4; i++) resolution.nextHigherResolution();
		resolution.nextLowerResolution();
		Assert.Equal(1280, Screen.width);
		for (int i = 0; i < 4; i++) resolution.nextLowerResolution();
		resolution.nextHigherResolution();
		Assert.Equal(1280, Screen.width);
	}

	[Fact]
	public void FeedbackAndRateOpenTheMailAndStoreAddresses ()
	{
		Menu();
		// Each button opens one URL, recorded in order in Application.openedURLs.
		Host.Click("Feedback");
		Host.Click("Rate");
		Assert.Equal(new[] { "mailto:support@studio.example?subject=Hungry%20Eaters%20Feedback&body=Hi%2C", "https://play.google.com/store/apps/details?id=com.studio.example.snake" }, Application.openedURLs);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void XpBarFillsCountingEachLevelUpThenCatchesTheFrontBarUp ()
	{
		Menu();
		XpBarControl bar = Object.FindObjectOfType<XpBarControl>();
		// With the arguments 0.5, 0.25, 3 and 5 the shown level goes 3, 4, 5 and both sliders end
		// at 0.25.
		bar.setXpBarValues(0.5f, 0.25f, 3, 5);
		bar.startXpBarFilling();
		var levels = new List<string>();
		// Frames run until filling stops, at most 1800; a level is recorded only when the shown
		// text changes.
		for (int i = 0; i < 60 * 30 && bar.isFilling; i++)
		{
			Engine.Frame();
			if (levels.LastOrDefault() != Shown("XpLevel")) levels.Add(Shown("XpLevel"));
		}
		Assert.Equal(new[] { "3", "4", "5" }, levels);
		Assert.Equal(0.25f, bar.backgroundSlider.value, 3);
		Assert.Equal(0.25f, bar.foregroundSlider.value, 3);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void FirstStartShowsItsCanvasOnceAndDefaultKeysNeverOverwrite ()
	{
		// On the first start the welcome canvas hides the menu: no framerate or character text,
		// play not clickable, yet actualColorIndex is already stored.
		Host.Start("directLoad");
		Assert.Equal("Swipe to steer, eat to grow", Shown("Welcome"));
		Assert.Null(Shown("Framerate") ?? Shown("snakeName"));
		Assert.False(Host.Click("play"));
		Assert.True(PlayerPrefs.HasKey("actualColorIndex"));
		Host.Click("FirstStartDone");
		Assert.Equal("Snake", Shown("snakeName"));
		Host.Click("NextColor");
		// After one NextColor and a reload with prefs kept the welcome is gone and the colour
		// index is 1, so the default written on the first start did not overwrite it.
		Host.Start("directLoad", true);
		Assert.Null(Shown("Welcome"));
		Assert.Equal("60 FPS", Shown("Framerate"));
		Assert.Equal(1, PlayerPrefs.GetInt("actualColorIndex"));
		Assert.Empty(Engine.exceptions);
	}

	static void Load (string scene)
	{
		// Two frames follow the load so the new scene is active and its objects have updated
		// before the test reads it.
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		Engine.Frame();
		Engine.Frame();
	}

	[Fact]
	public void AchievementStagePaysARewardThatTheNotifierCountsAndClaimCredits ()
	{
		Host.Start("Intro");
		// Inactive as the menu loads, the screen is shown there all the same.
		GameObject.FindGameObjectWithTag("AchievmentsCanvas").SetActive(false);
		Load("directLoad");
		Host.Click("FirstStartDone");
		// Twelve rounds give 12/50, slider 0.2 and scrollbar 0.24, a stage reward of 10 and 20
		// unclaimed with the characters stage.
		achievement_Play_Rounds.static_addAchievementValue(12);
		Host.Wait(1.1f);
		// The first stage of the characters' achievement too: the free character.
		Assert.Equal("12/50 10 20", Shown("RoundsPlayedProgress") + " " + Shown("RoundsPlayedReward") + " " + Shown("UnclaimedRewards"));
		Assert.Equal(0.2f, achievement_Play_Rounds.instance.achivementSlider.value);
		Assert.Equal(0.24f, achievement_Play_Rounds.instance.achievementScrollbar.size);
		// Claiming pays 10 and leaves 10 unclaimed; the claim button then refuses, and the
		// characters claim brings coins to 20 and hides the unclaimed count.
		Assert.True(Host.Click("RoundsPlayedClaim"));
		Host.Wait(1.1f);
		Assert.Equal(10, CoinBank.getCoins());
		Assert.Equal("10 10", Shown("coins") + " " + Shown("UnclaimedRewards"));
		Assert.False(Host.Click("RoundsPlayedClaim"));
		Host.Click("CharactersClaim");
		Host.Wait(1.1f);
		Assert.Equal("20", Shown("coins"));
		Assert.Null(Shown("UnclaimedRewards"));
		// Level1 shows no achievement text; back in the menu the progress is still 12/50.
		Load("Level1");
		Assert.Null(Shown("RoundsPlayedProgress"));
		Load("directLoad");
		Assert.Equal("12/50", Shown("RoundsPlayedProgress"));
		Assert.Empty(Engine.exceptions);
	}

	static void CoinAtTheHead ()
	{
		// A bare trigger collider tagged Coin at the head's position is taken on the next frame.
		var coin = new GameObject("Coin");
		coin.tag = "Coin";
		coin.AddComponent<BoxCollider>().isTrigger = true;
		coin.transform.position = moveHead.instance.transform.position;
		Engine.Frame();
	}

	[Fact]
	public void TheFeaturedLevelOfTheDayShowsItsBadgeAndPaysCoinsTwice ()
	{
		Host.Start("Intro");
		Load("directLoad");
		Host.Click("FirstStartDone");
		// Whichever of Level1 and Level2 is featured is entered by its button and shows its badge,
		// and a coin there shows as 2.
		string featured = featuringController.isFeatured("Level1") ? "Level1" : "Level2";
		Assert.True(Host.Click(featured == "Level1" ? "play" : "level2"));
		Host.Wait(0.3f);
		Assert.Equal(featured, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.NotNull(Shown("FeaturedLevel"));
		CoinAtTheHead();
		Assert.Equal("2", Shown("coins"));
		// The other level pays once, with no badge; its retry loads it again.
		string other = featured == "Level1" ? "Level2" : "Level1";
		Load(other);
		Host.Wait(0.2f);
		Assert.Null(Shown("FeaturedLevel"));
		CoinAtTheHead();
		Assert.Equal("1", Shown("coins"));
		// Crashing right then retry loads the same non-featured level again.
		Host.Key(KeyCode.RightArrow);
		Host.Wait(2);
		Assert.True(Host.Click("retry"));
		Host.Wait(0.3f);
		Assert.Equal(other, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.Empty(Engine.exceptions);
	}
}
