/*
 * Shakes the main camera and every puck under the pool manager half a second after Shake is
 * called, using OtherPauseController's timer. One instance is kept across scene loads. The
 * Instance getter finds one, or adds one to a new GameObject when none exists.
 */
using UnityEngine;

public class ShakeController : MimelixMonoBehaviour
{
    private PuckGeneric[] pucks;
    private ShakeComponent[] mShakes;

    /// <summary>
    /// Finds all ShakeComponent objects on first read and caches them; assigning null makes the
    /// next read search again.
    /// </summary>
    public ShakeComponent[] shakes
    {
        get
        {
            if (mShakes == null)
            {
                mShakes = FindObjectsOfType<ShakeComponent>();
            }

            return mShakes;
        }
        set
        {
            mShakes = value;
        }
    }

    public void Shake()
    {
        OtherPauseController.Instance.InvokeTimer(gameObject, Shaking, 0.5f);
    }
    private void Shaking()
    {
        MainCameraController.Instance.Shake();

        // Pucks are collected when the shake fires, so pucks added during the half-second delay
        // also shake.
        pucks = PoolManagerPuck.Instance.transform.GetComponentsInChildren<PuckGeneric>();

        for (int i = 0; i < pucks.Length; i++)
        {
            pucks[i].Shake();
        }
    }
    void Update()
    {
    }

    #region 

    private static ShakeController instance;
    public static ShakeController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<ShakeController>();

                if (instance == null)
                {
                    instance = new GameObject().AddComponent<ShakeController>();
                }
            }

            return instance;
        }
    }

    /// <summary>
    /// A later duplicate destroys its whole GameObject, including any other components on it.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;

            DontDestroyOnLoad(this);
        }
        else if (this != instance)
        {
            Destroy(gameObject);
        }
    }

    #endregion
}
