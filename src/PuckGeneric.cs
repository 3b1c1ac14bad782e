/*
 * Runs one disc through a state machine driven by InputController events. A touch moves it from
 * Normal to GetVelocity, where PuckBehaviour runs DrawArrow every FixedUpdate. Release moves it to
 * Move, turning the pull distance into a launch velocity. When two discs of equal Score touch by
 * trigger, the faster one doubles its Score and the other goes to Destroing; reaching MaxScore
 * sends the survivor to FinalMerge, which swaps it for a crown. Discs made after the first
 * generation start as translucent ghosts that ignore collisions until a check makes them solid.
 * Shared counters on PuckController (PucksCount, CountOfAbsorption, IsPuckCanMoving) change on
 * enable, disable, ghosting and final merge, and timers are scheduled and cancelled per
 * GameObject.
 */
using System;
using System.Linq;
using UnityEngine;

public class PuckGeneric : GenerateBase, IStopable
{
    public bool IsCanMoving;
    public bool IsMoving;
    /// <summary>
    /// Z position given to the edge-collision particle in OnCollisionEnter2D.
    /// </summary>
    public float Z_POS_PARTICLE = -9.9f;
    public int STEP_COUNT = 12;
    /// <summary>
    /// Score at which ChangeSprite sends the disc to FinalMerge; XBonusCollision also caps its
    /// result here unless crown merging is on.
    /// </summary>
    public int MaxScore = 4096;
    /// <summary>
    /// Minimum pull distance: a release nearer than this returns to Normal without a launch. It is
    /// also the low end of the pull range in the force formula and the shortest arrow length.
    /// </summary>
    public float DistantionNeedToHold = 0.5f;
    /// <summary>
    /// Speed below which CheckVelocity returns a moving disc to Normal and SetAbsorptionState lets
    /// an absorbing disc settle.
    /// </summary>
    public float MaxVelocityToGenerateNextMove = 15f;
    /// <summary>
    /// Final multiplier on the clamped force when setting the launch velocity.
    /// </summary>
    public float Forse = 5f;
    /// <summary>
    /// Top of the pull range in the force formula, and the longest arrow length.
    /// </summary>
    public float MaxArrowDistantion = 3.5f;
    public float CrownSpeed = 15f;
    public float TimeToMoveCrown = 3f;
    /// <summary>
    /// Seconds after a super-bounce launch before NormalizationAfterPerk restores drag and
    /// material.
    /// </summary>
    public float DurationOfBouncePerk = 3f;
    /// <summary>
    /// Value Score is reset to each time the disc is enabled.
    /// </summary>
    public int StartScore;
    public PuckState State;
    /// <summary>
    /// Last speed sampled by CheckVelocity.
    /// </summary>
    public float PuckVelocity;
    public SpriteRenderer MySprite;
    public SpriteRenderer CircleSprite;
    public GameObject Shining;
    public GameObject Crown;

    [HideInInspector] public bool IsStopped
    {
        get { return isStopped; }
        set { isStopped = value; }
    }

    /// <summary>
    /// Per-physics-step action: DrawArrow while aiming, null in all other states.
    /// </summary>
    private Action PuckBehaviour;

    /// <summary>
    /// Velocity snapshot taken by SetPause.
    /// </summary>
    public Vector2 CurrentVelocity;

    public int Score;

    [Header("Perks")] [Space(3f)] public PerkState Perks;

    [Space(5f)] public TrailController Trail;

    /// <summary>
    /// Once a perk has run, SetVelocityState refuses every later touch on this disc.
    /// </summary>
    public bool PerkWasUsed;
    [HideInInspector] public ArrowController ArrowLine;
    [HideInInspector] public SpriteRenderer ArrowLineSprite;
    /// <summary>
    /// Set on an absorbed disc to the disc that absorbed it; cleared in OnEnable.
    /// </summary>
    [HideInInspector] public PuckGeneric SameCollisionPuck;
    /// <summary>
    /// Radius of the spacing check in ResetPhantomState; Shake searches within this plus 2.
    /// </summary>
    private float DistToOthersPux = 2.3f;


    [Header("Animation Of Circle")] [Space(7f)] public GameObject Circle;
    public AnimationCurve AnimationCircle;

    [Header("Animation Of XBounus")]
    [Space(7f)]
    public AnimationCurve AnimationXPux;

    [Header("Crown Merging Prototype")]
    [Space(7f)]
    public bool isCrownMergingAvailable;
    public TextMesh TextOnCrown;

    [Header("Phanton State Prototype")]
    [Space(7f)]
    public bool IsPhantomState;
    private bool isStopped;
    private bool CircleIsAnimated;
    /// <summary>
    /// Rigidbody drag captured once in Init, before any perk can zero it, and restored on every
    /// enable.
    /// </summary>
    private float Drag;

