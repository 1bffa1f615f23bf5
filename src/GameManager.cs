using UnityEngine;
using System;
using ChartboostSDK;
using MiniJSON;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
#if UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;
#endif

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class GameManager : Singleton<GameManager> {

	public int mI_HighScoreNormalMode;
	public int mI_HighScoreEasyMode;
	public GoogleAnalyticsV3 GAV3;
	public string IOS_TouchLeaderboardID;
	public string IOS_SensorLeaderboardID;
	public GameCenter _gameCenter;
    public SpriteRenderer BgSprite;

    private Dictionary<string, bool> mD_UnlockedItems = new Dictionary<string, bool>();

	public bool Audio = true;
	private string ballKey = "normal";
	private string rampKey = "ramp_wood";

	private int tScore;
	private bool postScoreW;
	private bool getScoreW;

	protected GameManager(){}
	void Awake()
	{
		Singleton<GameManager>.GetInstance().Initialize();
	}
	public void Initialize()
	{

		Debug.Log("Started GM");
		LoadData();

		LoadProgress();

		Input.gyro.enabled = true;
		
		Singleton<WindowManager>.GetInstance().Initialize();
		Singleton<WindowManager>.GetInstance().ShowWindow(WINDOWSTYPES.MAIN);
		
		Singleton<EntityManager>.GetInstance().Initialize();
		Singleton<SoundManager>.GetInstance().InitInstance();
		Singleton<GameCenter>.GetInstance().Initialize();

        CalcRes();

		Singleton<GameManager>.GetInstance().LogScreen("Main Menu Screen");

		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate ();

		Authenticate();

		Singleton<SoundManager>.GetInstance ().SetMusicVolume (40);
		Singleton<SoundManager>.GetInstance ().SetSoundVolume (85);
		Singleton<SoundManager>.GetInstance().PlayMusic("mTheme", true);
		if(Audio == false) {
			Singleton<SoundManager>.GetInstance ().SetMusicVolume (0);
			Singleton<SoundManager>.GetInstance ().SetSoundVolume (0);
		}




	}

	private void Authenticate(){
		PlayGamesPlatform.Instance.Authenticate(success => {
			if(success){
				
				Debug.Log("Login Sucess");
			}else{
				Debug.Log("Login failed");
			}
		});
	}

	
	
	public void LogScreen(string ScreenName){
		print ("LogScreen:\t" + ScreenName);
		GAV3.LogScreen(new AppViewHitBuilder().SetScreenName(ScreenName));
	}
	
	public void ShowLeaderboards(){
		if (Social.localUser.authenticated) {
			PlayGamesPlatform.Instance.ShowLeaderboardUI();
		}else{
			Authenticate();
		}
	}
	
	public void ShowLeaderboard(){
		
		if(Singleton<IngameManager>.GetInstance().myInput == INPUT_TYPE.TOUCH){
			((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_TOUCH_LEADERBOARD_ID");
		}else{
			((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_SENSOR_LEADERBOARD_ID");
		}
	}
	
	public void UpdateScoreToServices(bool HighScore){ 
		
		if(Singleton<IngameManager>.GetInstance().myInput == INPUT_TYPE.TOUCH){
			if(Social.localUser.authenticated){
				Social.ReportScore(Singleton<GameManager>.GetInstance().mI_HighScoreEasyMode, "YOUR_TOUCH_LEADERBOARD_ID", (success) => {
					if( success){
						Debug.Log("Update Score Success");
					}else{
						Debug.Log("Update Score Fail");
					}
				});
			}
			
		}else{
			if(Social.localUser.authenticated){
				Social.ReportScore(Singleton<GameManager>.GetInstance().mI_HighScoreNormalMode, "YOUR_SENSOR_LEADERBOARD_ID", (success) => {
					if( success){
						Debug.Log("Update Score Success");
					}else{
						Debug.Log("Update Score Fail");
					}
				});
			}
			
		}
		
	}

    // Ajustes para IPHONE X
    private void CalcRes()
    {
        int height = Screen.height;
        int width = Screen.width;

        Debug.Log("Device Resolution Width  = "+width);
        Debug.Log("Device Resolution Height = "+height);

        float heightInUnits = Camera.main.orthographicSize * 2;
        float widthInUnits = heightInUnits / height * width;

        float spriteWidth = BgSprite.sprite.bounds.size.x;
        float spriteHeight = BgSprite.sprite.bounds.size.y;

        Vector3 tempScale = Vector3.one;
        tempScale.x = widthInUnits / spriteWidth;
        tempScale.y = heightInUnits / spriteHeight;
        tempScale.z = 1;

        BgSprite.transform.localScale = tempScale;
    }


	private void LoadData()
	{
		string data = PlayerPrefs.GetString ("gData");

		if (string.IsNullOrEmpty (data)) {
			return;
		}

		Dictionary<string, object> dict = Json.Deserialize (data) as Dictionary<string, object>;
		
		System.Object value = null;

		if(dict.TryGetValue("HscoreNormal", out value))
		{
			mI_HighScoreNormalMode = int.Parse(value.ToString());
		}
		if(dict.TryGetValue("HscoreEasy", out value))
		{
			mI_HighScoreEasyMode = int.Parse(value.ToString());
		}
		if(dict.TryGetValue("iMoney", out value))
		{
			IngameManager.mI_Money = int.Parse(value.ToString());
		}
		if(dict.TryGetValue ("Ball", out value)) {
			ballKey = value.ToString ();
		}
		if(dict.TryGetValue ("Ramp", out value)) {
			rampKey = value.ToString ();
		}
		if(dict.TryGetValue ("Audio", out value)) {
			if (value.ToString ().ToLower () != "true") {
				Audio = false;
			}

		}

	}

	public void SaveData()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();

		dict.Add ("HscoreNormal", mI_HighScoreNormalMode.ToString ());
		dict.Add                ("HscoreEasy", mI_HighScoreEasyMode.ToString ());
		dict.Add                ("iMoney", IngameManager.mI_Money.ToString ());
		dict.Add                ("Ball", ballKey);
		dict.Add                ("Ramp", rampKey);
		dict.Add                ("Audio", Audio.ToString ());
		
		string data = Json.Serialize (dict);
		
		PlayerPrefs.SetString ("gData", data);
	}



	public void SetBallKey(string key)
	{
		ballKey = key;
		SaveData ();
	}

	public void SetRampKey(string key) {
		rampKey = key;
		SaveData ();
	}

	public string GetBall () {
		return ballKey;
	}

	public string GetRamp () {
		return rampKey;
	}

	private void LoadProgress()
	{
		mD_UnlockedItems = new Dictionary<string, bool>();
		
		string data = PlayerPrefs.GetString ("Items");
		
		if (string.IsNullOrEmpty (data)) {
			data = "{\"normal\":\"true\",\"ice\":\"false\",\"green\":\"false\",\"party\":\"false\",\"candy\":\"false\",\"water\":\"false\",\"jungle\":\"false\",\"red\":\"false\",\"orange\":\"false\",\"premium\":\"false\",\"ramp_wood\":\"true\",\"ramp_dirt\":\"false\",\"ramp_ice\":\"false\",\"ramp_stone\":\"false\" }";
		}


		
		Dictionary<string, object> dict = Json.Deserialize (data) as Dictionary<string, object>;
		
		
		foreach(KeyValuePair<string, object> kvp in dict) {
			string key = kvp.Key;
			string boolvalue = kvp.Value.ToString ().ToLower ();
			bool unlocked = false;
			if (boolvalue == "true") {
				unlocked = true;
			} 


			
			mD_UnlockedItems.Add(key, unlocked);
		}
			

	}
	
	public void SaveProgress()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		
		foreach(KeyValuePair<string, bool> kvp in mD_UnlockedItems)
		{
			dict.Add(kvp.Key, kvp.Value.ToString().ToLower());	
		}
		
		string data = Json.Serialize(dict);
		
		PlayerPrefs.SetString("Items", data);	
	}
	
	public bool IsItemUnlocked(string key)
	{
		if(mD_UnlockedItems.Count <= 0)
		{
			Debug.LogError("mD_UnlockedItems isnt initialized");	
		}
        
        if(mD_UnlockedItems.ContainsKey(key))
        {
		    return mD_UnlockedItems[key];
        }
        else
        {
            return false;
        }
	}
	
	public void UnlockItem(string key)
	{
		if(mD_UnlockedItems.ContainsKey(key) == true)
		{
			mD_UnlockedItems[key] = true;
			SaveProgress();
		}
		else
		{
			Debug.LogError("Key (" + key + ") isnt in the dictionary");	
		}
	}

	public void TurnAudio () {
		Audio = !Audio;
		if (Audio) {
			Singleton<SoundManager>.GetInstance ().SetMusicVolume (40);
			Singleton<SoundManager>.GetInstance ().SetSoundVolume (85);
		} else {
			Singleton<SoundManager>.GetInstance().SetMusicVolume (0);
			Singleton<SoundManager>.GetInstance ().SetSoundVolume (0);
		}
		SaveData ();
	}



	// ANALYTICS
	
	public void AnalyticsEvent(string _eventType, string _action, string label, long val)
	{
	}
	
	public void SeeLeaderboards(){
	}

	// ---------------- IOS CENTER

	private void AuthenticateCB(bool success){

		if (Social.localUser.authenticated) {
			Debug.Log ("AUTHENTICATE LOCAL USER SUCCESFUL");
			
			string userID = Social.localUser.id;
			
			Debug.Log ("User id -> " + userID);
			
			if(postScoreW){
				PostScore(tScore);
			}else if(getScoreW){
				GetScores();
			}
			
		} else {
			Debug.Log ("Authenticate local user Failed :(");
		}
		
		
		if (success) {
			Debug.Log ("AUTHENTICATE SUCCESFUL");
		} else {
			Debug.Log ("Authentica Failed :(");
		}
	}

	public void PostScore(int score)
	{
		if (Social.localUser.authenticated == false) {
			postScoreW = true;
			tScore = score;
			Social.localUser.Authenticate (AuthenticateCB);
		}else{
			postScoreW = false;
			string scoreID = IOS_SensorLeaderboardID;
			if(Singleton<IngameManager>.GetInstance().myInput == INPUT_TYPE.TOUCH){
				scoreID = IOS_TouchLeaderboardID;
			}
			Social.ReportScore (score, scoreID, ScoreCB);
		}
	}
	
	private void ScoreCB(bool status)
	{
		if (status) {
			Debug.Log ("Score Post Sucessful");
		}else{
			Debug.Log ("Score Post FAILED ***");
		}
	}
	
	
	public void GetScores () {
		if (Social.localUser.authenticated == false) {
			getScoreW = true;
			Social.localUser.Authenticate (AuthenticateCB);
		}else{
			getScoreW = false;
			string scoreID = IOS_SensorLeaderboardID;
			if(Singleton<IngameManager>.GetInstance().myInput == INPUT_TYPE.TOUCH){
				scoreID = IOS_TouchLeaderboardID;
			}
			
			
			Social.LoadScores(scoreID, GetScoresCB);
		}
	}
	
	void GetScoresCB (IScore[] scores)
	{
		
	}
}
