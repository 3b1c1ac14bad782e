/*
 * Keeps a static Instance, set in Awake, and on Init takes a random object from the background
 * pool and names it "Background". BackgroundGeneric adds nothing to its base type.
 */
using UnityEngine;

public class BackgroundGenerator : MimelixMonoBehaviour 
{
    public string BackgroundHash;

    private MimelixMonoBehaviour mBackground;

    private float mSizeX = 0.0f;
    private float mSizeY = 0.0f;

    public static BackgroundGenerator Instance;

    public void Init() 
    {
        FindSize();
        Generate();
    }

    private void FindSize() 
    {
    }

    private void Generate() 
    {
        mBackground = PoolManagerBackground.Instance.GetObjectByRandom();
        mBackground.name = "Background";
    }

    void Awake()
    {
        // Callers reach this object through Instance, so Awake must run before they call Init.
        Instance = this;
    }
}

public class BackgroundGeneric : MimelixMonoBehaviour 
{
    
}
