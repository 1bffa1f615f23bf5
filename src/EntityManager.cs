/*
 * Keeps prefab pools and entity groups, and delivers delayed integer messages to every active
 * entity in a group. Initialize must run first: it builds the queue and the group dictionary, then
 * creates the pools listed in the inspector, whose prefilled instances join groups through
 * AddEntity. DispatchMessage keeps its queue ordered by remaining delay and schedules one
 * DispatchedMessage invoke per message. Each invoke delivers and removes the queue head.
 */
using UnityEngine;
using System.Collections.Generic;



public class EntityManager : Singleton<EntityManager> {

	/// <summary>
	/// One queued message. The delay and the Time.time at sending let ArrangeQueue work out how
	/// much delay remains; receivers is a group ID, not a single entity.
	/// </summary>
	public struct MSG_INFO
	{
		public float		delay;
		public float 		timeSinceInvoked;
		public GameEntity	sender;
		public int			receivers;
		public int			msg;
		
	}
	public List<EntityObject>		m_PoolsPrefabs = new List<EntityObject>();
	public Dictionary<string,Prefab_Pool> Pools;
	/// <summary>
	/// Entities keyed by mI_EntityGroupID; a message addressed to a group reaches each active
	/// entity in that group's list.
	/// </summary>
	public Dictionary<int,List<GameEntity>>	mD_Entities;
	public List<MSG_INFO>	mL_MSG_QUEUE;
	
	protected EntityManager(){}
	
	public void Initialize()
	{
		DontDestroyOnLoad(this.gameObject);
		this.mL_MSG_QUEUE = new List<MSG_INFO>();
		// Created before the pools below, because each pool adds its prefilled instances here
		// through AddEntity while it is being built.
		this.mD_Entities = new Dictionary<int, List<GameEntity>>();
		this.CreatePools();
		if(m_PoolsPrefabs != null && m_PoolsPrefabs.Count > 0)
		{
			EntityObject obj = null;
			for (int i = 0; i < m_PoolsPrefabs.Count; i++) {
				obj = m_PoolsPrefabs[i];
				CreatePrefabPool(obj.Prefab,obj.PreloadedItems,obj.name);
			}
		}
		
	}
	
	void CreatePools () 
	{
		if(Pools == null){
		Pools = new Dictionary<string,Prefab_Pool> ();
		}
		if(m_PoolsPrefabs == null){
		 m_PoolsPrefabs = new List<EntityObject>() ;
		}
	}
	
	/// <summary>
	/// An empty or already used name is logged and skipped, so the first pool with that name stays.
	/// The pool's parent object is moved under this manager, so it persists with it across scene
	/// loads.
	/// </summary>
	public void CreatePrefabPool (GameObject prefab, int amount, string name) 
	{
		CreatePools ();
		
		if (string.IsNullOrEmpty (name)) 
		{
			Debug.Log("The pool name is empty or null");
			return;
		}

		if (Pools.ContainsKey (name) == true) 
		{
			Debug.Log("The pool name: "+name+" already exist");
			return;
		}
		
		Prefab_Pool newPools = new Prefab_Pool("Pool_" + name,prefab,amount);

		Pools.Add (name, newPools);
		newPools.GetPoolParent().transform.parent = transform;
	}
	

	
	public void DespawnAllPools()
	{

		foreach (KeyValuePair<string,Prefab_Pool> _Pools in Pools) {
			
			Pools[_Pools.Key].DespawnAll();
		}
	}
	
	
	public void AddEntity(GameObject obj)
	{
		// An object without a GameEntity gets a new one, which starts with the default group ID 0.
		GameEntity temp = obj.GetComponent<GameEntity>();
		if(temp == null)
		{
			Debug.LogWarning("Entity __"+obj.name+"__ doesnt have GameEntity class, Adding one");
			obj.AddComponent<GameEntity>();
			temp = obj.GetComponent<GameEntity>();
			if(temp == null)
				return;
		}
		
		int GroupID = temp.mI_EntityGroupID;
		if(mD_Entities.ContainsKey(GroupID))
		{
			List<GameEntity> temps = mD_Entities[GroupID];
			
			temps.Add(temp);
			
			mD_Entities[GroupID] = temps;
			
		}
		else
		{
			List<GameEntity> obj2 = new List<GameEntity>();
			
			obj2.Add(temp);
			
			mD_Entities.Add(GroupID, obj2);
		}
	}
	
	
	public void DispatchMessage(float delay, GameEntity sender, int receivers, int message)
	{
		
		MSG_INFO newMSG = new MSG_INFO();
		newMSG.delay = delay;
		newMSG.timeSinceInvoked = Time.time;
		newMSG.receivers = receivers;
		newMSG.sender = sender;
		newMSG.msg = message;
		
		// If a dispatch is already pending, the queue is re-sorted so that the head is the message
		// due soonest; each call still schedules its own invoke. Example: A is sent at t=0 with
		// delay 2 and B at t=0.5 with delay 1. A has 1.5 left and B has 1, so B moves to the head,
		// and the invoke firing at t=1.5 delivers B.
		if(IsInvoking("DispatchedMessage"))
		{
			ArrangeQueue(newMSG);
		}
		else
		{
			mL_MSG_QUEUE.Add(newMSG);
		}
		Invoke("DispatchedMessage",delay);
	}
	
