/*
 * Flies a crown sprite and its shadow from where they stand toward the background's center and bot
 * points, growing the crown and fading the shadow. GoAway builds time-keyed AnimationCurves from
 * the current transforms and the BackgroundGame points, then starts the run. Update evaluates the
 * curves into target positions, scales and alpha, while the real positions chase those targets by
 * lerp and so lag behind. Once the curves are done and the crown is near its target, the
 * CrownGeneric on this object is told to disable.
 */
using UnityEngine;

public class SpriteCrown : MimelixMonoBehaviour {
    const float SCREEN_UP_CROWN_BEGIN = 0.2f;
    /// <summary>
    /// Keys share three times: CROWN_TIME times 0.1 (0.22 s), times CENTER_TIME_PERCENT (1.65 s),
    /// and CROWN_TIME itself (2.2 s).
    /// </summary>
    const float UP_CROWN_PERCENT_TIME = 0.1f;
    const float CROWN_SCALE = 1.95f;
    const float CENTER_TIME_PERCENT = 0.75f;
    /// <summary>
    /// At 1.65 s the x target lies 65% of the way from the start to the center: start 0 and center
    /// 10 give 6.5.
    /// </summary>
    const float CENTER_X_PERCENT = 0.65f;
    const float CROWN_UP_SCALE_SHADOW = 1.05f;
    const float CROWN_UP_SHADOW_DOWN_KOEF = 1.0f;
    const float CROWN_SCALE_SHADOW_SCALE = 1.3f;
    const float SHADOW_OFFSET_X = 3.6f;
    const float SHADOW_OFFSET_Y = -4.3f;

    const float CROWN_TIME = 2.2f;
    const float ALPHA_SHADOW_FINAL = 0.05f;
    const float LERP_SPEED = 2;

    public BackgroundGame back;
    public AnimationCurve[] crownCurvesPosition;
    public AnimationCurve[] crownCurvesScale;
    public AnimationCurve[] shadeCurvesPosition;
    public AnimationCurve[] shadeCurvesScale;
    public SpriteRenderer crown;
    public SpriteRenderer shade;

    /// <summary>
    /// Shadow alpha, running from its current value down to ALPHA_SHADOW_FINAL over the run.
    /// </summary>
    AnimationCurve alphaShade;

    /// <summary>
    /// True while curves are evaluated; isLerp stays true past that until the crown reaches its
    /// target.
    /// </summary>
    bool isAnimated = false;
    bool isLerp = false;

    bool goUp;
    bool goAway;

    float currentTime = 0;

    CrownGeneric Crown;

    /// <summary>
    /// Targets that the lerp in Update chases; they keep their last curve values once isAnimated
    /// ends.
    /// </summary>
    Vector3 crownPos;
    Vector3 shadePos;

