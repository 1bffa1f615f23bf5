/*
 * Rocks the object back and forth around its z axis while a round plays. It reverses after a
 * random MinRot–MaxRot seconds or when the tilt gets too large, and picks a new random speed on
 * each reversal.
 */
using UnityEngine;

public class Ramp : MonoBehaviour {

	public float MaxRot,MinRot;
	private float tempTime;
	private Vector3 rotDir;
	private float rotSpeed = 0;
	public TweenRotation myTween;
	public float MinimumRange;
	public float MaximumRange;
	public float RotationRange;
	public SpriteRenderer myRenderer;
	public float mF_Friction = 0.2f;
	public float mF_Speed = 5.0f;

	public void Start()
	{
		rotSpeed = Random.Range (20f, 40f);
	}
	void FixedUpdate()
	{
		if (Singleton<IngameManager>.GetInstance ().isPlaying)
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed step. rotDir starts at zero, so
			// nothing turns until the first switchDir.
			transform.Rotate (rotDir * Time.deltaTime * rotSpeed);
			
			if (tempTime < Time.time)
			{
				switchDir ();
			}
			// rotation.z is a quaternion component, sin(angle/2), so 0.3 stands for about 35
			// degrees either way.
			if (transform.rotation.z > 0.3f || transform.rotation.z < -0.3f)
			{
				switchDir ();
			}
		}
	}
	
	void switchDir()
	{
		// From the starting zero vector the else branch runs, giving forward.
		if (rotDir == Vector3.forward)
		{
			rotDir = -Vector3.forward;
		}
		else
		{
			rotDir = Vector3.forward;
		}
		
		tempTime = Time.time + Random.Range(MinRot,MaxRot);
		rotSpeed = Random.Range (10f,40f);
	}

	public void ChangeSprite(Sprite newSprite)
	{
		// A null sprite keeps the current one.
		if (newSprite == null) 
		{
			return;
		}
		
		myRenderer.sprite = newSprite;
	}
	
	public void ChangeTween()
	{
		
	}

}