	void DispatchedMessage()
	{
		// Delivers the queue head rather than the message that scheduled this invoke, and depends
		// on ArrangeQueue's ordering for that. A message for an unknown group is logged and still
		// removed.
		MSG_INFO msg = mL_MSG_QUEUE[0];
		if(mD_Entities.ContainsKey(msg.receivers))
		{
			foreach(GameEntity obj in mD_Entities[msg.receivers])
			{
				if(obj.isActive == false)
				{
					continue;
				}
				else
				{
				obj.ReceiveMessage(msg.msg,msg.sender);
				}
			}
		}
		else
		{
			Debug.LogError("ERROR: Receivers _"+msg.receivers +"_ doesnt exist in mD_Entities");
		}
		mL_MSG_QUEUE.RemoveAt(0);
		
	}
	/// <summary>
	/// Appends the message, then selection-sorts the queue by remaining delay (the delay minus the
	/// time since sending). Each smallest entry is swapped into place and copied into a new list
	/// that replaces the queue. The strict comparison keeps the earlier of two equal entries first,
	/// and 10000000 is only a starting value above the compared delays.
	/// </summary>
	void ArrangeQueue(MSG_INFO newMSG)
	{
		mL_MSG_QUEUE.Add(newMSG);
		float FLAST_DELAY = 10000000.0f;
		MSG_INFO temp;
		
		int i = 0;
		
		List<MSG_INFO> newOrderedList = new List<MSG_INFO>();
		
		while(i != mL_MSG_QUEUE.Count)
		{
			temp = mL_MSG_QUEUE[i];
			int bestIndex = i;
			FLAST_DELAY = 10000000.0f;
			
			for(int j = i; j < mL_MSG_QUEUE.Count; j++)
			{
				float FDELAY = mL_MSG_QUEUE[j].delay - ( Time.time - mL_MSG_QUEUE[j].timeSinceInvoked);
				if(FDELAY < FLAST_DELAY)
				{
					FLAST_DELAY = FDELAY;
					temp = mL_MSG_QUEUE[j];
					bestIndex = j;
				}
			}
			mL_MSG_QUEUE[bestIndex] = mL_MSG_QUEUE[i];
			mL_MSG_QUEUE[i] = temp;
			newOrderedList.Add(temp);
			i++;
		}
		mL_MSG_QUEUE = newOrderedList;
	}

}

[System.Serializable]
public class EntityObject
{
    public GameObject Prefab;
    public string name = string.Empty;
public int PreloadedItems = 1;
}
