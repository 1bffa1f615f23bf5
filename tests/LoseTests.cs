/*
 * Plays touch rounds to the lose window and checks where each of its buttons leads. It also checks
 * what the shop, score labels and leaderboards keep, how sharing writes its screenshot, and which
 * board each input mode's score goes to. Hold(true) lets the score build up with time, about one
 * point per held second (2.1 s gives 2, 1.1 s gives 1). Lose then drops the ball and waits for the
 * window.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class LoseTests : GameTest
{
	[Fact]
	public void LoseWindowButtonsLeadOnAndTheShopKeepsTheResults()
	{
		// Starts with 100 saved coins; the ice ball bought later costs 50 of them.
		Start(false, "{\"iMoney\":\"100\"}");
		PlayTouch();
		Hold(true);
		EngineLoop.RunSeconds(10.1f);
		Lose();
		// ShowSelectLevel is expected to show the LevelCompleted object without marking the level
		// as completed.
		Tap("tap LoseWindow ShowSelectLevel");
		Assert.NotNull(Host.FindActive("LevelCompleted"));
		Assert.False(GameWindow.IsCompleted);
		Tap("tap LoseWindow OpenStore");
		Assert.True(Shown(WINDOWSTYPES.SHOP));
		Assert.False(Shown(WINDOWSTYPES.LOSE));
		Tap("tap ShopWindow Right");
		Tap("wait 0.4");
		Tap("tap Item_ice Pick");
		Assert.Equal(50, IngameManager.mI_Money);
		Tap("tap ShopWindow Close");
		Assert.True(Shown(WINDOWSTYPES.LOSE));
		// The lose window's money label still shows the 100 it had when it opened; only the next
		// loss shows 50.
		Assert.Equal("100", Text("LoseWindow", "Money"));
		// Closing the shop back to the lose window clears OpenFromGame.
		Assert.False(WindowManager.GetInstance().OpenFromGame);
		Tap("tap LoseWindow Retry");
		Assert.True(Shown(WINDOWSTYPES.GAME));
		Assert.False(Shown(WINDOWSTYPES.LOSE));
		Assert.True(Ingame.isPlaying);
		// Retry starts a fresh round with the score label back at 0.
		Assert.Equal("0", Text("GameWindow", "Score"));
		Lose();
		Assert.Equal("50", Text("LoseWindow", "Money"));
		Tap("tap LoseWindow LevelMenu");
		Assert.True(Shown(WINDOWSTYPES.LEVELTOUCH));
		Assert.False(Shown(WINDOWSTYPES.LOSE));
		Tap("tap TouchLevel1 OnclickEvent");
		Tap("tap TouchPanel UseTouchInput");
		Lose();
		Tap("tap LoseWindow MainMenu");
		Assert.True(Shown(WINDOWSTYPES.MAIN));
		Assert.False(Shown(WINDOWSTYPES.LOSE));
	}

	[Fact]
	public void LeaderboardsShowAndTakeTheTouchScore()
	{
		Start();
		Tap("tap MainWindow Score");
		Assert.True(Logged("Leaderboards: "));
		PlayTouch();
		Hold(true);
		EngineLoop.RunSeconds(2.1f);
		Lose();
		// With touch input the posted score goes to the EASY board, and the leaderboard view logs
		// its board and value.
		Tap("tap LoseWindow PostScore");
		Assert.Equal(2, Best("EASY"));
		Tap("tap LoseWindow ShowLeaderBoard");
		Assert.Contains("Leaderboard YOUR_TOUCH_LEADERBOARD_ID: 2", Logs);
		// GameCenter's own buttons post the same score to NORMAL, and SeeLeaderboards logs every
		// board with its best.
		Tap("tap GameCenter PostScore NORMAL");
		Tap("tap GameCenter SeeLeaderboards");
		Assert.Contains("Leaderboards: [YOUR_TOUCH_LEADERBOARD_ID, 2], [EASY, 2], [NORMAL, 2]", Logs);
	}

	[Fact]
	public void TheStripShopsWayBackClearsTheFlagOfTheLoseWindowsStore()
	{
		// strips builds the scene with its other shop. That shop's Back is expected to clear
		// OpenFromGame, and a later round still ends with its own score of 1 after 1.1 s.
		Start(true);
		PlayTouch();
		Lose();
		Tap("tap LoseWindow OpenStore");
		Tap("tap ShopWindow Back");
		Assert.False(WindowManager.GetInstance().OpenFromGame);
		PlayTouch();
		Hold(true);
		EngineLoop.RunSeconds(1.1f);
		Lose();
		Assert.Equal("1", Text("LoseWindow", "Score"));
	}

	[Fact]
	public void ShareWritesTheScreenshotAndSendsAnIntentOnceTaken()
	{
		Start();
		PlayTouch();
		Lose();
		// The first Share only starts the screenshot. No intent is sent until the file has been
		// written, about half a second later; the second Share sends it.
		Tap("tap LoseWindow Share");
		Assert.False(Logged("startActivity"));
		EngineLoop.RunSeconds(0.5f);
		Assert.True(File.Exists(Path.Combine(Folder, "loseTexture.png")));
		Tap("tap LoseWindow Share");
		byte[] png = File.ReadAllBytes(Path.Combine(Folder, "LoseTexture.png"));
		// The written file starts with the PNG signature.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[..4]);
		Assert.True(Logged("startActivity: Intent action=android.intent.action.SEND type=image/png"));
		File.Delete(Path.Combine(Folder, "loseTexture.png"));
		// iosShare reaches a native entry point that this host cannot load, yet the screenshot
		// file is written again before that fails.
		Exception e = Record.Exception(() => Get<LoseWindow>("LoseWindow").iosShare());
		Assert.True(e is DllNotFoundException || e is EntryPointNotFoundException, e?.ToString());
		Assert.True(File.Exists(Path.Combine(Folder, "loseTexture.png")));
		// A later round's screenshot is expected to destroy the earlier texture, which Unity's ==
		// then reports as null.
		Texture2D first = Ingame.loseTexture;
		Tap("tap LoseWindow Retry");
		Lose();
		EngineLoop.RunSeconds(0.5f);
		Assert.True(first == null);
		Assert.False(Ingame.loseTexture == null);
	}

	[Fact]
	public void ServicesGetTheRecordOfTheRunsMode()
	{
		// The saved records are 9 for normal and 7 for easy. Touch mode sends the easy record to
		// the touch board and leaves the sensor board empty; sensor mode then sends 9.
		Start(false, "{\"HscoreNormal\":\"9\",\"HscoreEasy\":\"7\"}");
		Ingame.myInput = INPUT_TYPE.TOUCH;
		Game.UpdateScoreToServices(true);
		Assert.Equal(7, Best("YOUR_TOUCH_LEADERBOARD_ID"));
		Assert.Equal(-1, Best("YOUR_SENSOR_LEADERBOARD_ID"));
		Ingame.myInput = INPUT_TYPE.SENSOR;
		Game.UpdateScoreToServices(true);
		Assert.Equal(9, Best("YOUR_SENSOR_LEADERBOARD_ID"));
	}

	[Fact]
	public void PostScoreAndGetScoresUseTheModesBoardAndSignInFirst()
	{
		Start();
		// Recorder shows which board each mode uses: EASY for touch and NORMAL for sensor, with
		// each load following its report.
		Recorder platform = new Recorder();
		Social.Active = platform;
		Ingame.myInput = INPUT_TYPE.TOUCH;
		Game.PostScore(5);
		Game.GetScores();
		Ingame.myInput = INPUT_TYPE.SENSOR;
		Game.PostScore(6);
		Game.GetScores();
		Assert.Equal(new[] { "report EASY 5", "load EASY", "report NORMAL 6", "load NORMAL" }, platform.Calls);
	}
}
