/*
 * Plays touch and tilt rounds and checks what happens while the ball rides the ramp. This covers
 * score by time, ramp tilt, fruit and animal spawns, coin popups, the day-night fade, level
 * completion, and the fall into the water that ends the round and saves the record. Hold(true)
 * keeps the ball from losing so that time can pass. RunUntil runs single frames, at most 3000,
 * until its condition holds and then asserts it. SetForce is checked on its own against the slope
 * formula.
 */
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
	static Fruits[] Fruit()
	{
		return Object.FindObjectsOfType<Fruits>();
	}

	static void RunUntil(System.Func<bool> done)
	{
		for(int i = 0; i < 3000 && !done(); i++)
		{
			EngineLoop.RunFrames(1);
		}
		Assert.True(done());
	}

	[Fact]
	public void RoundScoresTiltsSpawnsAndTheBallFollowsTheDrag()
	{
		Start();
		PlayTouch();
		Ball ball = Ingame.player;
		// A 400 px drag to the right gives an input of 40, a tenth per pixel.
		Tap("drag 300 900 700 900");
		Assert.Equal(40f, ball.mF_Input, 3);
		Assert.NotEqual(0f, ball.transform.position.x);
		Hold(true);
		// Five seconds of holding give a score of 5, tilt the ramp, and spawn one fruit and one
		// animal.
		EngineLoop.RunSeconds(5f);
		Assert.Equal("5", Text("GameWindow", "Score"));
		Assert.NotEqual(0f, Ingame.enemy.transform.localEulerAngles.z);
		Fruits fruit = Assert.Single(Fruit());
		Assert.Equal(1, Ingame.mI_AnimalCount);
		Assert.Single(Object.FindObjectsOfType<Animal>());
		WobbleShadow shadow = Get<WobbleShadow>("Shadow");
		// The shadow's first and fifth draw points sit on the ShadowLeft and ShadowRight markers.
		Assert.Equal(Host.FindActive("ShadowLeft").transform.position, shadow.drawPoints[0]);
		Assert.Equal(Host.FindActive("ShadowRight").transform.position, shadow.drawPoints[4]);
		// Three seconds later the fruit has been despawned back under its pool.
		EngineLoop.RunSeconds(3f);
		Assert.False(fruit.gameObject.activeSelf);
		Assert.Equal("Pool_Fruit_Banana", fruit.transform.parent.name);
	}

	[Fact]
	public void TiltMovesTheBallInSensorMode()
	{
		Start();
		Tap("tap MainWindow Play");
		Tap("tap PregameWindow TapToStartAcceleration");
		Tap("tap TiltLevel1 OnclickEventforTilt");
		Tap("tap AccelerationPanel UseAccelerometer");
		// A tilt of 0.5 gives an input of 17.5, which is 35 per unit of tilt, and the ball starts
		// moving.
		Tap("tilt 0.5");
		Assert.Equal(17.5f, Ingame.player.mF_Input, 3);
		Assert.NotEqual(0f, Ingame.player.currentSpeed);
	}

	[Fact]
	public void PushModeTouchesPushTowardsTheirHalfOfTheScreen()
	{
		Start();
		PlayTouch();
		Hold(true);
		// With drag off, touches push instead. Touches at x 200 and x 540 both count as the left
		// half and give -3; the test expects 0 for the drag that ends at 800.
		Ingame._input.UseDrag = false;
		Tap("drag 200 900 200 900");
		Assert.Equal(-3f, Ingame.player.mF_Input, 3);
		Tap("drag 540 900 540 900");
		Assert.Equal(-3f, Ingame.player.mF_Input, 3);
		Tap("drag 900 900 800 900");
		Assert.Equal(0f, Ingame.player.mF_Input, 3);
	}

	[Fact]
	public void OnlyTwoCoinPopupsShowAtOnce()
	{
		Start();
		for(int i = 1; i <= 3; i++)
		{
			// Three popups are requested at once. The first two labels hold +1 and +2, and the
			// third request is expected to change neither.
			Ingame.SetCoinsPopUpLabel(Vector3.zero, i);
		}
		Assert.Equal("+1", Get<UILabel>("CoinPopup1").text);
		Assert.Equal("+2", Get<UILabel>("CoinPopup2").text);
	}

	[Fact]
	public void NoMoreThanTwoAnimalsAtOnce()
	{
		Start();
		// Thirty spawn requests still leave only two animals, each at x ±3.375. After six seconds
		// both are gone and the count is back to 0.
		for(int i = 0; i < 30; i++)
		{
			Ingame.SpawnAnimal();
		}
		Assert.Equal(2, Ingame.mI_AnimalCount);
		foreach(Animal animal in Object.FindObjectsOfType<Animal>())
		{
			Assert.Equal(3.375f, Mathf.Abs(animal.transform.position.x), 3);
		}
		Assert.Equal(2, Object.FindObjectsOfType<Animal>().Length);
		EngineLoop.RunSeconds(6f);
		Assert.Equal(0, Ingame.mI_AnimalCount);
		Assert.Empty(Object.FindObjectsOfType<Animal>());
	}

	[Fact]
	public void SetForcePushesLeftWhenTheRampIsShallowerThanTheAngle()
	{
		Start();
		Ball ball = Ingame.player;
		Ingame.SetForce(0f);
		// Per 0.02 s step, a slope at angle a with friction 0.1 gives 9.81·(sin a − 0.1·cos
		// a)·0.02. A ramp at 10°, below the angle of 20°, gives −step, and one at 30° gives +step.
		// With angle 0 the formula gives 9.81·(0 − 0.1)·0.02 = −0.981·0.02, the third case, so the
		// ramp at 350° is taken as above 0° and gets that value.
		float step = 9.81f * (Mathf.Sin(20f * Mathf.PI / 180f) - 0.1f * Mathf.Cos(20f * Mathf.PI / 180f)) * 0.02f;
		float[,] cases = { { 10f, 20f, -step }, { 30f, 20f, step }, { 350f, 0f, -0.981f * 0.02f } };
		for(int i = 0; i < 3; i++)
		{
			ball.currentSpeed = 0f;
			Ingame.enemy.transform.localEulerAngles = new Vector3(0f, 0f, cases[i, 0]);
			Ingame.SetForce(cases[i, 1]);
			Assert.Equal(cases[i, 2], ball.currentSpeed, 4);
			// finalSpeed is currentSpeed times the 0.02 step.
			Assert.Equal(cases[i, 2] * 0.02f, ball.finalSpeed, 6);
		}
	}

	[Fact]
	public void DayNightFadePlaysForwardThenBackEveryTwentyFivePoints()
	{
		Start();
		PlayTouch();
		Hold(true);
		Animation fade = Get<Animation>("Background");
		// There is no fade before 25 points. At 25.5 s the fade plays forward at speed 1, and
		// about 2 s later it holds at speed 0. Near 50 points it plays back at -1, then stops with
		// its speed reset to 1.
		EngineLoop.RunSeconds(24.5f);
		Assert.False(fade.isPlaying);
		EngineLoop.RunSeconds(1f);
		Assert.True(fade.isPlaying);
		Assert.Equal(1f, fade["DayNight"].speed);
		EngineLoop.RunSeconds(2.1f);
		Assert.Equal(0f, fade["DayNight"].speed);
		EngineLoop.RunSeconds(23f);
		Assert.Equal(-1f, fade["DayNight"].speed);
		EngineLoop.RunSeconds(2.1f);
		Assert.False(fade.isPlaying);
		Assert.Equal(1f, fade["DayNight"].speed);
	}

	[Fact]
	public void CatchingFruitPaysAndShowsACoin()
	{
		Start();
		PlayTouch();
		Hold(true);
		// After 3.7 s one fruit is out. Moving the ball onto it pays 5 coins, shows +5 at the
		// ball, starts the particles and despawns the fruit. The popup is gone 1.1 s later.
		EngineLoop.RunSeconds(3.7f);
		Fruits fruit = Assert.Single(Fruit());
		Ingame.player.transform.position = fruit.transform.position;
		EngineLoop.RunFrames(1);
		Assert.Equal(5, IngameManager.mI_Money);
		Assert.Equal("5", Text("GameWindow", "Money"));
		Assert.Equal("+5", Get<UILabel>("CoinPopup1").text);
		Assert.Equal(Ingame.player.transform.position, Host.FindActive("CoinPopup1").transform.position);
		Assert.True(Get<ParticleSystem>("FruitParticles").isPlaying);
		Assert.False(fruit.gameObject.activeSelf);
		EngineLoop.RunSeconds(1.1f);
		Assert.Null(Host.FindActive("CoinPopup1"));
	}

	[Fact]
	public void ReachingTheLevelsPointsOpensTheNextLevel()
	{
		Start();
		PlayTouch();
		Hold(true);
		// Level 1 ends at 10 points: LevelClearedforTouch becomes 2 and IsCompleted is set. The
		// completed window stays up about two seconds; it is still shown at 1.9 s and gone at 2.1
		// s.
		RunUntil(() => Shown(WINDOWSTYPES.LEVELCOMPLETED));
		Assert.Equal("10", Text("GameWindow", "Score"));
		Assert.Equal(2, PlayerPrefs.GetInt("LevelClearedforTouch"));
		Assert.True(GameWindow.IsCompleted);
		EngineLoop.RunSeconds(1.9f);
		Assert.True(Shown(WINDOWSTYPES.LEVELCOMPLETED));
		EngineLoop.RunSeconds(0.2f);
		Assert.False(Shown(WINDOWSTYPES.LEVELCOMPLETED));
	}

	[Fact]
	public void ReplayingALowerLevelKeepsTheProgress()
	{
		// Saved progress of 3 is not lowered by clearing level 1.
		PlayerPrefs.SetInt("LevelClearedforTouch", 3);
		Start();
		PlayTouch(1);
		Hold(true);
		RunUntil(() => Shown(WINDOWSTYPES.LEVELCOMPLETED));
		Assert.Equal(3, PlayerPrefs.GetInt("LevelClearedforTouch"));
	}

	[Fact]
	public void FallingIntoTheWaterEndsTheRoundAndSavesTheRecord()
	{
		Start();
		PlayTouch();
		Hold(true);
		// The round ends with 4 points. The splash plays, LoseThreshold is set again, the sound
		// source plays water_splash and the fruits are cleared. At 0.5 s the Chartboost and Game
		// Over log lines have appeared, but the lose window comes only at 1.5 s, with 4 as the
		// score, the saved easy record and the touch board's best.
		EngineLoop.RunSeconds(3.7f);
		Assert.Single(Fruit());
		Drop();
		Assert.True(Get<ParticleSystem>("Splash").isPlaying);
		Assert.True(Ingame.player.LoseThreshold);
		Assert.Equal("water_splash", Host.FindActive("SoundManager").GetComponents<AudioSource>()[1].clip.name);
		Assert.Empty(Fruit());
		EngineLoop.RunSeconds(0.5f);
		Assert.True(Logged("Chartboost"));
		Assert.Contains("Analytics screen: Game Over", Logs);
		Assert.False(Shown(WINDOWSTYPES.LOSE));
		EngineLoop.RunSeconds(1f);
		Assert.True(Shown(WINDOWSTYPES.LOSE));
		Assert.False(Shown(WINDOWSTYPES.GAME));
		Assert.Equal("4", Text("LoseWindow", "Score"));
		Assert.Equal("4", Text("LoseWindow", "HighScore"));
		Assert.Contains("\"HscoreEasy\":\"4\"", PlayerPrefs.GetString("gData"));
		Assert.Equal(4, Best("YOUR_TOUCH_LEADERBOARD_ID"));
	}

	[Fact]
	public void TyingTheRecordIsNoNewRecord()
	{
		// The easy record of 3 is only tied. The high score stays 3, nothing goes to the touch
		// board, and the normal record stays 1.
		Start(false, "{\"HscoreEasy\":\"3\",\"HscoreNormal\":\"1\"}");
		PlayTouch();
		Hold(true);
		RunUntil(() => IngameManager.mI_Score == 3);
		Lose();
		Assert.Equal("3", Text("LoseWindow", "HighScore"));
		Assert.Equal(-1, Best("YOUR_TOUCH_LEADERBOARD_ID"));
		Assert.Equal(1, Game.mI_HighScoreNormalMode);
	}
}
