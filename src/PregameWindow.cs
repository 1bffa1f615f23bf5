/*
 * Handles the choice of control mode and level before a round. The tap handlers set
 * IngameManager's input mode and switch to the level list for that mode. Every frame, Update
 * refreshes each entry of Levels from the stored unlock progress and copies that progress into
 * selectedlevelforTouch or selectedlevelforTilt for GameWindow. The two LevelSelection methods,
 * called by Level, store the level's target score and id in GameWindow's statics and parse its
 * value string into TValue or AValue.
 */
using UnityEngine;

public class PregameWindow : WindowBase {

	public GameObject[] Levels;
	/// <summary>
	/// Parsed level values for touch and tilt levels; each is 0 when its string does not parse.
	/// </summary>
	public static float TValue;
	public static float AValue;
	
	/// <summary>
	/// Copies of the stored unlock progress, refreshed every frame by Update; GameWindow adds one
	/// to them when a level is cleared.
	/// </summary>
	public static  int selectedlevelforTouch;
	public static int selectedlevelforTilt;
	/// <summary>
	/// The screen entered last: 2 is the tilt level list, 1 the touch level list, 0 after a mode is
	/// confirmed.
	/// </summary>
	static int ScreenNum;

	public static bool IslevelClick = true;

	public override void Initialize ()
	{
		base.Initialize ();
		gameObject.SetActive (false);
	}
	
	public override void OnEnter ()
	{
		base.OnEnter ();
	}
	
	public override void OnExit ()
	{
		base.OnExit ();
	}
	
	private enum ControlType
	{
		TOUCH	= 1,
		SENSOR	= 0
	};

	public void TapToStartAcceleration()
	{
		Singleton<IngameManager>.GetInstance().myInput = INPUT_TYPE.SENSOR;
		print(Singleton<IngameManager>.GetInstance().myInput);
		Singleton<WindowManager>.GetInstance ().HideWindow(myWindowType);
		Singleton<WindowManager>.GetInstance ().HideWindow (WINDOWSTYPES.ACCELERATION);
		Singleton<WindowManager>.GetInstance ().ShowWindow (WINDOWSTYPES.LEVELACCELERATION);
		ScreenNum = 2;
	}
	public void TapToStartTouch()
	{
		Singleton<IngameManager>.GetInstance().myInput = INPUT_TYPE.TOUCH;
		Singleton<WindowManager>.GetInstance ().HideWindow(myWindowType);
		Singleton<WindowManager>.GetInstance ().HideWindow(WINDOWSTYPES.TOUCH);
		Singleton<WindowManager>.GetInstance ().ShowWindow (WINDOWSTYPES.LEVELTOUCH);
		ScreenNum = 1;
	}
	
	public void UseAccelerometer()
	{
		Singleton<IngameManager>.GetInstance().myInput = INPUT_TYPE.SENSOR;
		Confirm();
		Singleton<GameManager>.GetInstance().LogScreen("Normal Mode");
		ScreenNum = 0;
	}
	
	public void UseTouchInput()
	{
		Singleton<IngameManager>.GetInstance().myInput = INPUT_TYPE.TOUCH;
		Confirm();
		Singleton<GameManager>.GetInstance().LogScreen("Easy Mode");
		ScreenNum = 0;
	}

	public void Confirm()
	{
		// The Use methods set the input mode before calling this, so IngameManager initializes
		// with the chosen mode.
		Singleton<WindowManager>.GetInstance().HideWindow(myWindowType);
		Singleton<IngameManager>.GetInstance().Initialize();
	}

	void Update()
	{

		// Entries past the stored progress get the first sprite with child 1 hidden; the rest get
		// the other sprite with child 1 shown. Example: stored 3 with five entries marks indexes
		// 0–2 (levels 1–3) one way and indexes 3–4 the other.
		if (Singleton<IngameManager>.GetInstance().myInput == INPUT_TYPE.TOUCH)
		{
			for(int i=0;i<Levels.Length;i++)
			{
				if(i+1 > PlayerPrefs.GetInt("LevelClearedforTouch", 1))
				{
					Levels[i].GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("LockedLevel");
					Levels[i].GetComponent<Transform>().GetChild(1).gameObject.SetActive(false);
				}
				else
				{
						
					Levels[i].GetComponent<UI2DSprite>().sprite2D = Resources.Load<Sprite>("UnlockLevel");
					Levels[i].GetComponent<Transform>().GetChild(1).gameObject.SetActive(true);
				}
			}	
			selectedlevelforTouch = PlayerPrefs.GetInt("LevelClearedforTouch", 1);
		}
		else if(Singleton<IngameManager>.GetInstance().myInput == INPUT_TYPE.SENSOR)
		{
			for (int i = 0; i < Levels.Length; i++)
			{
				if (i + 1 > PlayerPrefs.GetInt ("LevelClearedforTilt", 1))
				{
					Levels [i].GetComponent<UI2DSprite> ().sprite2D = Resources.Load<Sprite> ("LockedLevel");
					Levels [i].GetComponent<Transform> ().GetChild (1).gameObject.SetActive (false);
				}
				else
				{

					Levels [i].GetComponent<UI2DSprite> ().sprite2D = Resources.Load<Sprite> ("UnlockLevel");
					Levels [i].GetComponent<Transform> ().GetChild (1).gameObject.SetActive (true);
				}
			}
			selectedlevelforTilt = PlayerPrefs.GetInt ("LevelClearedforTilt", 1);
		}
	}

	public void LevelSelectionTouch(int levelid,int points,string value)
	{
		Singleton<WindowManager>.GetInstance ().ShowWindow (WINDOWSTYPES.TOUCH);		
		// GameWindow.Update compares the score with this value to detect completion.
		GameWindow.Levelpoint = points;
		GameWindow.levelid = levelid;
		Singleton<IngameManager>.GetInstance ().myInput = INPUT_TYPE.TOUCH;
		// If parsing fails, TValue becomes 0. The value is written with a dot whatever the
		// device culture.
		float.TryParse (value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out TValue);
		print (TValue);
	}

	/// <summary>
	/// Tilt counterpart of LevelSelectionTouch; it opens the acceleration window and parses into
	/// AValue the same way.
	/// </summary>
	public void LevelSelectionAcceleration(int levelId,int Points,string Value)
	{
		Singleton<WindowManager>.GetInstance ().ShowWindow (WINDOWSTYPES.ACCELERATION);
		GameWindow.Levelpoint = Points;
		GameWindow.levelid = levelId;
		Singleton<IngameManager>.GetInstance ().myInput = INPUT_TYPE.SENSOR;
		float.TryParse (Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out AValue);

	}

}