    private PuckGeneric[] pucks;
    private bool WasInit;
    private Vector3 InputPosition;
    private int mStep;
    private float SpeedX;
    private float SpeedY;
    /// <summary>
    /// Drag saved by the bounce perk. It is only overwritten when the current drag is nonzero, so
    /// the perk's own zero is never stored.
    /// </summary>
    private float mDrag;
    #region UnityCallbacks
    private bool DestroyXpux;
    /// <summary>
    /// Makes the stringing sound play once each time the pull crosses DistantionNeedToHold.
    /// </summary>
    private bool IsStringing;
    /// <summary>
    /// Seconds into the press-circle animation.
    /// </summary>
    private float timer;
    [HideInInspector]
    public float DragOfPux = 0.87f;
    /// <summary>
    /// Prepares a freshly generated disc. State is set to Init before SetNormalState, because
    /// SetNormalState only proceeds from Init, GetVelocity, Move or Absorption.
    /// </summary>
    public override void SetInitState()
    {
        // Aspect below 1.35 shrinks the disc: 4:3 gives about 1.33 and shrinks, 16:9 gives about
        // 1.78 and keeps the scale.
        if (Camera.main.aspect < 1.35f)
        {
            SelfTransform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        }

        GamePlayObjectsGenerator.Instance.OccupiedSlot(this, 0);
        State = PuckState.Init;

        // Handlers are removed first so SetNormalState adds them onto a clean list.
        InputController.Instance.OnTouchStay -= DoNothing;
        InputController.Instance.OnTouchDown -= SetVelocityState;
        InputController.Instance.OnTouchUp -= SetMoveState;

        // Every disc generated after the first generation starts as a ghost.
        if (!GamePlayObjectsGenerator.Instance.IsFirstGenerating)
        {
            SetPhantomState();
        }

        IsStopped = false;
        IsCanMoving = true;
        SetNormalState();
    }

    /// <summary>
    /// Turns the disc into a translucent ghost (alpha 0.3) that ignores collisions with every
    /// active disc. The disc also leaves PucksCount; ResetPhantomState adds it back, and OnDisable
    /// skips ghosts so the count is not lowered twice.
    /// </summary>
    public void SetPhantomState()
    {
        IsPhantomState = true;

        var newColor = new Color(MySprite.color.r, MySprite.color.g, MySprite.color.b, 0.3f);
        MySprite.color = newColor;

        pucks = PoolManagerPuck.Instance.SelfTransform.GetComponentsInChildren<PuckGeneric>();

        for (var i = 0; i < pucks.Length; i++)
        {
            SetIgnoreCollision(pucks[i]);
        }
        PuckController.Instance.PucksCount--;

        CheckPhantomState();
    }

    /// <summary>
    /// Decides whether a ghost becomes solid, using the scores of solid discs only. The sorted list
    /// is scanned for neighbours that are equal; any duplicate ends the check with no reschedule.
    /// Otherwise, a solid score equal to this disc's Score makes it solid, and with no match it
    /// checks again in 2 seconds. Examples for own Score 4: solid {2,4,8} makes it solid, {2,4,4}
    /// stops the check, {2,8} retries.
    /// </summary>
    public void CheckPhantomState()
    {
        pucks = PoolManagerPuck.Instance.SelfTransform.GetComponentsInChildren<PuckGeneric>();

        var count = 0;
        for (var i = 0; i < pucks.Length; i++)
        {
            if (!pucks[i].IsPhantomState)
                count++;
        }

        var parameters = new int[count];
        var num = 0;
        for (int i = 0; i < pucks.Length; i++)
        {
            if (!pucks[i].IsPhantomState)
            {
                parameters[num] = pucks[i].Score;
                num++;
            }
        }

        Array.Sort(parameters);
        // cntPass trails i by one, so each step compares neighbours in the sorted list.
        var cntPass = 0;
        for (int i = 1; i < parameters.Length; i++)
        {
            if (parameters[i] == parameters[cntPass])
            {
                return;
            }
            cntPass++;
        }

        for (int i = 0; i < parameters.Length; i++)
        {
            if (parameters[i] == Score)
            {
                ResetPhantomState();
                return;
            }
        }

        PucksPauseController.Instance.InvokeTimer(gameObject, CheckPhantomState, 2f);
    }

    /// <summary>
    /// Makes a ghost solid and counted again, runs Init to Normal, and recomputes collision
    /// ignoring against all discs.
    /// </summary>
    public void ResetPhantomState()
    {
        IsPhantomState = false;
        MySprite.color = new Color(1f, 1f, 1f, 1f);

        PuckController.Instance.PucksCount++;
        State = PuckState.Init;
        SetNormalState();
        SetIgnoreCollision();

        var mainPos = new Vector2(SelfTransform.position.x, SelfTransform.position.y);
        pucks = PoolManagerPuck.Instance.SelfTransform.GetComponentsInChildren<PuckGeneric>();
        // A solid disc too close to any other active disc is switched off; OnDisable then lowers
        // PucksCount again because the disc is no longer a ghost.
        for (var i = 0; i < pucks.Length; i++)
        {
            var currentPos = new Vector2(pucks[i].SelfTransform.position.x, pucks[i].SelfTransform.position.y);
            if ((currentPos - mainPos).magnitude < DistToOthersPux && this != pucks[i])
            {
                SetActive(false);
                return;
            }
        }

        // It is also switched off if the count now exceeds 12.
        if (PuckController.Instance.PucksCount > 12f)
        {
            SetActive(false);
            return;
        }
    }

    /// <summary>
    /// Makes the disc touchable. Normal, Destroing and FinalMerge are ignored, so a late timer or
    /// velocity check cannot revive a dying or crowned disc. The animator is switched off after 1
    /// second.
    /// </summary>
    public override void SetNormalState()
    {
        if (State != PuckState.Init && State != PuckState.GetVelocity && State != PuckState.Move && State != PuckState.Absorption)
            return;

        State = PuckState.Normal;

        Shining.SetActive(false);
        PucksPauseController.Instance.InvokeTimer(gameObject, DisableAnimator, 1f);

        HideLine();

        // A disc that settles after a launch, or is aimed for longer than a velocity check, is
        // still subscribed, so the handler is removed first to be added once.
        InputController.Instance.OnTouchDown -= SetVelocityState;
        InputController.Instance.OnTouchStay += DoNothing;
        InputController.Instance.OnTouchDown += SetVelocityState;
    }

