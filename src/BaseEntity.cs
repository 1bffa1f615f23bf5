/*
 * Base MonoBehaviour for entities. It holds an active flag, a key, an ID and a group ID, and has
 * empty virtual input and message hooks that subclasses override.
 */
using UnityEngine;

public class BaseEntity : MonoBehaviour {
	
	public bool	isActive = false;
	public string	mS_EntityKey;
	public int	mI_EntityID;
	public int	mI_EntityGroupID;

	public virtual void OnTouched(Vector3 touchPos)
	{}

	public virtual void OnDragged(Vector3 dragPos)
	{}
	
	public virtual void OnDropped(Vector3 dropPos)
	{}
	
	public virtual void OnClick()
	{}
	
	public virtual void ReceiveMessage(int msg, GameEntity sender)
	{
	}
	
}
