/*
 * Moves an animal along x at mF_Speed from just off one side of the view (viewport x -0.1 or 1.1)
 * toward the other, with the side chosen at random. Once past the far edge it deactivates and
 * reports to IngameManager.
 */
using UnityEngine;

/// <summary>
/// Crosses the screen once from a random side, then hides until IngameManager spawns it again.
/// </summary>
public class Animal : GameEntity {

	public float mF_Speed = 2f;

	private float mF_Direction;
	private float mF_EndX;

	public void Initialize()
	{
		float left = Camera.main.ViewportToWorldPoint(new Vector3(-0.1f, 0)).x;
		float right = Camera.main.ViewportToWorldPoint(new Vector3(1.1f, 0)).x;

		mF_Direction = 1f;
		if(Random.Range(0, 2) == 0)
		{
			mF_Direction = -1f;
		}

		Vector3 pos = transform.position;
		pos.x = mF_Direction > 0 ? left : right;
		mF_EndX = mF_Direction > 0 ? right : left;
		transform.position = pos;

		isActive = true;
		gameObject.SetActive(true);
	}

	void Update()
	{
		Vector3 pos = transform.position;
		pos.x += mF_Direction * mF_Speed * Time.deltaTime;
		transform.position = pos;

		// The product is zero or more once x reaches the end in the direction of travel. Heading
		// left to -7, x = -7.1 gives (-0.1)(-1) = 0.1.
		if((pos.x - mF_EndX) * mF_Direction >= 0)
		{
			isActive = false;
			gameObject.SetActive(false);
			Singleton<IngameManager>.GetInstance().DespawnAnimal();
		}
	}
}