    /// <summary>
    /// Every Normal disc receives each touch-down. The checks let only the touched disc act, and
    /// only when moving is allowed, no perk was used and the disc is solid.
    /// </summary>
    public void SetVelocityState()
    {
        if (!IsCanMoving)
            return;

        if (PerkWasUsed)
            return;

        if (IsPhantomState)
        {
            return;
        }

        if (!PuckController.Instance.IsPuckCanMoving)
        {
            return;
        }

        if (!InputController.ActiveObjects.Contains(gameObject))
            return;

        if (State != PuckState.Normal)
            return;

        // An armed perk uses up the touch instead of starting an aim.
        if (Perks == PerkState.Bounce)
        {
            BouncePerkProcess();
            return;
        }

        if (Perks == PerkState.Destroying)
        {
            DestroyPerkProcess();
            return;
        }

        if (Perks == PerkState.Multiply)
        {
            MultiplyPerkProcess();
            return;
        }
        

        State = PuckState.GetVelocity;

        timer = 0f;
        CircleIsAnimated = true;
        PuckBehaviour = DrawArrow;
        OnPressPux();
        // Subscribed on each successful press; SetMoveState removes it on release.
        InputController.Instance.OnTouchUp += SetMoveState;
    }

    /// <summary>
    /// Handles release. A pull longer than DistantionNeedToHold launches the disc; a shorter one
    /// returns it to Normal. Either way the touch handlers are removed afterwards.
    /// </summary>
    public void SetMoveState()
    {
        if (State != PuckState.GetVelocity && State != PuckState.Normal && State == PuckState.Move && State != PuckState.Destroing)
            return;

        // Kinematic means the disc is being destroyed, so it cannot be launched.
        if (SelfRigidbody2D.isKinematic)
            return;

        State = PuckState.Move;
        // Each launch starts a new combo count.
        PuckController.Instance.CountOfAbsorption = 0;
        PuckBehaviour = null;
        HideLine();

        // Pointer position in world space, with z set to the disc's so the distance is measured in
        // the plane.
        InputPosition = MainCameraController.Instance.GameplayCamera.ScreenToWorldPoint(Input.mousePosition);
        InputPosition = new Vector3(InputPosition.x, InputPosition.y, SelfTransform.position.z);

        float distance = Vector3.Distance(SelfTransform.position, InputPosition);
        if (distance > DistantionNeedToHold && !SelfCollider2D.isTrigger)
        {
            // A launch at the disc limit blocks further launches until the count drops.
            if (PuckController.Instance.PucksCount >= PuckController.Instance.MaxCountOfPucks)
            {
                PuckController.Instance.IsPuckCanMoving = false;
            }
           
            GUIController.Instance.SaveGame();
            PuckController.Instance.SetAbilityToMove(false);
            Rigidbody.velocity = default(Vector3);
            ReleaseSound();

            // Launch direction points from the pointer to the disc, opposite to the pull.
            var returnVelocity = SelfTransform.position - InputPosition;
            var pullRange = (MaxArrowDistantion - DistantionNeedToHold);
            var forceRange = PuckController.Instance.MaxForse - PuckController.Instance.MinForse;
            var dis = forceRange / pullRange;

            Trail.SetTail(this);
            // force = clamp((pull - 0.5) * (MaxForse - MinForse) / 3, MinForse, MaxForse) with the
            // default limits of 0.5 and 3.5. A pull of 2 gives half of (MaxForse - MinForse),
            // raised to MinForse if smaller; a pull of 5 clamps to MaxForse.
            var force = Mathf.Clamp((returnVelocity.magnitude - DistantionNeedToHold) * dis, PuckController.Instance.MinForse, PuckController.Instance.MaxForse);
            Rigidbody.velocity = returnVelocity.normalized * force * Forse;

            // A super-bounce launch gets its drag and material restored after
            // DurationOfBouncePerk.
            if (SelfCollider2D.sharedMaterial == PucksPerkController.Instance.SuperBounceMaterial)
            {
                WithoutIgnoringPauseController.Instance.InvokeTimer(gameObject, NormalizationAfterPerk, DurationOfBouncePerk);
            }

            timer = 0f;
            CircleIsAnimated = false;
            ArrowLineSprite.enabled = false;
            Circle.transform.localScale = new Vector3(1f, 1f, 1f);
            ArrowLine.enabled = false;
        }
        else
        {
            SetNormalState();
        }

        InputController.Instance.OnTouchStay -= DoNothing;
        InputController.Instance.OnTouchUp -= SetVelocityState;
        InputController.Instance.OnTouchUp -= SetMoveState;
    }

    /// <summary>
    /// Called on the disc that absorbed another. If it is slow and moving it settles to Normal
    /// after 0.1 s; otherwise it returns to Move and CheckVelocity settles it later.
    /// </summary>
    public void SetAbsorptionState()
    {
        
        State = PuckState.Absorption;

        if (Rigidbody.velocity.magnitude < MaxVelocityToGenerateNextMove && IsMoving)
        {
            PucksPauseController.Instance.InvokeTimer(gameObject, SetNormalState, 0.1f);
        }
        else
        {
            State = PuckState.Move;
        }
    }

