/*
 * Checks the menus after start-up: the main menu, music, pools and sign-in, and how saved gData
 * and Items dress the ball and ramp and set audio. It also covers which shop items are open
 * without saved data, the audio toggle in the main and lose windows, and the way through the
 * pregame and level windows into a round. The rate and analytics hooks are checked last. Results
 * are read back from window sprites, labels, audio sources, PlayerPrefs and the collected logs.
 * Sources returns the SoundManager's AudioSources; the checks treat the first as music and the
 * second as sound effects.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	static AudioSource[] Sources()
	{
		return Host.FindActive("SoundManager").GetComponents<AudioSource>();
	}

	[Fact]
	public void StartShowsMainMenuWithMusicPoolsAndSignIn()
	{
		Start();
		Assert.True(Shown(WINDOWSTYPES.MAIN));
		Assert.Equal("sound_on_button", Get<MainWindow>("MainWindow").SettingsButton.sprite2D.name);
		AudioSource music = Sources()[0];
		Assert.True(music.isPlaying && music.loop);
		Assert.Equal("theme", music.clip.name);
		// Full volumes are 0.4 for music and 0.85 for sound; turning audio off sets both to 0.
		Assert.Equal(0.4f, music.volume, 3);
		Assert.Equal(0.85f, Sources()[1].volume, 3);
		Assert.True(EntityManager.GetInstance().Pools.ContainsKey("Fruit_Banana"));
		Assert.True(EntityManager.GetInstance().Pools.ContainsKey("Fruit_Watermelon"));
		// Social's fallback platform never signs in, so this expects start-up to have put a
		// platform on Social.Active that does.
		Assert.True(Social.localUser.authenticated);
		Vector3 scale = Game.BgSprite.transform.localScale;
		// These scales match a 7.2 by 12.8 unit sprite in a view 10 units high and 5.625 wide (10
		// × 0.5625). Each axis is scaled to fit on its own: 10/12.8 and 5.625/7.2.
		Assert.Equal(10f / 12.8f, scale.y, 4);
		Assert.Equal(5.625f / 7.2f, scale.x, 4);
	}

	[Fact]
	public void SavedDataDressesBallAndRampAndKeepsAudioOff()
	{
		// gData gives the records, coins, chosen ball and ramp, and audio off; Items marks four
		// items as unlocked.
		Start(false, "{\"HscoreNormal\":\"7\",\"HscoreEasy\":\"4\",\"iMoney\":\"120\",\"Ball\":\"ice\",\"Ramp\":\"ramp_dirt\",\"Audio\":\"False\"}",
			"{\"normal\":\"true\",\"ice\":\"true\",\"ramp_wood\":\"true\",\"ramp_dirt\":\"true\"}");
		Assert.Equal("ice", Ingame.player.myRenderer.sprite.name);
		Assert.Equal("ramp_dirt", Ingame.enemy.myRenderer.sprite.name);
		Assert.True(Game.IsItemUnlocked("ice"));
		// green is not in the saved Items, so it stays locked.
		Assert.False(Game.IsItemUnlocked("green"));
		Assert.Equal(7, Game.mI_HighScoreNormalMode);
		Assert.Equal(4, Game.mI_HighScoreEasyMode);
		Assert.Equal(120, IngameManager.mI_Money);
		// Saved audio off leaves the music at volume 0 from the start.
		Assert.Equal(0f, Sources()[0].volume);
		Assert.Equal("sound_off_button", Get<MainWindow>("MainWindow").SettingsButton.sprite2D.name);
	}

	[Fact]
	public void WithoutSavedDataOnlyTheFirstItemsAreOpenAndUnknownKeysAreRefused()
	{
		Start();
		// Without saved Items, only the first ball and the first ramp are open.
		Assert.True(Game.IsItemUnlocked("normal"));
		Assert.True(Game.IsItemUnlocked("ramp_wood"));
		Assert.False(Game.IsItemUnlocked("ice"));
		Assert.Equal("normal", Ingame.player.myRenderer.sprite.name);
		Tap("tap MainWindow OpenStore");
		// The shop draws open items in white and locked ones in gray.
		Assert.Equal(Color.white, Get<UI2DSprite>("Item_ramp_wood").color);
		Assert.Equal(Color.gray, Get<UI2DSprite>("Item_ramp_dirt").color);
		// An unknown key only logs an error: nothing is unlocked and no Items value is saved. A
		// known key saves Items with that item set to "true".
		Game.UnlockItem("nothing");
		Assert.Contains("Key (nothing) isnt in the dictionary", Logs);
		Assert.False(Game.IsItemUnlocked("nothing"));
		Assert.False(PlayerPrefs.HasKey("Items"));
		Game.UnlockItem("ice");
		Assert.Contains("\"ice\":\"true\"", PlayerPrefs.GetString("Items"));
	}

	[Fact]
	public void SettingsTurnsAudioOffAndOnAndSavesIt()
	{
		Start();
		// Audio starts on, so one tap turns it off, mutes both sources and saves False in gData.
		Tap("tap MainWindow Settings");
		Assert.False(Game.Audio);
		Assert.Equal(0f, Sources()[0].volume);
		Assert.Equal(0f, Sources()[1].volume);
		Assert.Equal("sound_off_button", Get<MainWindow>("MainWindow").SettingsButton.sprite2D.name);
		Assert.Contains("\"Audio\":\"False\"", PlayerPrefs.GetString("gData"));
		PlayTouch();
		Lose();
		LoseWindow lose = Get<LoseWindow>("LoseWindow");
		Assert.Equal("sound_off_button", lose.SettingsButton.sprite2D.name);
		// The lose window's button turns audio back on. It updates both the sprite and the pressed
		// sprite, restores the full volumes and saves True.
		Tap("tap LoseWindow Settings");
		Assert.Equal("sound_on_button", lose.SettingsButton.sprite2D.name);
		Assert.Equal("sound_on_button", lose.SettingsButtonButton.pressedSprite);
		Assert.Equal(0.4f, Sources()[0].volume, 3);
		Assert.Equal(0.85f, Sources()[1].volume, 3);
		Assert.Contains("\"Audio\":\"True\"", PlayerPrefs.GetString("gData"));
	}

	[Fact]
	public void PlayOpensTheTouchLevelsAndAnOpenLevelStartsTheRound()
	{
		Start();
		Tap("tap MainWindow Play");
		Assert.True(Shown(WINDOWSTYPES.PREGAME));
		Tap("tap PregameWindow TapToStartTouch");
		Assert.True(Shown(WINDOWSTYPES.LEVELTOUCH));
		Assert.Equal("UnlockLevel", Get<UI2DSprite>("TouchLevel1").sprite2D.name);
		Assert.Equal("LockedLevel", Get<UI2DSprite>("TouchLevel2").sprite2D.name);
		// Level 2 is locked, so the tap leaves the level window up.
		Tap("tap TouchLevel2 OnclickEvent");
		Assert.True(Shown(WINDOWSTYPES.LEVELTOUCH));
		Assert.False(Shown(WINDOWSTYPES.TOUCH));
		// Level 1 is tapped under a culture that uses ',' for decimals and '.' for grouping, so
		// the values it sets (10 points, TValue 1) are checked not to depend on the current
		// culture. The finally block restores the culture for later tests.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		comma.NumberFormat.NumberGroupSeparator = ".";
		CultureInfo.CurrentCulture = comma;
		try
		{
			Tap("tap TouchLevel1 OnclickEvent");
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
		Assert.True(Shown(WINDOWSTYPES.TOUCH));
		Assert.False(Shown(WINDOWSTYPES.LEVELTOUCH));
		Assert.Equal(10, GameWindow.Levelpoint);
		Assert.Equal(1f, PregameWindow.TValue);
		Tap("tap TouchPanel UseTouchInput");
		Assert.True(Shown(WINDOWSTYPES.GAME));
		Assert.True(Ingame.isPlaying);
		Assert.Equal(INPUT_TYPE.TOUCH, Ingame.myInput);
	}

	[Fact]
	public void SavedTiltProgressOpensTheTiltLevelsUpToIt()
	{
		// Saved tilt progress of 3 opens tilt levels 1 to 3. Levelpoint is ten times the level: 10
		// for level 1 in the touch test and 30 for level 3 here.
		PlayerPrefs.SetInt("LevelClearedforTilt", 3);
		Start();
		Tap("tap MainWindow Play");
		Tap("tap PregameWindow TapToStartAcceleration");
		Assert.True(Shown(WINDOWSTYPES.LEVELACCELERATION));
		Assert.Equal("UnlockLevel", Get<UI2DSprite>("TiltLevel3").sprite2D.name);
		Assert.Equal("LockedLevel", Get<UI2DSprite>("TiltLevel4").sprite2D.name);
		Tap("tap TiltLevel3 OnclickEventforTilt");
		Assert.True(Shown(WINDOWSTYPES.ACCELERATION));
		Assert.Equal(30, GameWindow.Levelpoint);
		Assert.Equal(3, GameWindow.levelid);
		Tap("tap AccelerationPanel UseAccelerometer");
		Assert.Equal(INPUT_TYPE.SENSOR, Ingame.myInput);
		// In sensor mode the touch input object is hidden.
		Assert.False(Ingame._input.gameObject.activeSelf);
	}

	[Fact]
	public void RateOpensTheStoreAddress()
	{
		Start();
		Tap("tap MainWindow RateApp");
		// Only the start of the store address is checked.
		Assert.True(Logged("OpenURL: https://play.google.com/store/apps/details?id="));
	}

	[Fact]
	public void EveryScreenReachesAnalytics()
	{
		// The main menu, the shop and a tilt round each log their analytics screen name.
		Start();
		Tap("tap MainWindow OpenStore");
		Tap("tap ShopWindow Close");
		Tap("tap MainWindow Play");
		Tap("tap PregameWindow TapToStartAcceleration");
		Tap("tap TiltLevel1 OnclickEventforTilt");
		Tap("tap AccelerationPanel UseAccelerometer");
		Assert.Contains("Analytics screen: Main Menu Screen", Logs);
		Assert.Contains("Analytics screen: Cart Menu", Logs);
		Assert.Contains("Analytics screen: Normal Mode", Logs);
	}
}
