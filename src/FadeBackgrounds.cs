/*
 * Plays a background fade animation each time the score reaches the next multiple of
 * mF_ScoreTrigger, alternating between a forward pass and a reverse pass. Scores arrive through
 * IngameManager's static day/night event. Game over and play again reset the threshold, and play
 * again also restores the transparent white sprite and forward speed.
 */
using UnityEngine;

public class FadeBackgrounds : MonoBehaviour {


	private Animation m_Animation;
	private SpriteRenderer sprite;

	public float mF_ScoreTrigger = 25f;

	private bool mB_EndedAnimationState;
	private bool mB_AnimationIsActive;

	private float mF_ScoreSum;

	private Color initialState = new Color(1,1,1,0);

	// Use this for initialization
	public void Start () {

		m_Animation =  gameObject.GetComponent<Animation>();
		sprite = gameObject.GetComponent<SpriteRenderer>();

		m_Animation.Stop();

		mB_EndedAnimationState = false;
		
		// Next score that triggers a fade; with the default 25, fades fire at 25, 50, 75 and so
		// on.
		mF_ScoreSum = mF_ScoreTrigger;
		
		IngameManager.OnChangeDayNightFade += ActivateFade;
		IngameManager.OnGameOverEvents += OnGameOver;
		Singleton<IngameManager>.GetInstance().OnPlayAgain += OnPlayAgain;

		sprite.color = initialState;
	}

	public void OnGameOver(){
		mF_ScoreSum = mF_ScoreTrigger;
	}

	public void OnPlayAgain(){

		mF_ScoreSum = mF_ScoreTrigger;
		CancelInvoke();
		m_Animation.Stop();
		mB_EndedAnimationState = false;
		mB_AnimationIsActive = false;
		sprite.color = initialState;
		m_Animation[m_Animation.clip.name].speed = 1;
	}


	public void ActivateFade( int score )
	{
		if(score >= mF_ScoreSum )
		{
			if(mB_AnimationIsActive == false)
			{
				Debug.Log("Score se trigea, entra animacion");
				// A finished forward pass leaves mB_EndedAnimationState true, so this pass runs
				// the clip at speed -1 in reverse.
				if(mB_EndedAnimationState == true)
				{
					m_Animation[m_Animation.clip.name].speed = -1;
				}
				m_Animation.Play();
				mB_AnimationIsActive = true;
				// OnEndAnimation is scheduled for the clip's length; mB_AnimationIsActive blocks
				// new triggers until then.
				Invoke("OnEndAnimation", m_Animation.clip.length);




				mF_ScoreSum += mF_ScoreTrigger;
			}
			else
			{
				Debug.LogWarning("Trying to play fade Background animation again!, this is not allowed.");
			}
			
		}
		
	}

	public void OnEndAnimation()
	{
		if(mB_EndedAnimationState == true)
		{
			mB_EndedAnimationState = false;
			m_Animation.Stop();
			m_Animation[m_Animation.clip.name].speed = 1;

		}
		else
		{
			mB_EndedAnimationState = true;
			// Speed 0 holds the clip at its end so the faded state stays until the next trigger
			// reverses it.
			m_Animation[m_Animation.clip.name].speed = 0;
		}
		
		mB_AnimationIsActive = false; 
	}
}
