using UnityEngine;

public class PositionToFly : MimelixMonoBehaviour {
	public static PositionToFly Instance;
	

	void Awake () {
		Instance = this;	
	}
	
	// Use this for initialization
	void Start () {
		
	}
}
