/*
 * Each drag on this touch agent adds Speed times the player's touch amplifier to the player's
 * input.
 */
using UnityEngine;

public class InputAgents : GameEntity {

	


	public float Speed = 1.0f;
	public float Amplifier = 1.0f;
	
	void Start () {
		Amplifier = Singleton<IngameManager>.GetInstance().player.mF_TouchAmplifier;
	}


	public override void OnDragged(Vector3 dragPos){
		Singleton<IngameManager>.GetInstance().player.mF_Input += Speed * Amplifier;
		base.OnDragged(dragPos);
	}

}
