/*
 * Runs a play session. Initialize resets player and ramp, shows the game window and starts timers
 * for score, fruit and animal spawns. EndGame cancels them, clears both fruit pools, raises the
 * static game-over event and shows ads half a second later. SetForce turns a ramp angle into a
 * signed speed change for the ball.
 */
using UnityEngine;
using System.Collections;

public class IngameManager : Singleton<IngameManager> {
	
	public Ball player;
	public Ramp enemy;
	public GameObject shadow;
	
	public float mF_Force;

	public WobbleInput _input;
	
	public GameObject TouchAgents;
	
	public bool isPlaying = false;
	
	
	public delegate void ChangeDayNightFade( int score );
	/// <summary>
	/// Raised with the new score every second from ScoreTweek; FadeBackgrounds uses it to time its
	/// fades.
	/// </summary>
	public static event ChangeDayNightFade OnChangeDayNightFade;
	
	public delegate void OnGameEndedDelegates();
	public static event OnGameEndedDelegates OnGameOverEvents;
	
	
	public delegate void PlayAgain();
	/// <summary>
	/// Invoked at the end of Initialize, after the player and ramp are reset.
	/// </summary>
	public PlayAgain OnPlayAgain;
	
	public static int mI_Score = 0;
	public static int mI_Money;
	
	public INPUT_TYPE myInput;
	
	public Vector3[] spawnPoints;
	
	
	public static Vector3 OffScreenPoint;
	
	public Texture2D loseTexture;
	public CoinPopup coin_01,coin_02;
	
	public ParticleSystem FruitParticles;
	public Transform RespawnClouds,limitClouds;
	
	
	private bool oncecheck = false;

	public static bool TouchInput;

	protected IngameManager(){}
	
	void Awake() {
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		

		// Spawn points are 35% and 65% across the view and 10% above its top, so spawnPoints needs
		// at least two entries.
		Vector3 screenspawn = Camera.main.ViewportToWorldPoint(new Vector3(0.35f,1.1f));
		screenspawn.z = 0;
		spawnPoints[0] = screenspawn;
		
		screenspawn =  Camera.main.ViewportToWorldPoint(new Vector3(0.65f, 1.1f));
		screenspawn.z = 0;
		spawnPoints[1] = screenspawn;
		
		
		
		// Fruits despawn once their y drops below this point, 30% below the bottom of the view.
		OffScreenPoint = Camera.main.ViewportToWorldPoint(new Vector3(0,-0.3f,0));
		OffScreenPoint.z = 0;
	}
	
	public void SetForce(float angle){
		
		// Slope force per unit mass is 9.81 times sin(angle) minus friction times cos(angle); at
		// 30 degrees with friction 0.2 this is 9.81 * (0.5 - 0.173) ≈ 3.2.
		float rad = Mathf.Deg2Rad * angle;
		
		float mass = player.mF_Mass * 9.81f;
		float par = mass * Mathf.Sin(rad);
		float perp = mass * Mathf.Cos(rad);
		float normal = perp;
		float finalFriction = enemy.mF_Friction * normal;
		float playerNew = par - finalFriction;
		
		playerNew = playerNew / player.mF_Mass;
		
		
		float enemyRot = enemy.transform.localEulerAngles.z;
		
		Debug.LogWarning("---------------------------------------");
		
		// Tilts read as 325 to 360 are mapped onto -35 to 0 so they compare with the signed angle.
		if(enemyRot > 35 || enemyRot < -35)
		{
			Debug.Log("Stop here");
			enemyRot = Math2D.Map(enemyRot, 325f, 360f, -35f,0);
		}
		
		if(enemyRot - angle < 0 ){
			playerNew = -Mathf.Abs(playerNew);
			Debug.Log("Final Movement LEFT");
		}else{
			playerNew = Mathf.Abs(playerNew);
			Debug.Log ("Final Movement RIGHT" );
		}
		
		// The first call after each start keeps the sign on an even draw from 0 to 999 and flips
		// it otherwise; EndGame clears oncecheck.
		if(!oncecheck)
		{
			if(Random.Range(0,1000)%2==0)
			{
				player.AddSpeed(playerNew);
			}
			else
			{
				player.AddSpeed(-playerNew);
			}
			
			Debug.Log("playernew=");
			oncecheck=true;
		}
		else
		{
			player.AddSpeed(playerNew);
		}
	}
	
