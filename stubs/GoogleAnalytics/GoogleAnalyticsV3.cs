// Stand-in for the Google Analytics plug-in, a service that is not rebuilt: LogScreen logs the
// screen's name.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogScreen(AppViewHitBuilder builder)
	{
		Debug.Log("Analytics screen: " + builder.GetScreenName());
	}
}

public class AppViewHitBuilder
{
	private string mS_ScreenName;

	public AppViewHitBuilder SetScreenName(string screenName)
	{
		mS_ScreenName = screenName;
		return this;
	}

	public string GetScreenName()
	{
		return mS_ScreenName;
	}
}
