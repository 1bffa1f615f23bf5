using UnityEngine;

/// <summary>
/// The player's ball. It rides the ramp as a fruit does, is pushed by IngameManager.SetForce with
/// the tilt the player gives, falls once off the ramp and catches the fruit it touches.
/// </summary>
public class Ball : GameEntity {

	public float RayLenght = 1f;
	public float mF_Mass = 30f;
	public bool Colliding;

	public float mF_GyroAmplifier = 1.0f;
	public float mF_TouchAmplifier = 1.0f;
	public float mF_Input;
	public bool LoseThreshold;

	private RaycastHit hit;
	public float currentSpeed;
	public float finalSpeed;

	public SpriteRenderer myRenderer;

	/// <summary>
	/// A drag adds its horizontal delta, a push its force, each times the touch amplifier.
	/// </summary>
	public void InputMovement(Vector2 delta)
	{
		InputMovement(delta.x);
	}

	public void InputMovement(float force)
	{
		mF_Input += force * mF_TouchAmplifier;
	}

	/// <summary>
	/// Adds an acceleration for one physics step; finalSpeed is the step along x it gives.
	/// </summary>
	public void AddSpeed(float speed)
	{
		currentSpeed += speed * Time.fixedDeltaTime;
		finalSpeed = currentSpeed * Time.fixedDeltaTime;
	}

	/// <summary>
	/// Called by the DeathField: the ball stops where it fell until the next round.
	/// </summary>
	public void LoseGravity()
	{
		LoseThreshold = true;
	}

	public void ChangeSprite(Sprite newSprite)
	{
		if (newSprite == null)
		{
			return;
		}

		myRenderer.sprite = newSprite;
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();

		if(!Singleton<IngameManager>.GetInstance().isPlaying || LoseThreshold)
		{
			return;
		}

		Colliding = Physics.Raycast(transform.position, -Vector3.up, out hit, RayLenght)
			&& hit.transform.gameObject.layer == LayerMask.NameToLayer("Ramp");

		Vector3 tempPos = transform.position;

		if(Colliding)
		{
			if(Singleton<IngameManager>.GetInstance().myInput == INPUT_TYPE.SENSOR)
			{
				mF_Input = Input.acceleration.x * mF_GyroAmplifier;
			}
			Singleton<IngameManager>.GetInstance().SetForce(mF_Input);
			// Rides 0.5 units above the ramp hit point, as a fruit does.
			tempPos.y = hit.point.y + 0.5f;
		}
		else
		{
			tempPos.y -= 0.1f;
		}

		tempPos.x += finalSpeed;
		transform.position = tempPos;
	}

	void OnTriggerEnter(Collider other)
	{
		Fruits fruit = other.GetComponent<Fruits>();
		if(fruit == null)
		{
			return;
		}

		Singleton<IngameManager>.GetInstance().AddMoney(fruit.mI_MoneyAmount);
		Singleton<IngameManager>.GetInstance().SetCoinsPopUpLabel(fruit.transform.position, fruit.mI_MoneyAmount);
		Singleton<IngameManager>.GetInstance().SetFruitParticles(fruit.transform.position);
		fruit.Despawn();
	}
}
