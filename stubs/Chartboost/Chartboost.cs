// Stand-in for the Chartboost ad service, which is not rebuilt: an interstitial is only logged.
using UnityEngine;

namespace ChartboostSDK
{
	public static class Chartboost
	{
		public static void ShowInterstitial(string location)
		{
			Debug.Log("Chartboost: an interstitial would show at " + location);
		}
	}
}

public class ChartboostGame
{
	public static readonly ChartboostGame Instance = new ChartboostGame();

	public void ChartboostShowAds()
	{
		ChartboostSDK.Chartboost.ShowInterstitial("Default");
	}
}
