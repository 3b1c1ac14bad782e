 /*
  * Lazy singleton: Instance finds an existing component in the scene or creates a new GameObject
  * carrying one. Awake keeps the first instance across scene loads and destroys the GameObject of
  * any later duplicate.
  */
 using UnityEngine;

public class SingletonExample : MimelixMonoBehaviour {
	
    private static SingletonExample instance;
 
    public static SingletonExample Instance{
        get{
            if(instance==null){
              instance = FindObjectOfType<SingletonExample>();
 
              if(instance == null)
              instance = new GameObject().AddComponent<SingletonExample>();
            }
            return instance;
        }
    }
 
    void Awake(){
        if(instance == null){
            instance = this; DontDestroyOnLoad(this);
        } else if (this != instance){
            Destroy(gameObject);
        }
    }
}
