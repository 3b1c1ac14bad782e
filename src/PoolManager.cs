/*
 * Pools of prefab instances: each Pool holds prefabs, a target Count and the spawned objects.
 * InitPools deactivates everything, takes each target from LevelGenerator by the pool's Hash and
 * tops up short pools. The getters pick a pool by component type, at random or by Hash, then hand
 * out a random inactive object and switch it on; a pool with no inactive object grows by one
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Pool{
	
	public string Hash;
	[HideInInspector]
	public int Count;
	public GameObject[] Prefabs;
	[HideInInspector]
	public List<MimelixMonoBehaviour> Objects;
}

public class PoolManager : MimelixMonoBehaviour {
	
	public Pool[] Pools;
	
	/// <summary>
	/// Picks the first pool whose first prefab's MimelixMonoBehaviour has exactly type T.
	/// Subclasses do not match. Returns null if nothing matches.
	/// </summary>
	public T GetObject<T>() where T:MimelixMonoBehaviour{
		for(int i =0;i<Pools.Length;i++){
			if(Pools[i].Prefabs.Length==0){
				continue;
			}
			
			Component component = (Pools[i].Prefabs[0].GetComponent<MimelixMonoBehaviour>());
			
			if(component.GetType() == typeof(T)){
				return (T)GetActiveObject(Pools[i]) ;
					
			}
  		}
		return null;
	}
	
	public MimelixMonoBehaviour GetObjectByRandom(){
		int r = Random.Range(0, Pools.Length);
		return GetActiveObject(Pools[r]);
	}
	
	public MimelixMonoBehaviour GetObjectByHash(string hash){
		for(int i =0;i<Pools.Length;i++){
			if(Pools[i].Hash == hash){
				return GetActiveObject(Pools[i]);
			}
		}
		return null;
	}
	
	
	protected void InitPools(){
		this.DisableAllObjects ();
		this.SetObjectsCount ();
		for(int i =0;i<Pools.Length;i++){
			string hash = Pools[i].Hash;
			int countNeeded = LevelGenerator.Instance.GetPrefabsPoolCount(hash);
			
			// A pool already holding at least the needed count is left as is; pools never shrink
			// here.
			if(Pools[i].Objects.Count>=countNeeded){
				continue;
			}
			InitPool(Pools[i]);
		}
	}
	
	public void DisableAll(){
		this.DisableAllObjects ();
	}
	
	private void DisableAllObjects(){
		for(int i =0;i<Pools.Length;i++){
			for(int j = 0;j<Pools[i].Objects.Count;j++){
				if(Pools[i].Objects[j].gameObject.activeSelf){
					Pools[i].Objects[j].gameObject.SetActive(false);
				}
			}
		}
	}
	
	private void SetObjectsCount(){
		for(int i =0;i<Pools.Length;i++){
			string hash = Pools[i].Hash;
			int countNeeded = LevelGenerator.Instance.GetPrefabsPoolCount(hash);
			Pools[i].Count = countNeeded;
		}
	}
	
	protected void InitPool(Pool pool){
		int currentCount = pool.Objects.Count;
		// Adds the shortfall: with 1 object and Count 3, two instances are created.
		for(int i = currentCount;i<pool.Count;i++){
			AddObjectToPool(pool);
		}
	}
	
	protected MimelixMonoBehaviour GetActiveObject(Pool pool){
		MimelixMonoBehaviour mimelixMonoBehaviour;
		List<MimelixMonoBehaviour> availableObjects = new List<MimelixMonoBehaviour>();
		
		for(int i =0;i<pool.Objects.Count;i++){
			if(!pool.Objects[i].gameObject.activeSelf){
				availableObjects .Add(pool.Objects[i]);				
			}
		}
		if(availableObjects.Count>0){
			// Integer Random.Range excludes the max, so any inactive object can be picked.
			mimelixMonoBehaviour= availableObjects[Random.Range(0,availableObjects.Count)];
			mimelixMonoBehaviour.gameObject.SetActive(true);
			return mimelixMonoBehaviour;
		}
		
		// Every object is in use, so the pool grows past its Count.
		mimelixMonoBehaviour = AddObjectToPool(pool);
		mimelixMonoBehaviour.gameObject.SetActive(true);
		return mimelixMonoBehaviour;
	}
	
	
	
	protected virtual MimelixMonoBehaviour AddObjectToPool(Pool pool){
		if(pool.Prefabs.Length == 0){
			return null;
		}
		// Each new instance uses a randomly chosen prefab of the pool.
		int r = Random.Range(0, pool.Prefabs.Length);
		
		GameObject obj =  Instantiate(pool.Prefabs[r]);
		Component component = obj.GetComponent<MimelixMonoBehaviour>();
		
		pool.Objects.Add(component as MimelixMonoBehaviour);
		// New instances stay inactive, so GetActiveObject counts them as available.
		component.gameObject.SetActive(false);
		component.transform.parent = SelfTransform;
		// Components implementing IInit get Init called once, at creation, not on each reuse.
		if(component is IInit){
			IInit iinit = (IInit)component;
			iinit.Init();
		}
		return (component as MimelixMonoBehaviour);
	}

}
