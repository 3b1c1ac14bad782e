/*
 * Init fills the edge, background, puck, part, combo and crown pool managers in that order; each
 * manager's Awake must already have set its Instance.
 */
using UnityEngine;

public class PoolsInit : MimelixMonoBehaviour {
	public static PoolsInit Instance;
	
	void Awake () {
		Instance = this;	
	}
	
	public void Init () {
		PoolManagerEdge.Instance.Init();
		PoolManagerBackground.Instance.Init();
		PoolManagerPuck.Instance.Init();
		PoolManagerPart.Instance.Init();
		PoolManagerCombo.Instance.Init();
		PoolManagerCrown.Instance.Init();
	}
}