    /// <summary>
    /// Needs crown and shade assigned, and overwrites any curve arrays set in the Inspector.
    /// </summary>
    public void GoAway()
    {
        if (back == null)
            back = BackgroundGame.Instance;

        if (Crown == null)
            Crown = GetComponent<CrownGeneric>();

        crownCurvesPosition = new AnimationCurve[2];
        crownCurvesPosition[0] = new AnimationCurve();
        crownCurvesPosition[0].AddKey(0, crown.transform.position.x);
        // Crown x holds still for the first 0.22 s while the y curve lifts it by 0.2.
        crownCurvesPosition[0].AddKey(CROWN_TIME * UP_CROWN_PERCENT_TIME, crown.transform.position.x);
        crownCurvesPosition[0].AddKey(CROWN_TIME * CENTER_TIME_PERCENT, crown.transform.position.x + (back.center.position.x - crown.transform.position.x) * CENTER_X_PERCENT);
        crownCurvesPosition[0].AddKey(CROWN_TIME, back.bot.position.x);

        crownCurvesPosition[1] = new AnimationCurve();
        float UpPosition = SCREEN_UP_CROWN_BEGIN;
        crownCurvesPosition[1].AddKey(0, crown.transform.position.y);
        crownCurvesPosition[1].AddKey(CROWN_TIME * UP_CROWN_PERCENT_TIME, crown.transform.position.y + UpPosition);
        crownCurvesPosition[1].AddKey(CROWN_TIME * CENTER_TIME_PERCENT, back.center.position.y + UpPosition);
        crownCurvesPosition[1].AddKey(CROWN_TIME, back.bot.position.y + UpPosition);

        crownCurvesScale = new AnimationCurve[2];
        crownCurvesScale[0] = new AnimationCurve();
        crownCurvesScale[0].AddKey(0, crown.transform.localScale.x);
        crownCurvesScale[0].AddKey(CROWN_TIME, CROWN_SCALE);

        crownCurvesScale[1] = new AnimationCurve();
        crownCurvesScale[1].AddKey(0, crown.transform.localScale.y);
        crownCurvesScale[1].AddKey(CROWN_TIME, CROWN_SCALE);

        shadeCurvesPosition = new AnimationCurve[2];
        shadeCurvesPosition[0] = new AnimationCurve();
        shadeCurvesPosition[0].AddKey(0, shade.transform.position.x);
        // The shadow's x keys add growing offsets (0.36, then 2.7, then SHADOW_OFFSET_X), so it
        // drifts sideways from the crown.
        shadeCurvesPosition[0].AddKey(CROWN_TIME * UP_CROWN_PERCENT_TIME, shade.transform.position.x + 0.36f);
        shadeCurvesPosition[0].AddKey(CROWN_TIME * CENTER_TIME_PERCENT, (shade.transform.position.x + (back.center.position.x - shade.transform.position.x) * CENTER_X_PERCENT + 0.45f * 6));
        shadeCurvesPosition[0].AddKey(CROWN_TIME, back.bot.position.x + SHADOW_OFFSET_X);

        shadeCurvesPosition[1] = new AnimationCurve();
        UpPosition = SCREEN_UP_CROWN_BEGIN;
        shadeCurvesPosition[1].AddKey(0, shade.transform.position.y);
        // At 0.22 s the shadow sits 0.2 below its start plus a tenth of SHADOW_OFFSET_Y, a drop of
        // 0.63 while the crown rises 0.2.
        shadeCurvesPosition[1].AddKey(CROWN_TIME * UP_CROWN_PERCENT_TIME, shade.transform.position.y - UpPosition + SHADOW_OFFSET_Y * 0.1f);
        shadeCurvesPosition[1].AddKey(CROWN_TIME * CENTER_TIME_PERCENT, back.center.position.y - UpPosition + SHADOW_OFFSET_Y * 0.75f);
        shadeCurvesPosition[1].AddKey(CROWN_TIME, back.bot.position.y - UpPosition + SHADOW_OFFSET_Y);


        shadeCurvesScale = new AnimationCurve[2];
        shadeCurvesScale[0] = new AnimationCurve();
        shadeCurvesScale[0].AddKey(0, shade.transform.localScale.x);
        shadeCurvesScale[0].AddKey(CROWN_TIME * UP_CROWN_PERCENT_TIME, shade.transform.localScale.x * CROWN_UP_SCALE_SHADOW);
        // The end x scale is the start times 1.05 × 1.3 × 1.95, about 2.66; the y curve below ends
        // at the start times 1.3 × 1.95, about 2.54.
        shadeCurvesScale[0].AddKey(CROWN_TIME, shade.transform.localScale.x * CROWN_UP_SCALE_SHADOW * CROWN_SCALE_SHADOW_SCALE * CROWN_SCALE);

        shadeCurvesScale[1] = new AnimationCurve();
        shadeCurvesScale[1].AddKey(0, shade.transform.localScale.y);
        shadeCurvesScale[1].AddKey(CROWN_TIME * UP_CROWN_PERCENT_TIME, shade.transform.localScale.y * CROWN_UP_SCALE_SHADOW);
        shadeCurvesScale[1].AddKey(CROWN_TIME, shade.transform.localScale.y * CROWN_SCALE_SHADOW_SCALE * CROWN_SCALE);

        alphaShade = new AnimationCurve();
        alphaShade.AddKey(0, shade.color.a);
        alphaShade.AddKey(CROWN_TIME, ALPHA_SHADOW_FINAL);

        currentTime = 0;
        isAnimated = true;
        isLerp = true;
    }
	
	// Update is called once per frame
	void Update () {
	    if  (isAnimated)
        {
            currentTime += Time.deltaTime;
            // Position z comes from this object, with the shadow one unit behind it.
            crownPos = new Vector3(crownCurvesPosition[0].Evaluate(currentTime), crownCurvesPosition[1].Evaluate(currentTime), transform.position.z);
            shadePos = new Vector3(shadeCurvesPosition[0].Evaluate(currentTime), shadeCurvesPosition[1].Evaluate(currentTime), transform.position.z + 1f);

            crown.transform.localScale = new Vector3(crownCurvesScale[0].Evaluate(currentTime), crownCurvesScale[1].Evaluate(currentTime), crown.transform.localScale.z);
            shade.transform.localScale = new Vector3(shadeCurvesScale[0].Evaluate(currentTime), shadeCurvesScale[1].Evaluate(currentTime), shade.transform.localScale.z);
            shade.color = new Color(shade.color.r, shade.color.g, shade.color.b, alphaShade.Evaluate(currentTime));
            // The run ends on the first frame past 2.2 s; the targets keep their last evaluated
            // values.
            if (currentTime > CROWN_TIME)
            {
                
                isAnimated = false;
                currentTime = 0;
            }
        }
        if  (isLerp)
        {
            // Each frame the sprite covers LERP_SPEED × deltaTime of the remaining gap, about 3.3%
            // at 60 fps.
            crown.transform.position   = Vector3.Lerp(crown.transform.position, crownPos,  LERP_SPEED * Time.deltaTime);
            shade.transform.position   = Vector3.Lerp(shade.transform.position, shadePos,  LERP_SPEED * Time.deltaTime);
            if (!isAnimated)
                if ((crown.transform.position - crownPos).sqrMagnitude < 0.5f)
                {
                    isLerp = false;
                    // DisableObject deactivates the whole object, which also ends these Update
                    // calls.
                    Crown.DisableObject();
                }
        }
	}

    /// <summary>
    /// Restores the default colour, scales and local offsets of both sprites; it does not stop a
    /// running animation.
    /// </summary>
    public void Reset ()
    {
        shade.color = Color.white;
        crown.transform.localScale = Vector3.one;
        shade.transform.localScale = Vector3.one;

        crown.transform.localPosition = Vector3.zero;
        shade.transform.localPosition = new Vector3(0, -0.1f, 1f);
    }

    void OnEnable ()
    {
        if (back == null)
            back = BackgroundGame.Instance;
    }
}