    /// <summary>
    /// Starts removing an absorbed or self-destroyed disc. It clears the stored undo, drops input
    /// handlers and its own timers, and freezes and de-collides the body. It then plays Destroy and
    /// counts one absorption toward the combo, which also cancels PuckController's pending Loosing
    /// timer.
    /// </summary>
    public void SetDestroyingState()
    {
        if (State == PuckState.FinalMerge)
        {
            Debug.LogError("SomeError");
        }

        PlayerPrefs.SetString("KEY_LOAD_UNDO", Lib.SerializeToString(false));
        SaveController.Instance.IsUndoSaveEmpty = true;

        InputController.Instance.OnTouchStay -= DoNothing;
        InputController.Instance.OnTouchDown -= SetVelocityState;
        InputController.Instance.OnTouchUp -= SetMoveState;

        PuckBehaviour = null;
        PucksPauseController.Instance.CancelInvokeTimer(gameObject);
        // Kinematic also makes any later SetMoveState call on this disc return early.
        Rigidbody.isKinematic = true;
        HideLine();
        Rigidbody.velocity = new Vector2();

        if (SelfCollider2D.enabled)
        {
            SelfCollider2D.enabled = false;
        }
        State = PuckState.Destroing;
        Animator.enabled = true;
        Animator.SetTrigger("Destroy");
        PuckController.Instance.CountOfAbsorption++;
        PuckController.Instance.PlusTimeInTimerMode(1.25f);
        ComboProcess();

        PucksPauseController.Instance.CancelInvokeTimer(PuckController.Instance.gameObject, PuckController.Instance.Loosing);
    }

    /// <summary>
    /// Crowns a disc at MaxScore once; repeat calls return early. It leaves PucksCount here, so
    /// OnDisable skips it, and FinalMergeProcess swaps it for a crown 2 seconds later.
    /// </summary>
    public void SetFinalMergeState()
    {
        if (State == PuckState.FinalMerge)
        {
            return;
        }

        PucksPauseController.Instance.CancelInvokeTimer(gameObject);
        State = PuckState.FinalMerge;

        PuckController.Instance.PucksCount--;
        if (PuckController.Instance.PucksCount < PuckController.Instance.MaxCountOfPucks)
        {
            PuckController.Instance.IsPuckCanMoving = true;
        }
        FinalMergeSound();
        WithoutIgnoringPauseController.Instance.InvokeTimer(gameObject, FinalMergeProcess, 2f);
        AnaliticsController.Instance.CrownsInGamePlaySession++;
    }

    /// <summary>
    /// Puts the disc in FinalMerge without touching counts, so triggers ignore it and OnDisable
    /// leaves PucksCount alone.
    /// </summary>
    public void SetUntouchbleState()
    {
        State = PuckState.FinalMerge;
    }
    #endregion

    #region Perks

    /// <summary>
    /// Arms super bounce: bouncier material and zero drag. NormalizationAfterPerk undoes both after
    /// launch or on absorption.
    /// </summary>
    private void BouncePerkProcess()
    {
        PerkWasUsed = true;
        SelfCollider2D.sharedMaterial = PucksPerkController.Instance.SuperBounceMaterial;

        if (Rigidbody.drag != 0)
        {
            mDrag = Rigidbody.drag;
        }

        Rigidbody.drag = 0f;
        ResetPerk();
    }

    private void DestroyPerkProcess()
    {
        PerkWasUsed = true;

        if (PuckController.Instance.PucksCount > PucksPerkController.Instance.MinCountOfPuxForDestroying)
        {
            // This offsets the increment in SetDestroyingState, so self-destruction does not count
            // as a combo step.
            PuckController.Instance.CountOfAbsorption--;
            SetDestroyingState();
        }

        ResetPerk();
    }

    /// <summary>
    /// Doubles Score at once, for example 2048 to 4096, which makes ChangeSprite crown the disc.
    /// </summary>
    private void MultiplyPerkProcess()
    {
        PerkWasUsed = true;
        Score *= 2;
        ChangeSprite(false);
        Animator.enabled = true;
        Animator.SetTrigger("Merging");
        ResetPerk();
    }

    /// <summary>
    /// Restores the drag saved by BouncePerkProcess and the normal bounce material.
    /// </summary>
    private void NormalizationAfterPerk()
    {
        Rigidbody.drag = mDrag;
        SelfCollider2D.sharedMaterial = PucksPerkController.Instance.BounceMaterial;
    }

    #endregion

    #region Service

    /// <summary>
    /// Runs on the disc being destroyed, after CountOfAbsorption was raised. From the second
    /// absorption in one launch it shows the combo and adds 2^(count+1): count 2 adds 8, count 3
    /// adds 16.
    /// </summary>
    private void ComboProcess()
    {
        if (PuckController.Instance.CountOfAbsorption > 1 && Perks != PerkState.Destroying)
        {
            var comboText = PoolManagerCombo.Instance.GetObjectByHash("Combo") as ComboTextGuiController;
            comboText.SelfTransform.position = new Vector3(SelfTransform.position.x, SelfTransform.position.y, -49);
            comboText.SetX(PuckController.Instance.CountOfAbsorption);

            int plusScore = (int)Mathf.Pow(2f, PuckController.Instance.CountOfAbsorption + 1);
            ScoreController.Instance.PlusScore(plusScore);

            var comboText2 = PoolManagerCombo.Instance.GetObjectByHash("Combo") as ComboTextGuiController;
            comboText2.SelfTransform.position = new Vector3(SelfTransform.position.x, SelfTransform.position.y - 0.9f, SelfTransform.position.z);
            comboText2.SetText("+" + (plusScore));
        }
    }

