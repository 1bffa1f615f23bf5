/*
 * Base for the game tests. Each test object resets the engine and the game's static state, points
 * Application.persistentDataPath at its own temporary folder, seeds Random and collects every
 * logged message. Dispose unhooks the log, resets the engine again and deletes the folder. Because
 * that state is static, the assembly attribute turns off parallel test runs. The helpers build the
 * scene with optional saved data, send commands through Host, read windows, labels and leaderboard
 * bests back, and play rounds to a loss. Recorder is a social platform that tests can set on
 * Social.Active to see which reports and loads were made.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly List<string> Logs = new List<string>();
	/// <summary>
	/// The GUID part gives each test object a folder of its own.
	/// </summary>
	protected readonly string Folder = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		EngineLoop.EchoLog = false;
		Directory.CreateDirectory(Folder);
		Application.persistentDataPath = Folder;
		EngineLoop.Reset();
		IngameManager.mI_Score = 0;
		IngameManager.mI_Money = 0;
		GameWindow.IsCompleted = false;
		GameWindow.Levelpoint = 0;
		GameWindow.levelid = 0;
		PregameWindow.selectedlevelforTouch = 0;
		PregameWindow.selectedlevelforTilt = 0;
		// These two private static events are nulled by reflection so that handlers added in
		// earlier tests are dropped.
		foreach(string name in new[] { "OnChangeDayNightFade", "OnGameOverEvents" })
		{
			typeof(IngameManager).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}
		// A fixed seed makes the game's random choices repeat from run to run.
		UnityEngine.Random.InitState(11);
		Application.logMessageReceived += Collect;
	}

	/// <summary>
	/// Keeps only the message text; the stack trace and log type are dropped.
	/// </summary>
	void Collect(string condition, string stackTrace, LogType type)
	{
		Logs.Add(condition);
	}

	public void Dispose()
	{
		Application.logMessageReceived -= Collect;
		EngineLoop.Reset();
		Directory.Delete(Folder, true);
	}

	protected static IngameManager Ingame { get { return IngameManager.GetInstance(); } }
	protected static GameManager Game { get { return GameManager.GetInstance(); } }

	/// <summary>
	/// Saved data goes into PlayerPrefs before the scene is built, so start-up can read it. One
	/// frame then runs before the test goes on.
	/// </summary>
	protected static void Start(bool strips = false, string savedData = null, string items = null)
	{
		if(savedData != null)
		{
			PlayerPrefs.SetString("gData", savedData);
		}
		if(items != null)
		{
			PlayerPrefs.SetString("Items", items);
		}
		GameScene.Build(strips);
		EngineLoop.RunFrames(1);
	}

	protected static void Tap(string command)
	{
		// Any non-null result from Host.Execute fails the test.
		Assert.Null(Host.Execute(command));
	}

	protected static bool Shown(WINDOWSTYPES type)
	{
		return WindowManager.GetInstance().IsActive(type);
	}

	protected static T Get<T>(string name)
	{
		return Host.FindActive(name).GetComponent<T>();
	}

	protected static string Text(string window, string label)
	{
		return Host.FindActive(window).GetComponentsInChildren<UILabel>().First(l => l.name == label).text;
	}

	/// <summary>
	/// Gives the first score's value, or -1 when the board has none. The callback must run before
	/// LoadScores returns; otherwise -1 comes back as well.
	/// </summary>
	protected static long Best(string board)
	{
		long best = -1;
		Social.LoadScores(board, scores => best = scores.Length == 0 ? -1 : scores[0].value);
		return best;
	}

	/// <summary>
	/// Taps from the main menu through the pregame and touch-level windows into a touch round at
	/// the given level.
	/// </summary>
	protected static void PlayTouch(int level = 1)
	{
		Tap("tap MainWindow Play");
		Tap("tap PregameWindow TapToStartTouch");
		Tap("tap TouchLevel" + level + " OnclickEvent");
		Tap("tap TouchPanel UseTouchInput");
	}

	protected static void Hold(bool hold)
	{
		// Tests set this to true to keep a round going while time runs, and Drop clears it.
		Ingame.player.LoseThreshold = hold;
	}

	/// <summary>
	/// Lets go of the ball off the ramp's end and runs until it reaches the water.
	/// </summary>
	protected static void Drop()
	{
		Hold(false);
		Ingame.player.transform.position = new Vector3(4f, 3.5f, 0f);
		// Runs at most 200 frames, after which the round must have ended.
		for(int i = 0; i < 200 && Ingame.isPlaying; i++)
		{
			EngineLoop.RunFrames(1);
		}
		Assert.False(Ingame.isPlaying);
	}

	protected static void Lose()
	{
		Drop();
		// The lose window appears some time after the round ends, so 1.5 s more are run before
		// checking for it.
		EngineLoop.RunSeconds(1.5f);
		Assert.True(Shown(WINDOWSTYPES.LOSE));
	}

	protected bool Logged(string start)
	{
		// Matches by prefix, for messages whose ending varies.
		return Logs.Any(l => l.StartsWith(start));
	}
}

/// <summary>
/// A social platform that records what it is asked, signed out until asked to sign in.
/// </summary>
public class Recorder : ISocialPlatform, ILocalUser
{
	/// <summary>
	/// Entries read "report &lt;board&gt; &lt;score&gt;" or "load &lt;board&gt;", in call order.
	/// </summary>
	public readonly List<string> Calls = new List<string>();

	public ILocalUser localUser { get { return this; } }
	/// <summary>
	/// Starts false and becomes true only through Authenticate.
	/// </summary>
	public bool authenticated { get; set; }
	public string id { get { return "me"; } }
	public string userName { get { return "me"; } }

	public void Authenticate(Action<bool> callback)
	{
		authenticated = true;
		callback(true);
	}

	public void ReportScore(long score, string board, Action<bool> callback)
	{
		Calls.Add("report " + board + " " + score);
		callback(true);
	}

	public void LoadScores(string board, Action<IScore[]> callback)
	{
		Calls.Add("load " + board);
		// Always returns an empty list, so Best on this platform gives -1.
		callback(new IScore[0]);
	}

	public void ShowLeaderboardUI()
	{
	}
}
