/*
 * Turns touch or left-mouse input into a per-frame press state and events: each unpaused Update
 * records the cursor position, advances the press state, collects every 2D collider under the
 * cursor into ActiveObjects, then raises the Down, Stay or Up event for the new state.
 * CursorPosition and ActiveObjects are static, so any script reads the latest values without a
 * reference. While the Timer is paused nothing updates and no event fires.
 */
using UnityEngine;

public class InputController : MimelixMonoBehaviour
{
    public static InputController Instance;
    public static GameObject[] ActiveObjects;
    public static Vector3 CursorPosition;

    public delegate void DownEventHandler();
    public event DownEventHandler OnTouchDown;

    public delegate void UpEventHandler();
    public event UpEventHandler OnTouchUp;

    public delegate void EnterEventHandler();
    public event EnterEventHandler OnTouchStay;

    /// <summary>
    /// Starts at Up, so the first unpressed frame only moves it to UnPressed without raising any
    /// event.
    /// </summary>
    private PressStates mPressState = PressStates.Up;

    public void Update()
    {
        if (Timer.Instance.Pause)
        {
            return;
        }
        GetPressedPosition();
        GetPressedState();
        ActiveObjects = GetPressedObjects(MainCameraController.Instance.GameplayCamera);
        TriggerEvents();
    }

    public void Init()
    {
    }

    void Awake()
    {
        Instance = this;   
    }




    bool IsPressed()
    {
        if (Input.touchCount > 0)
            return true;

        if (Input.GetMouseButton(0))
            return true;

        return false;
    }

    void GetPressedPosition()
    {
        if(Input.touchCount > 0)
        {
            // A touch takes precedence over the mouse; with neither pressed the last position is
            // kept, so ActiveObjects keeps hitting at the last pressed point.
            CursorPosition = Input.touches[0].position;
        }
        else if (Input.GetMouseButton(0))
        {
            CursorPosition = Input.mousePosition;
        }
    }

    /// <summary>
    /// Press cycle: UnPressed to Down to Stay to Up to UnPressed, or Up to Down on a new press.
    /// Down and Up each last one frame, so the matching event fires once per press or release.
    /// </summary>
    void GetPressedState()
    {
        // Example: a press held three frames then released gives Down, Stay, Stay, Up, UnPressed,
        // firing OnTouchDown once, OnTouchStay twice and OnTouchUp once; a one-frame tap goes from
        // Down straight to Up.
        bool IsPressedThisFrame = IsPressed();

        if (IsPressedThisFrame && (mPressState == PressStates.UnPressed || mPressState == PressStates.Up))
        {
            mPressState = PressStates.Down;
        }
        else if (IsPressedThisFrame && mPressState == PressStates.Down)
        {
            mPressState = PressStates.Stay;
        }
        else if (!IsPressedThisFrame && mPressState == PressStates.Stay)
        {
            mPressState = PressStates.Up;
        }
        else if (!IsPressedThisFrame && mPressState == PressStates.Up)
        {
            mPressState = PressStates.UnPressed;
        }
        else if (!IsPressedThisFrame && mPressState == PressStates.Down)
        {
            mPressState = PressStates.Up;
        }
    }

    GameObject[] GetPressedObjects(Camera camera)
    {
        Vector2 mouse_2d = camera.ScreenToWorldPoint(InputController.CursorPosition);
        // A zero direction makes RaycastAll return the colliders that contain the point itself.
        RaycastHit2D[] mRaycastHit = Physics2D.RaycastAll(mouse_2d, Vector2.zero);

        GameObject[] mArray = new GameObject[mRaycastHit.Length];

        for (int i = 0; i < mRaycastHit.Length; i++)
        {
            mArray[i] = mRaycastHit[i].collider.transform.gameObject;
        }

        return mArray;
    }

    void TriggerEvents()
    {
        switch (mPressState)
        {
            case PressStates.Down:
                if (OnTouchDown != null)
                {
                    OnTouchDown();
                }
                break;
            case PressStates.Stay:
                if (OnTouchStay != null)
                {
                    OnTouchStay();
                }
                break;
            case PressStates.Up:
                if (OnTouchUp != null)
                {
                    OnTouchUp();
                }
                break;
        }
    }
}
