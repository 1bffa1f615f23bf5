/*
 * Finds windows by a linear search of mA_Windows, where the first window with the asked type wins.
 * ShowWindow activates before OnEnter and HideWindow calls OnExit before deactivating, so both
 * hooks run while the window is active. GetWindow gives null for a type not in the array.
 */
using UnityEngine;

/// <summary>
/// Holds the scene's windows, one a type, and shows or hides them by type.
/// </summary>
public class WindowManager : Singleton<WindowManager> {

	public WindowBase[] mA_Windows;
	public Sprite Sprite_AudioOn;
	public Sprite Sprite_AudioOff;
	public bool OpenFromGame;

	/// <summary>
	/// Nearly 3.6 units of world space, so one pixel is about 0.0025 units. A child placed 400
	/// pixels right of the UI root sits about 1.0 unit right in the world.
	/// </summary>
	protected WindowManager(){}

	public void Initialize()
	{
		for(int i = 0; i < mA_Windows.Length; i++)
		{
			mA_Windows[i].Initialize();
		}
	}

	public void ShowWindow(WINDOWSTYPES type)
	{
		WindowBase window = GetWindow(type);
		window.gameObject.SetActive(true);
		window.OnEnter();
	}

	public void HideWindow(WINDOWSTYPES type)
	{
		WindowBase window = GetWindow(type);
		window.OnExit();
		window.gameObject.SetActive(false);
	}

	public bool IsActive(WINDOWSTYPES type)
	{
		return GetWindow(type).gameObject.activeSelf;
	}

	WindowBase GetWindow(WINDOWSTYPES type)
	{
		foreach(WindowBase window in mA_Windows)
		{
			if(window.myWindowType == type)
			{
				return window;
			}
		}
		return null;
	}
}