    public void SetPosition(Vector3 pos)
    {
        transform.position = pos;
    }

    public void SetActive(bool state)
    {
        gameObject.SetActive(state);
    }

    /// <summary>
    /// Nudges the disc with an impulse. The random start has x and y each in -1, 0 or 1 (integer
    /// Range excludes the max), so it may be zero. The last same-score disc within DistToOthersPux
    /// + 2 replaces it with the raw offset, so a farther partner gives a stronger push.
    /// </summary>
    public void Shake()
    {
        var mainPos = new Vector2(SelfTransform.position.x, SelfTransform.position.y);
        pucks = PoolManagerPuck.Instance.SelfTransform.GetComponentsInChildren<PuckGeneric>();
        Vector2 direction = new Vector2(UnityEngine.Random.Range(-1, 2), UnityEngine.Random.Range(-1, 2));
        for (var i = 0; i < pucks.Length; i++)
        {
            var currentPos = new Vector2(pucks[i].SelfTransform.position.x, pucks[i].SelfTransform.position.y);
            if ((currentPos - mainPos).magnitude < (DistToOthersPux + 2f) && this != pucks[i] && pucks[i].Score == Score)
            {
                direction = currentPos - mainPos;
            }
        }

        SelfRigidbody2D.AddForce(direction, ForceMode2D.Impulse);
    }

    public void SetPause()
    {
        CurrentVelocity = Rigidbody.velocity;
    }

    /// <summary>
    /// Runs once per instance; later enables skip it.
    /// </summary>
    public void Init()
    {
        if (WasInit)
			return;

		SetIgnoreCollision();
        ArrowLine = GetComponentInChildren<ArrowController>();
        ArrowLineSprite = ArrowLine.SelfSpriteRenderer;
        Drag = Rigidbody.drag;
		WasInit = true;
    }

    public void Diactivate()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Plays Destroy and switches the object off 1 second later.
    /// </summary>
    public void DestroyingAnimation()
    {
        Animator.enabled = true;
        Animator.SetTrigger("Destroy");
        PucksPauseController.Instance.InvokeTimer(gameObject, Diactivate, 1f);
    }

    public void DestroyXPux()
    {
        var XBonus = GetComponent<MultiplyGeneric>();
        XBonus.SetDestroyingState();
    }

    /// <summary>
    /// Points and stretches the arrow for a pointer position and distance given by the caller; only
    /// the upper limit MaxArrowDistantion is applied.
    /// </summary>
    public void DrawArrow(Vector3 position, float distance)
    {
        InputPosition = position;

        if (!ArrowLineSprite.enabled)
        {
            ArrowLineSprite.enabled = true;
        }

        var returnVelocity = ArrowLine.SelfTransform.position - InputPosition;

        // Only the z and w parts of the look rotation are kept, so the arrow turns within the
        // screen plane.
        var rotation = Quaternion.LookRotation(-returnVelocity, Vector3.forward);
        ArrowLine.SelfTransform.rotation = new Quaternion(0f, 0f, rotation.z, rotation.w);

        var dis = distance;

        if (dis > MaxArrowDistantion)
        {
            dis = MaxArrowDistantion;
        }

        ArrowLine.SelfTransform.localScale = new Vector3(ArrowLine.SelfTransform.localScale.x, dis, ArrowLine.SelfTransform.localScale.z);
    }

    #endregion

    #region Private Log

    /// <summary>
    /// Asks PucksPerkController to reset perks 0.2 seconds later.
    /// </summary>
    private void ResetPerk()
    {
        PucksPauseController.Instance.InvokeTimer(PucksPerkController.Instance.gameObject, PucksPerkController.Instance.ResetPerks, 0.2f);
    }

    private void OnPressPux()
    {
    }

    private void AppearenceSound()
    {
        AudioController.Instance.PlayAudio("Appearence");
    }

    private void MergeSound()
    {
    }

    private void FinalMergeSound()
    {
        AudioController.Instance.PlayAudio("FinalMerge");
    }

    private void StringingSound()
    {
        AudioController.Instance.PlayAudio("OnPress");
    }

    private void ClashSound()
    {
        AudioController.Instance.PlayAudio("Clash");
    }

    private void ReleaseSound()
    {
        AudioController.Instance.PlayAudio("Release");
    }

    private void EdgeCollisionSound()
    {
        AudioController.Instance.PlayAudio("EdgeColl");
    }

    /// <summary>
    /// Polls speed every 0.15 s after a first call 0.05 s after enable, rescheduling itself before
    /// acting. Below the threshold it calls SetNormalState, whose state filter makes this affect
    /// only aiming, moving or absorbing discs.
    /// </summary>
    private void CheckVelocity()
    {
        PuckVelocity = Rigidbody.velocity.magnitude;
        WithoutIgnoringPauseController.Instance.InvokeTimer(gameObject, CheckVelocity, 0.15f);

        if (PuckVelocity < MaxVelocityToGenerateNextMove)
        {
            SetNormalState();
        }
    }

