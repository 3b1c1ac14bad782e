/*
 * Shakes every camera and every object listed by ShakeController together: Shake records their
 * rest positions, FixedUpdate offsets the x and y of each by the animCamera curve value for one
 * second, and ResetShake returns them to the recorded places. Init must run first, since it
 * collects the cameras and sets GameplayCamera.
 */
using UnityEngine;

public class MainCameraController : MimelixMonoBehaviour
{
    public Camera GameplayCamera;

    private static MainCameraController instance;
    /// <summary>
    /// Length of a shake in seconds, compared with mTimer.
    /// </summary>
    private float timer = 1;
    public AnimationCurve animCamera;
    bool isShaking;
    float mTimer;

    Camera[] allCamera;
    Vector3[] cameraPositions;
    Vector3[] shakePositions;
    public void Init()
    {
        // Only z changes, to -50; x and y are kept.
        SelfTransform.position = new Vector3(SelfTransform.position.x, SelfTransform.position.y, -50);
        GameplayCamera = GetComponent<Camera>();
        allCamera = FindObjectsOfType<Camera>();
            
    }
    public void Shake()
    {
        // Restarting the timer while already shaking replays the curve from its start but keeps
        // the first rest positions.
        mTimer = 0;
        // The places before the shake: the curve moves each object from there, and the end of the
        // shake puts it back.
        if (!isShaking)
        {
            cameraPositions = System.Array.ConvertAll(allCamera, c => c.transform.position);
            shakePositions = System.Array.ConvertAll(ShakeController.Instance.shakes, s => s.transform.position);
        }
        isShaking = true;
    }

    public void FixedUpdate()
    {
        if (isShaking)
        {
            for (int i = 0; i < allCamera.Length; i++)
            {
                // The same curve value is added to x and y, so the offset runs along a diagonal: a
                // value of 0.3 moves a camera resting at (2, 1) to (2.3, 1.3).
                allCamera[i].transform.position = new Vector3(cameraPositions[i].x + animCamera.Evaluate(mTimer), cameraPositions[i].y + animCamera.Evaluate(mTimer), allCamera[i].transform.position.z);
            }
            for (int i = 0; i < ShakeController.Instance.shakes.Length; i++)
            {
                ShakeController.Instance.shakes[i].transform.position = new Vector3(shakePositions[i].x + animCamera.Evaluate(mTimer), shakePositions[i].y + animCamera.Evaluate(mTimer), ShakeController.Instance.shakes[i].transform.position.z);
            }


            mTimer += Time.deltaTime;

            if (mTimer >= timer) ResetShake();
        }
    }

    void ResetShake()
    {
        isShaking = false;
        for (int i = 0; i < allCamera.Length; i++)
        {
            allCamera[i].transform.position = cameraPositions[i];
        }
        for (int i = 0; i < ShakeController.Instance.shakes.Length; i++)
        {
            ShakeController.Instance.shakes[i].transform.position = shakePositions[i];
        }
    }

    public static MainCameraController Instance {

        get 
        {
            // Only looks the object up; unlike InternetConnection it never creates one, so it
            // returns null when none is in the scene.
            if (instance == null) {
                instance = FindObjectOfType<MainCameraController>();
            }
                return instance;
        }
    }

    void Awake()
    {
        // The getter may have found this instance before its Awake.
        if (instance == null || instance == this)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != instance)
        {
            GameObject.Destroy(gameObject);
            return;
        }
    }
}
