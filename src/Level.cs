/*
 * One button in a level list, holding its number, target points and a value string. Start picks
 * its sprite and shows or hides its child at index 1, based on the unlock progress stored for the
 * current input mode. The two click handlers act only while that child is active: they pass the
 * level data to PregameWindow and close the matching list window.
 */
using UnityEngine;

public class Level : MonoBehaviour {

	public int LevelID;
	public int Points;
	public string Value;

	// Use this for initialization
	void Start () {

		// Child index 1 is the marker that both click handlers test.
		GameObject LockLevel = gameObject.GetComponent<Transform> ().GetChild (1).gameObject;

		if (Singleton<IngameManager>.GetInstance().myInput == INPUT_TYPE.TOUCH)
		{
			// The stored progress defaults to 1 when nothing has been saved yet.
			if (PlayerPrefs.GetInt ("LevelClearedforTouch", 1) >= LevelID)
			{
				gameObject.GetComponent<UI2DSprite> ().sprite2D = Resources.Load<Sprite> ("LockedLevel");
				LockLevel.SetActive (false);
			}
			else
			{
				
				gameObject.GetComponent<UI2DSprite> ().sprite2D = Resources.Load<Sprite> ("UnlockLevel");
				LockLevel.SetActive (true);
			}
		}
		else if (Singleton<IngameManager>.GetInstance().myInput == INPUT_TYPE.SENSOR)
		{
			if (PlayerPrefs.GetInt ("LevelClearedforTilt", 1) >= LevelID)
			{
				gameObject.GetComponent<UI2DSprite> ().sprite2D = Resources.Load<Sprite> ("LockedLevel");
				LockLevel.SetActive (false);
			}
			else
			{
				gameObject.GetComponent<UI2DSprite> ().sprite2D = Resources.Load<Sprite> ("UnlockLevel");
				LockLevel.SetActive (true);
			}
		}
	
	}
	
	public void OnclickEvent()
	{

		PregameWindow winPre = GameObject.FindObjectOfType<PregameWindow>();
		GameObject lockLevelS = gameObject.GetComponent<Transform> ().GetChild (1).gameObject;

		if (lockLevelS.activeInHierarchy)
		{
			// PregameWindow turns these into GameWindow's target score and level id, plus a parsed
			// float.
			winPre.LevelSelectionTouch (LevelID, Points, Value);
			Singleton<WindowManager>.GetInstance ().HideWindow (WINDOWSTYPES.LEVELTOUCH);
		}

	}

	public void OnclickEventforTilt()
	{
		
		PregameWindow winPre = GameObject.FindObjectOfType<PregameWindow> ();
		GameObject lockLevelS = gameObject.GetComponent<Transform> ().GetChild (1).gameObject;
		
		if (lockLevelS.activeInHierarchy)
		{
			winPre.LevelSelectionAcceleration (LevelID, Points, Value);
			Singleton<WindowManager>.GetInstance().HideWindow (WINDOWSTYPES.LEVELACCELERATION);
		}
		
	}

}
