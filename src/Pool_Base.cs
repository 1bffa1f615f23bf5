/*
 * Generic object pool that keeps every instance in one of two lists, spawned or despawned, and
 * moves instances between them. CreatePoolBase prefills the pool using CreateInstance, which
 * subclasses override. Each instance made here, whether prefilled or created on demand, is passed
 * to EntityManager.AddEntity as a GameObject. OnSpawned and OnDespawned let subclasses react to
 * each move.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pool_Base<T> {
	
	protected List<T> _spawned;
	protected List<T> _despawend;	
	protected int m_iAmountInstances;

	public Pool_Base ()
	{
	}
	
	public virtual void DelteAllInternalObjects()
	{

	}
	
	protected void CreatePoolBase(int Amount = 0)
	{
		// Zero is allowed and leaves the pool empty until Spawn creates instances on demand; a
		// negative size throws.
		if(Amount < 0)
			throw new UnityException("Pool size invalid");
			
		_spawned = new List<T>();
		_despawend = new List<T>();
			
		m_iAmountInstances = Amount;
		Populate();
	}
	
	private void Populate()
	{
		for(int i = 0; i < m_iAmountInstances; i++)
		{
			T clone = CreateInstance();
			Singleton<EntityManager>.GetInstance().AddEntity(clone as GameObject);
			_despawend.Add(clone);
			OnDespawned(clone);
		}
	}
	
	public T Spawn()
	{
		// Spawn, Despawn and DespawnAll lock the same list, so their list updates do not
		// interleave across threads.
		lock(_despawend)
		{
			if(_despawend.Count == 0)
			{
				var _instance = CreateInstance();
				Singleton<EntityManager>.GetInstance().AddEntity(_instance as GameObject);

				_spawned.Add(_instance);
				OnSpawned(_instance);
				return _instance;
			}
			
			// Reuses the oldest despawned instance, since despawns append at the end of the list.
			var clone = _despawend[0];
			_spawned.Add(clone);
			_despawend.RemoveAt(0);
			OnSpawned(clone);
			return clone;
		}
	}
	
	public void Despawn(T instance)
	{
		if(instance == null)
			return;
		
		lock(_despawend)
		{
			// An instance that is not currently spawned from this pool is ignored, so a second
			// Despawn of the same instance does nothing.
			if(_spawned.Contains(instance))
			{
				_spawned.Remove(instance);
				_despawend.Add(instance);
				OnDespawned(instance);
			}
		}
	}
	
	public void DespawnAll()
	{
		lock(_despawend)
		{
			for(int i = 0; i < _spawned.Count; i++)
			{
				var _instance = _spawned[i];
				_despawend.Add(_instance);
				OnDespawned(_instance);
			}
			_spawned.Clear();
		}
	}
	
	protected virtual T CreateInstance()
	{
		return default(T);
	}
	
	protected virtual void OnSpawned(T clone)
	{
		
	}
	
	protected virtual void OnDespawned(T clone)
	{
		
	}
	
	
}
