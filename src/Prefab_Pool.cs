/*
 * Pools instances of one prefab under a parent GameObject, activating each on spawn and
 * deactivating it on despawn. The constructor stores the parent and prefab before calling
 * CreatePoolBase, because CreateInstance needs both while prefilling.
 */
using UnityEngine;

public class Prefab_Pool : Pool_Base<GameObject> {
	
	protected GameObject prefab;
	protected GameObject parent;
	
	public Prefab_Pool (string name, GameObject Prefab, int amount)
	{
		parent = new GameObject(name);
		prefab = Prefab;
		CreatePoolBase(amount);
	}
	
	public GameObject  GetPrefab()
	{
		return this.prefab;
	}
	
	public GameObject GetPoolParent()
	{
		return this.parent;
	}
	
	/// <summary>
	/// Destroys every instance, spawned or not, and empties both lists; the parent object is kept.
	/// </summary>
	public override void DelteAllInternalObjects ()
	{
		base.DelteAllInternalObjects ();
		
		foreach(GameObject obj in _spawned)
		{
			GameObject.Destroy(obj);
		}
		_spawned.Clear();
		 
		foreach(GameObject obj in _despawend)
		{
			GameObject.Destroy(obj);
		}
		_despawend.Clear();
	}
	
	/// <summary>
	/// Positions the instance after OnSpawned has already activated it.
	/// </summary>
	public GameObject Spawn(Vector3 pos, Quaternion rot)
	{
		GameObject clone = Spawn();
		clone.transform.position = pos;
		clone.transform.rotation = rot;
		return clone;
	}
	
	protected override void OnSpawned (GameObject clone)
	{
		base.OnSpawned (clone);
		clone.SetActive(true);
	}
	
		
	protected override void OnDespawned (GameObject clone)
	{
		base.OnDespawned (clone);
		clone.SetActive(false);
	}
	
	protected override GameObject CreateInstance ()
	{
		var go = GameObject.Instantiate(prefab);
		go.SetActive(false);
		go.transform.parent = parent.transform;
		// Appends the instance count at creation time; for example, a pool already holding three
		// instances adds "_3" to the name Instantiate gives the clone.
		go.name = go.name + "_" + (_despawend.Count + _spawned.Count).ToString();
		return go;
	}
	
	/// <summary>
	/// Adds an inactive instance to the despawned list without passing it to
	/// EntityManager.AddEntity, unlike prefilled and on-demand instances.
	/// </summary>
	public void CreateNewInstance()
	{
		var go = CreateInstance();
		
		this._despawend.Add(go);
		this.OnDespawned(go);
	}
	
	/// <summary>
	/// Zeros the velocity of each spawned instance that has a Rigidbody2D; despawned instances are
	/// left alone.
	/// </summary>
	public void PausePrefabPoolObjects(bool pause)
	{
		for (int i = 0; i < _spawned.Count; i++)
		{
			if(_spawned[i].GetComponent<Rigidbody2D>() != null)
			{
				_spawned[i].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			}
		}
	}
}
