using UnityEngine;

/// <summary>
/// A window the WindowManager shows and hides by its type.
/// </summary>
public class WindowBase : MonoBehaviour {

	public WINDOWSTYPES myWindowType;

	public virtual void Initialize()
	{
	}

	public virtual void OnEnter()
	{
	}

	public virtual void OnExit()
	{
	}

	public virtual void Close()
	{
		Singleton<WindowManager>.GetInstance().HideWindow(myWindowType);
	}
}
