/*
 * Pages a horizontal tutorial scroll by moving its content along a curve and plays only the
 * current page's animation. CountOfWindows is the 1-based page, and the arrow buttons hide at the
 * first and last page. A press at either end runs the elastic curve instead, so the scroll bounces
 * without changing page. InitTutorial, run on every enable, resets position, page, buttons and
 * animations.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialController : MimelixMonoBehaviour
{
    public static TutorialController Instance;

    public ScrollRect Scroll;

    [Header("Buttons")]
    public GameObject ButtonRight;
    public GameObject ButtonLeft;

    [Header("Animations")]
    public Animation[] Tutorials;

    [Space(20)]
    public int MaxCountOfWindows;
    /// <summary>
    /// Pages count from 1; OnPressButton receives CountOfWindows - 1 as the zero-based animation
    /// index.
    /// </summary>
    private int CountOfWindows=1;

    public AnimationCurve AnimationMove;
    public AnimationCurve AnimationElastic;
    private bool animateLeft;
    private bool animateRight;
    private float timer;
    private bool isAnimate;
    /// <summary>
    /// The content's x at the end of the last step; each new step is offset from it.
    /// </summary>
    private float CurrentXPos;

    private AnimationCurve mainAnimationCurve;

    /// <summary>
    /// The distance one step covers where the curve reaches 1.
    /// </summary>
    public float Coef = 440;

    private Vector3 StartPosOfScroll;

    public void InitTutorial()
    {
        isAnimate = false;
        animateLeft = false;
        animateRight = false;
        timer = 0f;
        Scroll.content.localPosition = StartPosOfScroll;
        CountOfWindows = 1;
        CurrentXPos = 0f;

        ButtonLeft.SetActive(false);
        ButtonRight.SetActive(true);

        // Stops every animation but the first, sets all of them to the "None" clip, then plays the
        // first one's default clip.
        for (int i = 1; i < Tutorials.Length; i++)
        {
            Tutorials[i].Stop();
        }
        for (int i = 0; i < Tutorials.Length; i++)
        {
            Tutorials[i].Play("None");
        }
        Tutorials[0].Play();
    }
    public void AnimateLeft()
    {
        // Presses during a running step are ignored, so each step finishes before the next begins.
        if(isAnimate) 
            return;
        // For example, with MaxCountOfWindows 3, pressing left on page 2 goes to page 1 and hides
        // the left button. On page 1 only the bounce plays.
        if (CountOfWindows > 1)
        {
            if (CountOfWindows == 2)
            {
                ButtonLeft.SetActive(false);
            }
            ButtonRight.SetActive(true);

            CountOfWindows--;
            animateLeft = true;
            isAnimate = true;
            timer = 0f;
            mainAnimationCurve = AnimationMove;
        }
        else
        {
            mainAnimationCurve = AnimationElastic;
            animateLeft = true;
            isAnimate = true;
            // Starting at 0.7 plays only the last 0.3 of the elastic curve, which is the bounce
            // part.
            timer = 0.7f;
        }
        OnPressButton(CountOfWindows - 1);
    }
    public void AnimateRight()
    {
        if (isAnimate)
            return;
        if (CountOfWindows < MaxCountOfWindows)
        {
            if (CountOfWindows == MaxCountOfWindows - 1)
            {
                ButtonRight.SetActive(false);
            }
            ButtonLeft.SetActive(true);
            CountOfWindows++;
            animateRight = true;
            isAnimate = true;
            timer = 0f;
            mainAnimationCurve = AnimationMove;
        }
        else
        {
            mainAnimationCurve = AnimationElastic;
            timer = 0.7f;
            animateRight = true;
            isAnimate = true;
        }
        OnPressButton(CountOfWindows - 1);
    }

    void Awake()
    {
        Instance = this;

        Scroll = GetComponent<ScrollRect>();

        StartPosOfScroll = Scroll.content.localPosition;
    }
    void Start()
    {
        // These keys shape the end bounce: flat to 0.7, up to 0.2 at 0.85 and back to 0 at 1, i.e.
        // 0.2 × Coef out and back.
        AnimationElastic.AddKey(0, 0);
        AnimationElastic.AddKey(0.7f, 0);
        AnimationElastic.AddKey(0.85f, 0.2f);
        AnimationElastic.AddKey(1f, 0f);

        for (int i = 1; i < Tutorials.Length; i++)
        {
            Tutorials[i].Stop();
        }
    }

    /// <summary>
    /// Left steps add the curve value times Coef to CurrentXPos and right steps subtract it. Once
    /// timer reaches 1, the reached x becomes the new base. A move therefore lands a whole page
    /// away only if AnimationMove ends at 1, and a bounce returns home only if its curve ends at 0.
    /// </summary>
    void Update()
    {
        if (animateLeft)
        {
            timer += Time.deltaTime;
            Scroll.content.localPosition = new Vector3(mainAnimationCurve.Evaluate(timer) * Coef + CurrentXPos,
                Scroll.content.localPosition.y, Scroll.content.localPosition.z);
            if (timer >= 1)
            {
                CurrentXPos = Scroll.content.localPosition.x;
                animateLeft = false;
                isAnimate = false;
                timer = 0f;
            }
        }
        if (animateRight)
        {
            timer += Time.deltaTime;
            Scroll.content.localPosition = new Vector3(-(mainAnimationCurve.Evaluate(timer) * Coef) + CurrentXPos,
                Scroll.content.localPosition.y, Scroll.content.localPosition.z);
            if (timer >= 1)
            {
                CurrentXPos = Scroll.content.localPosition.x;
                animateRight = false;
                isAnimate = false;
                timer = 0f;
            }
        }
    }

    /// <summary>
    /// Plays the default clip on the given page's animation and the "None" clip on all the others.
    /// </summary>
    void OnPressButton(int count)
    {
        for (int i = 0; i < Tutorials.Length; i++)
        {
            if (count == i)
                Tutorials[i].Play();
            else
                Tutorials[i].Play("None");
        }
    }
    void OnEnable()
    {
        InitTutorial();
    }
}
