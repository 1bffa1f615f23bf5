/*
 * Trigger volume that ends the run when an object named Player on the Over layer enters it. It
 * replays the splash effect at the player's x, stops the ball, ends the game and plays a sound,
 * then shows the lose window 1.5 seconds later.
 */
using UnityEngine;

public class DeathField : MonoBehaviour {

	public ParticleSystem splashEffect;
	
	void Awake(){
		splashEffect.Stop();
	}

	void OnTriggerEnter(Collider other){
		if(other.gameObject.layer == LayerMask.NameToLayer("Over") && other.name == "Player"){

			Debug.LogWarning("YOU DIED");
			Vector3 pos = splashEffect.transform.position;
			pos.x = other.transform.position.x;
			pos.y= 0f;
			// Stop, Clear and resetting time make the splash restart from its first frame, even if
			// an earlier splash is still playing.
			splashEffect.Stop();
			splashEffect.Clear();
			splashEffect.transform.localPosition = pos;
			splashEffect.time = 0;
			splashEffect.Play();

			other.gameObject.GetComponent<Ball>().LoseGravity();
		
			Singleton<IngameManager>.GetInstance().EndGame();

			Singleton<SoundManager>.GetInstance().PlaySound("water_splash", false);

			Invoke("ShowEndScreen", 1.5f);
		}else{
			Debug.LogWarning("ANOTHER THING TOUCHED ME");
		}
	}

	/// <summary>
	/// Runs through Invoke after the splash has had time to play, and replaces any level-completed
	/// window with the lose window.
	/// </summary>
	void ShowEndScreen(){
		splashEffect.Stop();
		Singleton<WindowManager>.GetInstance().ShowWindow(WINDOWSTYPES.LOSE);
		Singleton<WindowManager>.GetInstance().HideWindow(WINDOWSTYPES.LEVELCOMPLETED);
	}
}
