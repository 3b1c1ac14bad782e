using UnityEngine;

/// <summary>
/// Publishes itself as Instance on Awake; Init fills its pools through InitPools.
/// </summary>
public class PoolManagerBackground : PoolManager {
	public static PoolManagerBackground Instance;
	
	void Awake () {
		Instance = this;	
	}
	
	public void Init(){
		InitPools();
	}
}