    private void DisableAnimator()
    {
        Animator.enabled = false;
    }

    
    /// <summary>
    /// Sets collision rules against every active disc. Same-score pairs ignore solid collisions;
    /// differing scores collide again unless both are ghosts. Pairs where either collider is
    /// disabled are left unchanged.
    /// </summary>
    private void SetIgnoreCollision()
    {
        pucks = PoolManagerPuck.Instance.SelfTransform.GetComponentsInChildren<PuckGeneric>();

        for (var i = 0; i < pucks.Length; i++)
        {
            if (Score == pucks[i].Score)
            {
                if (SelfCollider2D.enabled && pucks[i].SelfCollider2D.enabled)
                {
                    Physics2D.IgnoreCollision(SelfCollider2D, pucks[i].SelfCollider2D, true);
                }
            }
            else if (SelfCollider2D.enabled && pucks[i].SelfCollider2D.enabled)
            {
                if (!IsPhantomState || !pucks[i].IsPhantomState)
                {
                    Physics2D.IgnoreCollision(SelfCollider2D, pucks[i].SelfCollider2D, false);
                }
            }
        }
    }
    private void SetIgnoreCollision(PuckGeneric other)
    {
        if (SelfCollider2D.enabled && other.SelfCollider2D.enabled)
        {
            Physics2D.IgnoreCollision(SelfCollider2D, other.SelfCollider2D, true);
        }
    }
    private void ResetIgnoreCollision(PuckGeneric puck)
    {
        if (SelfCollider2D.enabled && puck.SelfCollider2D.enabled)
        {
            Physics2D.IgnoreCollision(SelfCollider2D, puck.SelfCollider2D, false);
        }
    }
    /// <summary>
    /// Depth follows height: z = (y - 6) * 0.5 - 3, so y = 6 gives -3 and y = 0 gives -6. Nothing
    /// runs while the game timer is paused.
    /// </summary>
    private void FixedUpdate()
    {
        if (Timer.Instance.Pause)
            return;

        SelfTransform.position = new Vector3(SelfTransform.position.x, SelfTransform.position.y, (SelfTransform.position.y - 6f) * 0.5f - 3f);

        if (PuckBehaviour != null)
        {
            PuckBehaviour();
        }
    }

    /// <summary>
    /// Replaces the disc with a crown at its position and switches the disc off.
    /// </summary>
    private void FinalMergeProcess()
    {
        var crown = PoolManagerCrown.Instance.GetObjectByHash("Crown") as SpriteCrown;
        crown.SelfTransform.position = SelfTransform.position;
        crown.Reset();
        crown.GoAway();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs every physics step while aiming. Layer 2 is Unity's built-in Ignore Raycast layer;
    /// HideLine restores layer 0.
    /// </summary>
    private void DrawArrow()
    {
        if (gameObject.layer != 2)
        {
            gameObject.layer = 2;
        }

        InputPosition = MainCameraController.Instance.GameplayCamera.ScreenToWorldPoint(Input.mousePosition);

        float distance = Vector2.Distance(SelfTransform.position, InputPosition);

        // For the first second of a press the circle scale follows AnimationCircle, then snaps
        // back to 1.
        if (CircleIsAnimated)
        {
            timer += Time.deltaTime;
            var s = AnimationCircle.Evaluate(timer);
            Circle.transform.localScale = new Vector3(s, s);

            if (timer > 1f)
            {
                timer = 0f;
                CircleIsAnimated = false;
                Circle.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }

        if (!CircleSprite.enabled)
        {
            CircleSprite.enabled = true;
        }

        if (distance > DistantionNeedToHold)
        {
            ArrowLineSprite.enabled = true;

            if (!IsStringing)
            {
                IsStringing = true;
                StringingSound();
            }
        }
        else
        {
            ArrowLineSprite.enabled = false;
            IsStringing = false;
        }

        var returnVelocity = ArrowLine.SelfTransform.position - InputPosition;

        var rotation = Quaternion.LookRotation(-returnVelocity, Vector3.forward);
        ArrowLine.SelfTransform.rotation = new Quaternion(0f, 0f, rotation.z, rotation.w);

        float dis = distance;

        // Arrow and circle lengths are clamped to the pull range: a distance of 0.2 draws 0.5, and
        // 5 draws 3.5.
        if (distance < DistantionNeedToHold)
        {
            dis = DistantionNeedToHold;
        }

        if (dis > MaxArrowDistantion)
        {
            dis = MaxArrowDistantion;
        }

        ArrowLine.SelfTransform.localScale = new Vector3(ArrowLine.SelfTransform.localScale.x, dis, ArrowLine.SelfTransform.localScale.z);
        CircleSprite.transform.localScale = new Vector3(dis, dis, dis);
        CircleSprite.transform.localPosition = new Vector3(0f, 0.35f, 3.39f);
    }

    /// <summary>
    /// Also runs on the loss event, so a disc aimed during a loss drops its arrow.
    /// </summary>
    private void HideLine()
    {
        if (ArrowLineSprite.enabled)
        {
            ArrowLineSprite.enabled = false;
        }

        if (CircleSprite != null && CircleSprite.enabled)
        {
            CircleSprite.enabled = false;
        }

        if (gameObject.layer != 0)
        {
            gameObject.layer = 0;
        }
    }

    private void ResetBehaviour()
    {
        PuckBehaviour = null;
    }

    /// <summary>
    /// Merge rule for two solid discs of equal score that are not dying or crowned. The one moving
    /// at least as fast absorbs the other. Both discs get this callback; whichever runs first sets
    /// the other to Destroing, so the other's call returns at the first check.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (State == PuckState.Destroing || State == PuckState.FinalMerge)
        {
            return;
        }

        var otherStats = other.gameObject.GetComponent<PuckGeneric>();

        if (otherStats == null || Rigidbody == null || otherStats.Rigidbody == null
            || otherStats.State == PuckState.Destroing
            || otherStats.State == PuckState.FinalMerge)
        {
            return;
        }
        if (otherStats.IsPhantomState || IsPhantomState)
        {
            return;
        }

        // Differing scores restore solid collisions that may have been ignored while the scores
        // matched.
        if (otherStats.Score != Score)
        {
            ResetIgnoreCollision(otherStats);
            return;
        }

        if (Rigidbody.velocity.magnitude >= otherStats.Rigidbody.velocity.magnitude)
        {
            PucksPauseController.Instance.CancelInvokeTimer(gameObject);
            MergeSound();
            Animator.enabled = true;
            Animator.SetTrigger("Merging");

            // Destroying the other disc first raises CountOfAbsorption before Absorption doubles
            // this disc's score.
            otherStats.SetDestroyingState();

            otherStats.GetSameCollisionPuck(this);
            otherStats.SelfCollider2D.enabled = false;

            Absorption(otherStats);
        }
    }

    /// <summary>
    /// Multiplies Score by the bonus count, for example 1024 × 8 = 8192, capped to 4096 unless
    /// crown merging is on. The result is added to the player score, and ChangeSprite crowns the
    /// disc when it reaches MaxScore.
    /// </summary>
    public void XBonusCollision(MultiplyGeneric other)
    {
        var score = other.XBonusCount * Score;
        if (!isCrownMergingAvailable && score > MaxScore)
        {
            score = MaxScore;
        }

        ScoreController.Instance.PlusScore(score);
        other.SetTextScore(score);
        Score = score;

        ChangeSprite(false);
        AudioController.Instance.PlayAudio("Kombo");
        other.SetMergeState();
    }

    /// <summary>
    /// Same merge rule as OnTriggerEnter2D, without the merge sound. It catches overlaps that were
    /// already there when a merge became possible, such as a ghost turning solid.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (State == PuckState.Destroing || State == PuckState.FinalMerge)
        {
            return;
        }

        var otherStats = other.gameObject.GetComponent<PuckGeneric>();

        if (otherStats == null || Rigidbody == null || otherStats.Rigidbody == null
            || otherStats.State == PuckState.Destroing
            || otherStats.State == PuckState.FinalMerge)
        {
            return;
        }

        if (otherStats.IsPhantomState || IsPhantomState)
        {
            return;
        }

        if (otherStats.Score != Score)
        {
            ResetIgnoreCollision(otherStats);
            return;
        }

        if (Rigidbody.velocity.magnitude >= otherStats.Rigidbody.velocity.magnitude)
        {
            PucksPauseController.Instance.CancelInvokeTimer(gameObject);

            Animator.enabled = true;
            Animator.SetTrigger("Merging");

            otherStats.SetDestroyingState();

            otherStats.GetSameCollisionPuck(this);
            otherStats.SelfCollider2D.enabled = false;

            Absorption(otherStats);
        }
    }

