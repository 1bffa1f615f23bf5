/// <summary>
/// A state that FSM drives, keyed by its STATE id.
/// </summary>
public class State {

	public int STATE;

	public virtual void Enter()
	{
	}

	public virtual void Execute(float delta)
	{
	}

	public virtual void Exit()
	{
	}
}
