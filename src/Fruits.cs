/*
 * Moves a pooled fruit along the ramp without physics. Each frame a downward ray looks for the
 * Ramp layer; while it hits, the fruit sits 0.5 above the hit point, slides by MovementVector per
 * second and spins by RotationVector per frame. After it leaves the ramp it drops 0.1 per frame
 * with its blur shown, and it returns to its pool below IngameManager.OffScreenPoint.
 */
using UnityEngine;

public class Fruits : GameEntity {

	public float RayLenght = 1f;
	public int mI_MoneyAmount;
	public float mF_Mass = 30f;
	public bool Colliding;
	public bool ignoreCollision;
	
	public float mF_GyroAmplifier = 1.0f;
	public float mF_TouchAmplifier = 1.0f;
	public float mF_Input;
	public bool LoseThreshold;

	private RaycastHit hit;
	public GameObject rayHitPosGO;
	public float currentSpeed;
	
	public float RotationSpeed; 
	public float MovementSpeed; 
	
	public float MovementVector; 
	public float RotationVector; 

	public GameObject mGO_Blur;

	private bool collided = false;
	private bool touchedPlat = false;
	private bool oneShoot;

	/// <summary>
	/// Called after the spawner positions the fruit; direction -1 or 1 sets the sign of slide and
	/// spin, and the flags reset because pooled fruits are reused.
	/// </summary>
	public void Initialize(float direction)
	{
		MovementVector = MovementSpeed * direction;
		RotationVector = RotationSpeed * direction;

		transform.localEulerAngles = Vector3.zero;
		ignoreCollision = false;
		collided = false;
		touchedPlat = false;
		oneShoot = false;
		Singleton<SoundManager>.GetInstance().PlaySound("fruit_falling", false);
	}

	public void Despawn()
	{
		Singleton<EntityManager>.GetInstance().Pools[mS_EntityKey].Despawn(gameObject);
	}


	public void Update(){

		// Despawn does not return here, so the rest of Update still runs this frame.
		if(transform.position.y <= IngameManager.OffScreenPoint.y) Despawn();

		if(Physics.Raycast(transform.position, -Vector3.up , out hit, RayLenght)){

			if(hit.transform != null){
				if(hit.transform.gameObject.layer == LayerMask.NameToLayer("Ramp")){
					Colliding =  true;
					touchedPlat = true;
				}else{
					Colliding =  false;
				}
			}else{
				Colliding =  false;
			}
			
		}else{
			Colliding =  false;
			
			// The falling sound plays once, on the first frame without a ray hit after the fruit
			// has touched the ramp.
			if(touchedPlat == true && oneShoot == false)
			{
				Singleton<SoundManager>.GetInstance().PlaySound("fruit_falling", false);
				oneShoot = true;
			}
		}

		Gravity(hit);
	}

	private void Gravity(RaycastHit info){
		
		float final_Ypos = transform.position.y;

		
		Vector3 tempPos = Vector3.zero;
		Vector3 tempRot = Vector3.zero;
		
		
		if(Colliding && !ignoreCollision){
			
			mGO_Blur.SetActive (false);
			final_Ypos = info.point.y +0.5f;
			tempPos.x = transform.position.x + (MovementVector * Time.deltaTime);
			
			tempPos.y = final_Ypos;
			
			tempRot = new Vector3(0, 0, transform.localEulerAngles.z + RotationVector);
			collided = true;
			
		}else{
			
			// The first frame off the ramp after a landing sets ignoreCollision, so later ray hits
			// no longer snap the fruit back onto the ramp.
			if(collided && !ignoreCollision){
				ignoreCollision = true;
			}
			
			mGO_Blur.SetActive (true);
			float jump = 0.1f;
			final_Ypos += -Mathf.Abs(jump);
			tempPos.x = transform.position.x;
			tempPos.y = final_Ypos;
		}
		
		
		tempPos.z = -1;
		
		transform.localEulerAngles = tempRot;
		transform.position = tempPos;
	}

	private void DrawDebugRay(){
		Debug.DrawRay(transform.position, -Vector3.up * RayLenght , Color.blue);
	}

}
