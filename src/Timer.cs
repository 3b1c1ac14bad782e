/*
 * Game clock and pause switch. FixedUpdate adds Time.deltaTime, which there is the fixed step,
 * only while not paused. SetPause(true) notifies PuckController and snapshots the enabled
 * Animators and all Rigidbody2D under Gameplay. SetPause(false) restores from that snapshot, so
 * components added during the pause are left alone.
 */
using UnityEngine;

public class Timer : MimelixMonoBehaviour
{
	public static Timer Instance;	
		
    public bool Pause = false;
    public float time = 0;
	public GameObject Gameplay;
	
	private Rigidbody2D[] mRigidbodies;
	private Vector3[] mVelocities;
	private bool[] mKinematic;
	private Animator[] AnimComponents;
	private Animator[] ActiveAnimComponents;
	
    public void SetPause(bool state)
    {
        // A repeated call with the same state does nothing, which keeps the snapshot from being
        // overwritten; Pause starts false, so an early SetPause(false) returns here.
        if (Pause == state)
            return;

        Pause = state;
		
		

		if(state){
			PuckController.Instance.SetPause();
			AnimComponents = Gameplay.GetComponentsInChildren<Animator>();
			mRigidbodies = Gameplay.GetComponentsInChildren<Rigidbody2D>();
			mVelocities = new Vector3[mRigidbodies.Length];
			mKinematic = new bool[mRigidbodies.Length];
			
			int activeComponents = 0;
			for(int i =0;i<AnimComponents.Length;i++){
				if(AnimComponents[i].enabled){
					activeComponents ++;
				}
			}
			
			ActiveAnimComponents = new Animator[activeComponents];
			for(int i =0,j=0;i<AnimComponents.Length;i++){
				if(AnimComponents[i].enabled){
					ActiveAnimComponents[j] = AnimComponents[i];
					j++;
				}
			}
			
			
			
		}
		
		// Pausing disables each snapshotted Animator, and resuming enables it again. One whose
		// enabled flag no longer matches is left as is and only gets its speed set to 1.
		for(int i=0;i<ActiveAnimComponents.Length;i++)
			if(ActiveAnimComponents[i].enabled == state)
				ActiveAnimComponents[i].enabled = !state;
			else
				ActiveAnimComponents[i].speed = 1;
				
			
		// Velocity is stored before isKinematic is set, then written back on resume. This way the
		// bodies continue with their old motion. Bodies already kinematic before the pause stay so.
		for(int i =0;i<mRigidbodies.Length;i++){
			if(state){
				mVelocities[i] = mRigidbodies[i].velocity;
				mKinematic[i] = mRigidbodies[i].isKinematic;
			}
			else{
				mRigidbodies[i].velocity = mVelocities[i];
			}
			if(!mKinematic[i] && mRigidbodies[i].isKinematic ==!state)
				mRigidbodies[i].isKinematic = state;
		}
			
        
    }
	
	// Use this for initialization
	void Awake ()  {
		Instance = this;	
	}

	void FixedUpdate () {
        if (Pause == false)
            time += Time.deltaTime;
	}
	
	
}
