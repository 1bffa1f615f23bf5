using UnityEngine;
 
#if UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;
#endif
public class GameCenter : Singleton<GameCenter>
{
	public string TOUCH_ID 	= "EASY";
	public string SENSOR_ID 	= "NORMAL";
	
	protected GameCenter(){}

	public void Initialize()
	{
	}

	public void ProcessAuthentication (bool success) {
		if (success) {
			Debug.Log ("GAMECENTER: Authenticated");
		} 
		else
			Debug.Log ("GAMECENTER: Failed to authenticate");
	}

	public void PostScore(string leaderboardID){

		if (Social.localUser.authenticated) {

			long finalScore = IngameManager.mI_Score;

			Debug.Log(string.Format("Posting score {0} to Leaderboard {1}", finalScore.ToString(), leaderboardID));

			Social.ReportScore(finalScore, leaderboardID, PostScoreCB);
		}else
		{
			Debug.LogWarning("GAMECENTER: User hasn't been authenticated (POST SCORE)");
			Social.localUser.Authenticate(ProcessAuthentication);
		}
	}

	public void PostScoreCB(bool success){
		if (success) {
			Debug.Log ("GAMECENTER: Post Score Success");
		}
		else
			Debug.LogWarning ("GAMECENTER: Post Score FAIL");
	}

	public void SeeLeaderboards(){

		if (Social.localUser.authenticated) {
			Social.ShowLeaderboardUI();
		}else
		{
			Debug.LogWarning("GAMECENTER: User hasn't been authenticated (SEE LEADERBOARD)");
			Social.localUser.Authenticate(ProcessAuthentication);
		}
	}

}
