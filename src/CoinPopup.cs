using UnityEngine;

/// <summary>
/// Shows "+amount" where a fruit was caught, then hides itself to be used again.
/// </summary>
public class CoinPopup : MonoBehaviour {

	public UILabel mL_Amount;
	public float mF_ShowTime = 1f;

	public void Initialize(int amount, Vector3 position)
	{
		mL_Amount.text = "+" + amount;
		transform.position = position;
		gameObject.SetActive(true);
		Invoke("Hide", mF_ShowTime);
	}

	void Hide()
	{
		gameObject.SetActive(false);
	}
}
