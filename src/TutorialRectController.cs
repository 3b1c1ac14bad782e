/*
 * Narrows this camera's viewport on screens whose aspect falls below a configured threshold.
 */
using UnityEngine;

public class TutorialRectController : MimelixMonoBehaviour
{
    public RectTutorial[] RectTutor;

    public TutorialRectController()
    {
    }

    void Start()
    {
        Camera cam = GetComponent<Camera>();

        // Entries are checked in order, and the first whose CameraAcpect exceeds the main camera's
        // aspect sets width and x. For example, aspect 1.5 skips 1.4 and uses 1.6. With no match
        // the rect stays as set.
        for (int i = 0; i < RectTutor.Length; i++)
        {
            if (Camera.main.aspect - RectTutor[i].CameraAcpect < 0)
            {
                Rect r = cam.rect;
                r.width = RectTutor[i].W;
                r.x= RectTutor[i].X;
                cam.rect = r;
                break;
            }
        }
        
    }

    void Update()
    {

    }
}

[System.Serializable]
public class RectTutorial
{
    public float CameraAcpect;
    public float W;
    public float X;
}