	public void Initialize() {
		SetGameAgentsState(true);
		
		mI_Score = 0;
		
		isPlaying = true;
		player.transform.position = new Vector3(0f,3.555f,0f);
		player.mF_Input = 0;
		player.currentSpeed = 0;
		player.finalSpeed = 0;
		player.LoseThreshold = false;
		player.Colliding = true;
		enemy.transform.localEulerAngles = Vector3.zero;
		
		if(myInput == INPUT_TYPE.TOUCH){
			Debug.Log("INPUT IS TOUCH");
			_input.gameObject.SetActive(true);
			
		}else {
			Debug.Log ("INPUT IS SENSOR");
			_input.gameObject.SetActive(false);
		}
		
		Singleton<WindowManager>.GetInstance().ShowWindow(WINDOWSTYPES.GAME);
		
		
		// Score ticks every second from 1 s, fruit every 5 s from 3.5 s, animals every 5 s from 5
		// s.
		InvokeRepeating("ScoreTweek",1, 1f);
		InvokeRepeating("SpawnFruit", 3.5f, 5f);
		InvokeRepeating ("SpawnAnimal", 5f, 5f);
		
		if(OnPlayAgain != null)
		{
			OnPlayAgain();
		}
	}
	
	public void SetGameAgentsState(bool state){
		
		shadow.SetActive(state);
		player.gameObject.SetActive(state);
		enemy.gameObject.SetActive(state);
	}
	
	public void EndGame(){
		isPlaying = false;
		
		
		CancelInvoke();
		Singleton<EntityManager>.GetInstance().Pools["Fruit_Banana"].DespawnAll();
		Singleton<EntityManager>.GetInstance().Pools["Fruit_Watermelon"].DespawnAll();
		
		OnGameOverEvents();
		
		oncecheck = false;
		
		StartCoroutine( "DisplayAds");
		
		
		
	}
	
	IEnumerator DisplayAds() {
		
		yield return new WaitForSeconds (0.5f);
		
		ChartboostGame.Instance.ChartboostShowAds();
		Singleton<GameManager>.GetInstance().LogScreen("Game Over");
	}
	
	
	
	private void ScoreTweek(){
		
		mI_Score ++;
		GameWindow.UpdateScore(mI_Score);
		
		if(OnChangeDayNightFade != null){
			OnChangeDayNightFade(mI_Score);
		}
	}
	
	private void SpawnFruit(){
		string key = "Fruit_Banana";
		
		// Range(0,4) gives 0 to 3, so one fruit in four is a watermelon; a 0 from Range(0,2) picks
		// the right point with direction 1.
		if(Random.Range(0,4) == 0){
			key = "Fruit_Watermelon";
		}
		
		Fruits newFruit = Singleton<EntityManager>.GetInstance().Pools[key].Spawn().GetComponent<Fruits>();
		
		Vector3 startPos = spawnPoints[0];
		float dir = -1;
		
		if(Random.Range(0,2) == 0){
			startPos = spawnPoints[1];
			dir = 1;
			
		}
		
		newFruit.transform.position = startPos;
		newFruit.Initialize(dir);
	}
	
	public void AddMoney(int amount)
	{
		mI_Money += amount;
		
		GameWindow.UpdateMoney(mI_Money);     
	}
	
	public void SetCoinsPopUpLabel(Vector3 spawnPosition, int amount)
	{
		// If both coin popups are showing, the amount is not displayed.
		if (coin_01.gameObject.activeInHierarchy == false)
		{
			coin_01.Initialize (amount, spawnPosition);
		} 
		else if (coin_02.gameObject.activeInHierarchy == false)  
		{
			coin_02.Initialize (amount, spawnPosition);
		} 
	}
	
	public void SetFruitParticles(Vector3 position)
	{
		position.z = FruitParticles.transform.position.z;
		FruitParticles.transform.position = position;
		FruitParticles.Stop();
		FruitParticles.Clear();
		FruitParticles.time = 0f;
		FruitParticles.Play();
	}
	
	public int mI_AnimalCount;
	public Animal[] mA_Animals;
	
	public void SpawnAnimal()
	{
		// At most two animals at once; picking an active animal skips this tick, and mA_Animals
		// needs four entries.
		if(mI_AnimalCount >= 2)
		{
			return;	
		}
		
		int selection = Random.Range(0,4) ;
		
		if(mA_Animals[selection].isActive)
		{
			return;	
		}
		else
		{
			mA_Animals[selection].Initialize();
			
			mI_AnimalCount ++;
		}
		
	}
	
	public void DespawnAnimal()
	{
		mI_AnimalCount --;
		
		// The count is clamped so extra despawn calls do not leave it below zero.
		if(mI_AnimalCount < 0)
		{
			mI_AnimalCount = 0;
		}
	}
}
