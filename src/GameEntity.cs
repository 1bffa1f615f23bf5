/*
 * Entity that advances its state machine once per physics step using the fixed timestep. The
 * property setter discards values, so subclasses assign stateMachine directly.
 */
using UnityEngine;


public class GameEntity : BaseEntity {
	
	protected internal FSM stateMachine;
	//Properties
	public FSM FINITE_STATE_MACHINE  
	{
		get{
			return stateMachine;
		}set
		{}
	}

	public virtual void FixedUpdate()
	{
		if(stateMachine != null)
		{
			stateMachine.CustomUpdate(Time.fixedDeltaTime);
		}
	}
	
}
