// Stand-in for NGUI's TweenPosition: while it plays it moves its object's localPosition from `from`
// to `to` over `duration`, then stops and calls what is wired to onFinished.
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
	public Vector3 from;
	public Vector3 to;
	public float duration = 1f;
	public System.Action onFinished;

	private float mF_Factor;
	private bool mB_Playing;

	public void ResetToBeginning()
	{
		mF_Factor = 0f;
		transform.localPosition = from;
	}

	public void PlayForward()
	{
		enabled = true;
		mB_Playing = true;
	}

	void Update()
	{
		if(!mB_Playing)
		{
			return;
		}
		mF_Factor = Mathf.Min(1f, mF_Factor + Time.deltaTime / duration);
		transform.localPosition = from + (to - from) * mF_Factor;
		if(mF_Factor >= 1f)
		{
			mB_Playing = false;
			if(onFinished != null)
			{
				onFinished();
			}
		}
	}
}
