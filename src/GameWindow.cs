/*
 * Shows the in-game score and money, and detects when a level is finished. Initialize copies the
 * two inspector labels into static fields, so the static UpdateScore and UpdateMoney can write to
 * them from anywhere; Initialize must run before either is called. Each frame, Update reads the
 * score back from its label and compares it with Levelpoint and levelid, which PregameWindow sets
 * when a level is chosen. On a match it raises the stored unlock progress for the current input
 * mode, opens the completed window for two seconds and sets IsCompleted for LoseWindow to read.
 */
using UnityEngine;
using System.Collections;

public class GameWindow : WindowBase {
	//Idealy there'd be a struct defined in ingame manager with all the UI elements needed in game
	public static UILabel ScoreLabel = null;
	public static UILabel MoneyLabel = null;
	public UILabel labelScore;
	public UILabel labelMoney;

	/// <summary>
	/// Set here when a level completes and cleared by LoseWindow.ShowSelectLevel.
	/// </summary>
	public static bool IsCompleted = false;
	public static int Levelpoint;
	public static int levelid;
	public override void Initialize ()
	{
		base.Initialize ();
		ScoreLabel = labelScore;
		MoneyLabel = labelMoney;
		gameObject.SetActive (false);
	}
	
	public override void OnEnter ()
	{
		base.OnEnter ();
		
		ScoreLabel.text = "0";
		MoneyLabel.text = IngameManager.mI_Money.ToString ();
		// Music plays at 70 during a round; LoseWindow lowers it to 40.
		if (Singleton<GameManager>.GetInstance().Audio)
		Singleton<SoundManager>.GetInstance().SetMusicVolume (70f);
	}
	
	public override void OnExit ()
	{
		base.OnExit ();
	}

	public static void UpdateScore (int score)
	{
		ScoreLabel.text = score.ToString ();
	}

	public static void UpdateMoney (int money)
	{
		MoneyLabel.text = money.ToString ();
	}

	void Update()
	{
		if (!Singleton<WindowManager>.GetInstance().IsActive(WINDOWSTYPES.LEVELCOMPLETED))
		{
			if (Singleton<IngameManager>.GetInstance().myInput == INPUT_TYPE.TOUCH)
			{
				// The label is the only score source read here, and completion needs exact
				// equality: with Levelpoint 10, a score going 9 then 11 never matches.
				int score = int.Parse (ScoreLabel.text);
				if ( score == Levelpoint)
				{
					print ("Levelcompleted");
					// Progress only moves when the finished level is the furthest unlocked one.
					// Example: stored 3, levelid 3 and selectedlevelforTouch 3 give temp 4, which
					// is saved since 3 < 4; replaying level 2 leaves the stored 3 alone.
					if (PlayerPrefs.GetInt ("LevelClearedforTouch", 1) == levelid)
					{
						int temp = PregameWindow.selectedlevelforTouch + 1;
						if (PlayerPrefs.GetInt ("LevelClearedforTouch", 1) < temp)
						PlayerPrefs.SetInt ("LevelClearedforTouch", temp);
					}

					Singleton<WindowManager>.GetInstance().ShowWindow (WINDOWSTYPES.LEVELCOMPLETED);
					StartCoroutine (GotoMainMenu());
					IsCompleted = true;
				}
			}
			else if (Singleton<IngameManager>.GetInstance().myInput == INPUT_TYPE.SENSOR)
			{
				int score = int.Parse (ScoreLabel.text);
				if (score == Levelpoint)
				{
					print ("Levelcompleted");
					if (PlayerPrefs.GetInt ("LevelClearedforTilt", 1) == levelid)
					{
						int temp = PregameWindow.selectedlevelforTilt + 1;
						print (temp);
						if (PlayerPrefs.GetInt ("LevelClearedforTilt", 1) < temp)
						PlayerPrefs.SetInt ("LevelClearedforTilt", temp);	
					}

					Singleton<WindowManager>.GetInstance().ShowWindow (WINDOWSTYPES.LEVELCOMPLETED);
					StartCoroutine (GotoMainMenu());
					IsCompleted = true;
				}
				print (PlayerPrefs.GetInt ("LevelClearedforTilt", 1));
			}
		}
	}


	
	/// <summary>
	/// Waits two seconds, then hides only the completed window; the game window stays as it is.
	/// </summary>
	IEnumerator GotoMainMenu()
	{
		yield return new WaitForSeconds (2);
		Singleton<WindowManager>.GetInstance().HideWindow (WINDOWSTYPES.LEVELCOMPLETED);

	}
}
