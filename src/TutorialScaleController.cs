/*
 * Adapts a tutorial panel to the gameplay camera's aspect ratio each time it is enabled.
 * FindResolution picks a scale for the tutorial transforms, and the panel's width is multiplied by
 * the resulting factor. The left and right elements are then placed symmetrically from the gap to
 * backFio. On narrow aspects the scroll view also gets a fixed width.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using org.unixtimestamp;

[Serializable]
public class TutorialAspectCamera
{
    [Header("Scale")]
    public float ScaleX;
    public float ScaleY; 
    [Header("Aspect")]
    public float CameraAspect;
}

public class TutorialScaleController : MimelixMonoBehaviour
{

    public RectTransform left;
    public RectTransform right;
    public RectTransform[] Tutorials;
    public RectTransform backFio;
    public bool IsScale;
    public TutorialAspectCamera[] Aspects;
    public RectTransform Scroll;

    private RectTransform mRectTransform;
    private float mCoef = 1f;
    public float WidthOfButtons = 460f;
    private float WidthOfScroll = 483f;

    void FindResolution()
    {
        for (int i = 0; i < Aspects.Length; i++)
        {

            // The first entry whose CameraAspect exceeds the camera's aspect wins, so entry order
            // decides which scale applies. For example, Tutorials[0] at x 1.0 with ScaleX 0.8
            // gives mCoef 0.8. On later enables Tutorials[0] already has 0.8, so mCoef is 1 and
            // the width is not shrunk again.
            if (MainCameraController.Instance.GameplayCamera.aspect - Aspects[i].CameraAspect < 0)
            {
                mCoef = Aspects[i].ScaleX / Tutorials[0].localScale.x;
                for (int d = 0; d < Tutorials.Length; d++)
                {
                    Tutorials[d].localScale = new Vector3(Aspects[i].ScaleX, Aspects[i].ScaleY, Tutorials[d].localScale.z);
                }
                return;
            }
        }
    }

    void Start()
    {
        
        mRectTransform = GetComponent<RectTransform>();
    }

    void OnEnable()
    {
        FindResolution();
        // OnEnable runs before Start, so the component is also fetched here on the first enable.
        if (mRectTransform == null)
        {
            mRectTransform = GetComponent<RectTransform>();
        }

        mRectTransform.sizeDelta = new Vector2(mRectTransform.sizeDelta.x * mCoef, mRectTransform.sizeDelta.y);
        // The offset is half the difference between anchoredPosition.x plus half the width of
        // backFio and of this rect, mirrored as + for right and - for left.
        right.anchoredPosition = new Vector2(0.5f * ((backFio.anchoredPosition.x + backFio.rect.width * 0.5f) - (mRectTransform.anchoredPosition.x + mRectTransform.rect.width * 0.5f)), right.anchoredPosition.y);
        left.anchoredPosition = new Vector2(-0.5f * ((backFio.anchoredPosition.x + backFio.rect.width * 0.5f) - (mRectTransform.anchoredPosition.x + mRectTransform.rect.width * 0.5f)), left.anchoredPosition.y);


        //for scroll view
        if (MainCameraController.Instance.GameplayCamera.aspect - Aspects[0].CameraAspect < 0)
        {
            Scroll.sizeDelta = new Vector2(WidthOfScroll, Scroll.sizeDelta.y);
        }
    }
}
