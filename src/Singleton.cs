using UnityEngine;

/// <summary>
/// The scene's one object of T, found when first asked and again after it is destroyed; made on a
/// new GameObject when the scene has none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static T mC_Instance;

	public static T GetInstance()
	{
		if(mC_Instance == null)
		{
			mC_Instance = (T)FindObjectOfType(typeof(T));
			if(mC_Instance == null)
			{
				mC_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
		}
		return mC_Instance;
	}
}
