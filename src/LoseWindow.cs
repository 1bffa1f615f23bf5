/*
 * Runs the end-of-round screen. OnEnter copies the round's score and money from IngameManager,
 * updates the high score kept for the current input mode, saves, stops the game agents and
 * schedules a screenshot. The other public methods are button handlers for retry, menus, store,
 * sound, leaderboard and sharing. Sharing reads the texture the screenshot coroutine leaves on
 * IngameManager, and canShare blocks it until that coroutine has finished. OpenStore and OnEnter
 * share WindowManager's OpenFromGame flag, so coming back from the store does not process the
 * round a second time.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Runtime.InteropServices;

public class LoseWindow : WindowBase {
	public UILabel HighScore;
	public UILabel Score;
	public UILabel Money;
	public UnityEngine.GameObject LevelCompleted;
	public UIButton SettingsButtonButton;
	public UI2DSprite SettingsButton;

	/// <summary>
	/// Set when this round beats the stored record; OnExit clears it so the next round starts
	/// false.
	/// </summary>
	private bool IsHighScore = false;
	private int ActualHighScoreNormal=0;
	private int ActualHighScoreEasy = 0;

	/// <summary>
	/// False from OnEnter until TakeScreenshot has filled the texture.
	/// </summary>
	private bool canShare = false;
	
	//texture used for screenshot
	private int IT;
	/// <summary>
	/// "__Internal" binds to native functions linked into the app itself, as done on iOS.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void _TAG_ShareTextWithImage(string iosPath, string message);
	[DllImport("__Internal")]
	private static extern void _TAG_ShareSimpleText(string message);
	public override void Initialize ()
	{
		base.Initialize ();
		gameObject.SetActive (false);
	}

	public override void OnEnter ()
	{
		base.OnEnter ();

		//in case we come from the store we need to update our points but not the window info, otherwise the user would lose points
		if (Singleton<WindowManager>.GetInstance().OpenFromGame)
		{
			Singleton<WindowManager>.GetInstance().OpenFromGame=false;
			return;
		}

		Score.text = (IngameManager.mI_Score).ToString();
		Money.text = (IngameManager.mI_Money).ToString();
		// This comes after the flag check, so the game window is hidden only on a real end of
		// round.
		Singleton<WindowManager>.GetInstance ().HideWindow (WINDOWSTYPES.GAME);
		
		// SENSOR rounds update the normal-mode record and every other mode updates the easy-mode
		// record. Example: with a record of 120, a score of 150 sets the record to 150 and
		// IsHighScore to true; a score of 90 leaves 120 shown.
		if (Singleton<IngameManager>.GetInstance().myInput == INPUT_TYPE.SENSOR)
		{
			if(IngameManager.mI_Score > Singleton<GameManager>.GetInstance ().mI_HighScoreNormalMode)
			{
				Singleton<GameManager>.GetInstance().mI_HighScoreNormalMode = IngameManager.mI_Score;
				IsHighScore = true;
				ActualHighScoreNormal = Singleton<GameManager>.GetInstance ().mI_HighScoreNormalMode;
			}
			HighScore.text = (Singleton<GameManager>.GetInstance().mI_HighScoreNormalMode).ToString();
		}
		else
		{
			if(IngameManager.mI_Score > Singleton<GameManager>.GetInstance ().mI_HighScoreEasyMode)
			{
				Singleton<GameManager>.GetInstance().mI_HighScoreEasyMode = IngameManager.mI_Score;
				IsHighScore = true;
				ActualHighScoreEasy = Singleton<GameManager>.GetInstance ().mI_HighScoreEasyMode;
			}
			HighScore.text = (Singleton<GameManager>.GetInstance().mI_HighScoreEasyMode).ToString();
		}

		// Reports only when IsHighScore is true.
		UpdateScoreToServices(IsHighScore);
		Singleton<GameManager>.GetInstance().SaveData();
		Singleton<IngameManager>.GetInstance().SetGameAgentsState( false );

		if(Singleton<GameManager>.GetInstance().Audio)
		{
				Singleton<SoundManager>.GetInstance().SetMusicVolume( 40f );
		}

		// The sound button's sprites follow the current audio setting; Settings repeats this after
		// toggling.
		if(Singleton<GameManager>.GetInstance().Audio)
		{
			SettingsButton.sprite2D = Singleton<WindowManager>.GetInstance().Sprite_AudioOn;
			SettingsButtonButton.normalSprite = "sound_on_button";
			SettingsButtonButton.hoverSprite = "sound_on_button";
			SettingsButtonButton.pressedSprite = "sound_on_button";
		}
		else
		{
			SettingsButton.sprite2D = Singleton<WindowManager>.GetInstance().Sprite_AudioOff;
			SettingsButtonButton.normalSprite = "sound_off_button";
			SettingsButtonButton.hoverSprite = "sound_off_button";
			SettingsButtonButton.pressedSprite = "sound_off_button";
		}

		//screenshot takement after all is updated, it's the best moment to take it now
		Invoke( "ScreenShot", 0.5f );
		// Cleared right after scheduling, so Share stays off for at least the 0.5 s delay plus the
		// capture.
		canShare = false;
	}

	public void ShowSelectLevel()
	{
		// Shows the completion banner only when GameWindow flagged a finished level, and clears
		// the flag either way so the banner does not come back on the next visit.
		if(GameWindow.IsCompleted)
		{
			LevelCompleted.SetActive(true);
			GameWindow.IsCompleted = false;
		}
		else
		{
			LevelCompleted.SetActive(false);
			GameWindow.IsCompleted = false;
		}
	}

	private void ScreenShot()
	{
		// Started by name so the delayed Invoke can reach it.
		StartCoroutine("TakeScreenshot");
	}

	private void UpdateScoreToServices( bool HighScore )
	{
		if(HighScore)
		{
			Singleton<GameManager>.GetInstance().UpdateScoreToServices( HighScore );
		}
	}

	public void OpenStore()
	{
		// Set before the shop opens, so this window's OnEnter skips recomputing the round when it
		// is shown again.
		Singleton<WindowManager>.GetInstance().OpenFromGame=true;
		Singleton<WindowManager>.GetInstance().ShowWindow( WINDOWSTYPES.SHOP );
	    Singleton<WindowManager>.GetInstance().HideWindow( myWindowType );
	    Singleton<GameManager>.GetInstance().LogScreen( "Cart Menu" );
	}

	//Screenshot taken using a texture and ReadPixels, better to turncate pictures.
	IEnumerator TakeScreenshot()
	{
		// ReadPixels copies from the frame being rendered, so waiting for the end of frame
		// captures the finished screen, this window included.
		yield return new WaitForEndOfFrame();

		Application.CaptureScreenshot("loseTexture.png");

		// A new full-screen texture on every capture, so the last one is released first. At 4 bytes
		// per pixel, 1080×1920 is about 8.3 MB.
		Destroy(Singleton<IngameManager>.GetInstance().loseTexture);
		Singleton<IngameManager>.GetInstance().loseTexture = new Texture2D(Screen.width, Screen.height);
		// Copies the whole screen starting at the bottom-left corner; Apply uploads the pixels so
		// the texture can be encoded later.
		Singleton<IngameManager>.GetInstance().loseTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		Singleton<IngameManager>.GetInstance().loseTexture.Apply();
		Debug.Log("Screenshot taked");
		canShare = true;
	}



	public override void OnExit ()
	{
		base.OnExit ();
		IsHighScore = false;
	}

	public void Settings()
	{
		Singleton<GameManager>.GetInstance().TurnAudio();

		if(Singleton<GameManager>.GetInstance().Audio)
		{
			SettingsButton.sprite2D = Singleton<WindowManager>.GetInstance().Sprite_AudioOn;
			SettingsButtonButton.normalSprite = "sound_on_button";
			SettingsButtonButton.hoverSprite = "sound_on_button";
			SettingsButtonButton.pressedSprite = "sound_on_button";
		}
		else
		{
			SettingsButton.sprite2D = Singleton<WindowManager>.GetInstance().Sprite_AudioOff;
			SettingsButtonButton.normalSprite = "sound_off_button";
			SettingsButtonButton.hoverSprite = "sound_off_button";
			SettingsButtonButton.pressedSprite = "sound_off_button";
		}
	}

	public void Retry()
	{
		Singleton<IngameManager>.GetInstance().Initialize();
		// Uses this round's IsHighScore before Close, so a new record is reported again on retry.
		UpdateScoreToServices(IsHighScore);
		Close();

		// Logs the screen under the mode: SENSOR as normal, TOUCH as easy.
		if (Singleton<IngameManager>.GetInstance().myInput == INPUT_TYPE.SENSOR)
			Singleton<GameManager>.GetInstance().LogScreen("Normal Mode");
		else if (Singleton<IngameManager>.GetInstance().myInput == INPUT_TYPE.TOUCH)
			Singleton<GameManager>.GetInstance().LogScreen("Easy Mode");
	}

	public void MainMenu()
	{
		Singleton<WindowManager>.GetInstance().HideWindow( myWindowType );
		Singleton<WindowManager>.GetInstance().HideWindow( WINDOWSTYPES.GAME );
		Singleton<WindowManager>.GetInstance().ShowWindow( WINDOWSTYPES.MAIN );
		Singleton<GameManager>.GetInstance().LogScreen( "Main Menu" );
	}
	
	public void ShowLeaderBoard()
	{
		Singleton<GameManager>.GetInstance().ShowLeaderboard();
	}
	public void PostScore()
	{
		Singleton<GameManager>.GetInstance().PostScore( IngameManager.mI_Score );
	}

	/**
	 * ios/android call on:
 	*
 	* Get a cross platform path to the texture we just saved, and share it via the platform's share interface. Note that these
 	* share calls return immediatly and don't provide any statistics about wheter the share accctually went ok or not
 	*/
	public void iosShare()
	{
		Debug.Log("IOS social share");
		// Encodes the screenshot texture on every call and overwrites the same file in
		// persistentDataPath before handing its path to the native share.
		byte[] bytes = Singleton<IngameManager>.GetInstance().loseTexture.EncodeToPNG();
		var path = Application.persistentDataPath + "/loseTexture.png" ;
		System.IO.File.WriteAllBytes(path, bytes);

		string mensaje = "Hey, Wobble Wobble 2 it's a pretty cool game! Can you beat my score?\n";

		_TAG_ShareTextWithImage(path, mensaje);
	}
	
	public void androidShare()
	{
		// Builds an ACTION_SEND intent that carries the screenshot file as a stream and a text
		// message, typed image/png, and starts it from Unity's current activity; the numbered logs
		// mark each step reached.
		Debug.Log("Android Social Share");
		Debug.Log("1");
		// Encode texture into PNG
		byte[] bytes = Singleton<IngameManager>.GetInstance().loseTexture.EncodeToPNG();
		Debug.Log("2");
		var path = Application.persistentDataPath + "/LoseTexture.png" ;
		Debug.Log("3");
		System.IO.File.WriteAllBytes(path, bytes);
		Debug.Log("4");

		//Create intent for action send
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		Debug.Log("5");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		Debug.Log("6");
		//set action
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		Debug.Log("7");
		//set uri
		AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
		Debug.Log("8");
		AndroidJavaClass fileClass = new AndroidJavaClass("java.io.File");
		Debug.Log("9");

		AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", path);
		Debug.Log("10");
		// Uri.fromFile turns the saved file into a file URI for the EXTRA_STREAM extra.
		AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
		Debug.Log("11");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
		Debug.Log("12");
		//put text extra
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Hey, Wobble Wobble 2 it's a pretty cool game! Can you beat my score?\n" +
		                                     " https://play.google.com/store/apps/details?id=com.lanbezo.shapeout");
		Debug.Log("13");
		//set the type
		intentObject.Call<AndroidJavaObject>("setType", "image/png");
		Debug.Log("14");

		// Asks Java whether the file exists; the stream extra is put again only in that case.
		bool fileExist = fileObject.Call<bool>("exists");

		Debug.Log("15");
		Debug.Log("File exist : "+fileExist);
		if(fileExist)
		{
			Debug.Log("16");
			intentObject.Call<AndroidJavaObject>("putExtra",intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			Debug.Log("17");
		}
		Debug.Log("18");
		//get the current activity
		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		Debug.Log("19");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		Debug.Log("20");
		//start the activity by sending the intent data
		currentActivity.Call("startActivity", intentObject);
		Debug.Log("21");
		
	}


	public void Share()
	{
		// Nothing is shared until the screenshot is ready; this path always uses the Android
		// share.
		if(!canShare)
			return;

		androidShare();
	}

	public void SeeRepetition()
	{

	}

	public void ShareRepetition()
	{

	}

	public void LevelMenu()
	{
		// Goes back to the level list for the current input mode; any other mode does nothing.
		if(Singleton<IngameManager>.GetInstance().myInput == INPUT_TYPE.TOUCH)
		{
			Singleton<WindowManager>.GetInstance().HideWindow( WINDOWSTYPES.GAME );
			Singleton<WindowManager>.GetInstance().HideWindow( WINDOWSTYPES.LOSE );
			Singleton<WindowManager>.GetInstance().ShowWindow(WINDOWSTYPES.LEVELTOUCH);
		}
		else if(Singleton<IngameManager>.GetInstance().myInput == INPUT_TYPE.SENSOR)
		{
			Singleton<WindowManager>.GetInstance().HideWindow( WINDOWSTYPES.GAME );
			Singleton<WindowManager>.GetInstance().HideWindow( WINDOWSTYPES.LOSE );
			Singleton<WindowManager>.GetInstance().ShowWindow(WINDOWSTYPES.LEVELACCELERATION);
		}
	}
}