    /// <summary>
    /// Stationary contacts are ignored. Hitting an Edge-tagged object spawns a particle at the
    /// first contact point, rotated so its right axis follows the contact normal; any other hit
    /// plays the clash sound.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (Rigidbody.velocity.magnitude <= 0f)
        {
            return;
        }

        Animator.enabled = true;
        Animator.SetTrigger("Bounce");

        if (other.gameObject.tag != "Edge")
        {
            ClashSound();
        }
        else
        {
            var contactPoint = other.contacts[0];

            var rot = Quaternion.FromToRotation(Vector3.right, contactPoint.normal);
            var pos = contactPoint.point;

            var part = PoolManagerPart.Instance.GetObjectByHash("CollisionEdge") as Part;
            part.SelfParticleSystem.Play();
            part.SelfTransform.position = new Vector3(pos.x, pos.y, Z_POS_PARTICLE);
            part.SelfTransform.rotation = rot;

            EdgeCollisionSound();
        }
    }

    /// <summary>
    /// With super bounce, leaving a contact that is not an Edge doubles speed while it is under 80:
    /// 50 becomes 100, 100 stays 100.
    /// </summary>
    private void OnCollisionExit2D(Collision2D other)
    {
        if (Rigidbody.velocity.magnitude <= 0)
        {
            return;
        }

        if (SelfCollider2D.sharedMaterial != PucksPerkController.Instance.SuperBounceMaterial)
        {
            return;
        }

        if (other.gameObject.tag != "Edge")
        {
            if (Rigidbody.velocity.magnitude < 80f)
                Rigidbody.velocity = Rigidbody.velocity * 2f;
        }
    }

    #endregion

    /// <summary>
    /// Empty handler that fills the touch-stay subscription.
    /// </summary>
    private void DoNothing()
    {

    }

    #region

    /// <summary>
    /// Records which disc absorbed this one.
    /// </summary>
    public void GetSameCollisionPuck(PuckGeneric samePuck)
    {
        SameCollisionPuck = samePuck;
    }

    /// <summary>
    /// Ends super bounce first, so a merge stops the perk. It then doubles Score (8 + 8 gives 16),
    /// updates the sprite and passes the new score to the absorbed disc's text.
    /// </summary>
    private void Absorption(PuckGeneric other)
    {
        if (SelfCollider2D.sharedMaterial == PucksPerkController.Instance.SuperBounceMaterial)
        {
            NormalizationAfterPerk();
        }

        SetAbsorptionState();
        Score *= 2;
        ChangeSprite(false); 
        other.SetTextScore(Score);
        ScoreController.Instance.PlusScore(Score);
    }

    /// <summary>
    /// Updates the look for the current Score. At or above MaxScore the disc is crowned and drawn
    /// above the others, with crown text Score / MaxScore (8192 gives "2") only when crown merging
    /// is on. isEnable true, used from OnEnable, skips the trail.
    /// </summary>
    public void ChangeSprite(bool isEnable)
    {
        MySprite.sortingOrder = 0;
        bool crownText = isCrownMergingAvailable;

        if (Score >= MaxScore)
        {
            SetFinalMergeState();
            MySprite.sortingOrder = 20;
        }
        else
        {
            crownText = false;
        }

        if (crownText)
        {
            TextOnCrown.text = (Score / MaxScore).ToString();
            TextOnCrown.GetComponent<MeshRenderer>().sortingOrder = 25;
        }
        else
        {
            TextOnCrown.text = string.Empty;
        }

        MySprite.sprite = PuckController.Instance.GetNewColorPuck(Score);

        if (!isEnable)
        {
            Trail.SetTail(this);
        }
    }
    #endregion

    #region MonoBehaviourMethods

    /// <summary>
    /// Resets the disc each time it is enabled: count, score, physics, ghost flag and timers. It
    /// then starts velocity polling and subscribes to the loss event. In TimeGenerationMode it also
    /// restarts PuckController's generation timer.
    /// </summary>
    private void OnEnable()
    {
        if (BarController.Instance != null)
        {
            BarController.Instance.SetValue((int)PuckController.Instance.PucksCount);
        }

        if (PuckController.Instance.GameMode == GameMode.TimeGenerationMode)
        {
            PucksPauseController.Instance.CancelInvokeTimer(PuckController.Instance.gameObject);
            PucksPauseController.Instance.InvokeTimer(PuckController.Instance.gameObject, PuckController.Instance.CallGenerationPuck, PuckController.Instance.SecondToNextGeneratingInTimeGeneratingMode);
        }


        // Init runs before anything that uses ArrowLineSprite or Drag.
        Init();

        Shining.SetActive(false);

        PucksPauseController.Instance.CancelInvokeTimer(gameObject);

        Score = StartScore;
        ChangeSprite(true);

        PucksPauseController.Instance.CancelInvokeTimer(gameObject);
        Animator.enabled = true;
        Animator.ResetTrigger("Destroy");
        Animator.ResetTrigger("FinalMerge");
        Rigidbody.drag = Drag;
        Rigidbody.isKinematic = false;
        Rigidbody.gravityScale = 0f;
        SameCollisionPuck = null;
        // A disc put away as a ghost comes back solid; SetInitState makes it a ghost again if
        // needed.
        IsPhantomState = false;
        MySprite.color = new Color(1f, 1f, 1f, 1f);
        SelfCollider2D.enabled = true;
        PuckBehaviour = null;
        PuckController.Instance.PucksCount++;
        GUIWrapper.Instance.ParameterPucksLeft.Value = PuckController.Instance.PucksCount;
        Trail.DisableTail();
        PucksPauseController.Instance.InvokeTimer(gameObject, CheckVelocity, 0.05f);
        LevelGenerator.Instance.OnLoose += ResetBehaviour;
        LevelGenerator.Instance.OnLoose += HideLine;
    }

    /// <summary>
    /// Removes all subscriptions and this object's timers.
    /// </summary>
    private void OnDisable()
    {
        if (BarController.Instance != null)
        {
            BarController.Instance.SetValue((int)PuckController.Instance.PucksCount);
        }

        InputController.Instance.OnTouchStay -= DoNothing;
        InputController.Instance.OnTouchDown -= SetVelocityState;
        InputController.Instance.OnTouchUp -= SetMoveState;
        LevelGenerator.Instance.OnLoose -= HideLine;
        LevelGenerator.Instance.OnLoose -= ResetBehaviour;

        // FinalMerge discs were already removed from the count in SetFinalMergeState, ghosts in
        // SetPhantomState.
        if (State != PuckState.FinalMerge && !IsPhantomState)
        {
            PuckController.Instance.PucksCount--;

            // Below the disc limit moving is allowed again, except in LimitMoveMode with no moves
            // left.
            if (PuckController.Instance.PucksCount < PuckController.Instance.MaxCountOfPucks)
            {
                if (PuckController.Instance.GameMode != GameMode.LimitMoveMode ||
                   (PuckController.Instance.GameMode == GameMode.LimitMoveMode && PuckController.Instance.limitCountOfMoves > 0))
                {
                    PuckController.Instance.IsPuckCanMoving = true;
                }
            }
        }

        if (State != PuckState.Destroing && State != PuckState.FinalMerge && GUIWrapper.Instance.ParameterPucksLeft != null)
        {
            GUIWrapper.Instance.ParameterPucksLeft.Value = PuckController.Instance.PucksCount;
        }

        PucksPauseController.Instance.CancelInvokeTimer(gameObject);
    }

    /// <summary>
    /// Drops the input and loss-event subscriptions in case the object is destroyed without being
    /// disabled first.
    /// </summary>
    private void OnDestroy()
    {
        InputController.Instance.OnTouchStay -= DoNothing;
        InputController.Instance.OnTouchDown -= SetVelocityState;
        InputController.Instance.OnTouchUp -= SetMoveState;
        LevelGenerator.Instance.OnLoose -= HideLine;
        LevelGenerator.Instance.OnLoose -= ResetBehaviour;
    }

    #endregion
}
