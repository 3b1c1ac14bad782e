/*
 * Hides the tutorial camera when pressed and shows it again each time this component is enabled.
 */
using UnityEngine;

public class TutorialCloseController : MimelixMonoBehaviour
{
    public Camera TutorialCamera;

    public TutorialCloseController()
    {
    }
    public void Awake()
    {
    }
    public void ActionOnPress()
    {
        TutorialCamera.gameObject.SetActive(false);
    }
    public void EnableCamera()
    {
        TutorialCamera.gameObject.SetActive(true);
    }
    public void OnEnable()
    {
        EnableCamera();
    }
    public void OnDisable()
    {
    }
}
