using UnityEngine;

/// <summary>
/// Publishes itself as Instance on Awake; Init fills its pools through InitPools.
/// </summary>
public class PoolManagerCrown : PoolManager {
	public static PoolManagerCrown Instance;
	
	void Awake () {
		Instance = this;	
	}
	
	public void Init(){
		InitPools();
	}
}
