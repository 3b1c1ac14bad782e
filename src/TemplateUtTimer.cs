/*
 * Runs a list of child actions one at a time on a repeating schedule and keeps its state in a
 * storage template. OnSetup reads the storage, the first delay ("start"), the interval ("period"),
 * an optional "reset" span and the "auto" flag. It then restores or creates the next due time and
 * the current action. Due work happens either when Run is called or, with auto on, through Invoke
 * callbacks scheduled by SetAuto and AutoRun. Each run executes the current active action, moves
 * on to the next active one in a loop, and writes the due time and action name back to storage
 * under keys built from the GameObject name.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;
using org.unixtimestamp;
using UnityEngine;

public class TemplateUtTimer : TemplateBase
{
    /// <summary>
    /// Upper bound on catch-up runs in SetAuto; the loop actually allows this count plus one before
    /// giving up.
    /// </summary>
    private const int                   MAX_AUTO_ITERATION_COUNT = 32;

    private TemplateUtStorage           mStorage;
    private TimeSpan                    mStart;
    private TimeSpan                    mPeriod;
    /// <summary>
    /// Null when no "reset" is configured. Otherwise it is the idle span after the due time past
    /// which Run rewinds to the first action.
    /// </summary>
    private TimeSpan?                   mReset;
    private bool                        mAuto;
    /// <summary>
    /// UTC moment the next run is due; every change goes through SetTime so that storage stays in
    /// step.
    /// </summary>
    private DateTime                    mTime;
    private List<TemplateUtTimerAction> mActions = new List<TemplateUtTimerAction>();
    private TemplateUtTimerAction       mCurrentAction;

    public TemplateUtTimer()
    {
    }

    public override void OnSetup( UTXmlParser.Tag tag )
    {
        UnityEngine.Debug.Log ("IT IS START OF TemplateUtTimer __________");
        // SetTime and LoadActions at the end of this method read this storage, so setup depends on
        // it being found.
        UTXmlParser.Attribute storage = Tag.FindAttribute("storage");
        if ( storage != null )
        {
            mStorage = TemplateRoot.Instance.FindTemplate<TemplateUtStorage>( storage.Value );
            if ( mStorage == null )
            {
                Debug.LogError("TemplateUtTimer - please specify correct parameter: storage");
            }
        }
        else
        {
            Debug.LogError("TemplateUtTimer - parameter reqired: storage");
        }

        UTXmlParser.Attribute start = Tag.FindAttribute("start");
        if ( start != null )
        {
            if ( TimeSpan.TryParse( start.Value, out mStart) == false )
            {
                Debug.LogError("TemplateUtTimer - please specify correct parameter: start");
            }
        }
        else
        {
            Debug.LogError("TemplateUtTimer - parameter reqired: start");
        }

        UTXmlParser.Attribute period = Tag.FindAttribute("period");
        if ( period != null )
        {
            if ( TimeSpan.TryParse( period.Value, out mPeriod ) == false )
            {
                Debug.LogError("TemplateUtTimer - please specify correct parameter: period");
            }
        }
        else
        {
            Debug.LogError("TemplateUtTimer - parameter reqired: period");
        }

        UTXmlParser.Attribute reset = Tag.FindAttribute( "reset" );
        if ( reset != null )
        {
            TimeSpan resetTimeSpan;
            if ( TimeSpan.TryParse( reset.Value, out resetTimeSpan ) == false )
            {
                Debug.LogError("TemplateUtTimer - please specify correct parameter: reset");
            }
            else
            {
                mReset = resetTimeSpan;
            }
        }

        UTXmlParser.Attribute auto = Tag.FindAttribute( "auto" );
        if ( auto != null )
        {
            if ( auto.Value.IsBoolean() == false )
            {
                Debug.LogError("TemplateUtTimer - please specify correct parameter: auto");
            }
            else
            {
                mAuto = auto.Value.AsBoolean().Value;
            }
        }

        // SetTime must run first to load or create the due time; LoadActions then restores the
        // current action from the same storage.
        SetTime();
        LoadActions();
    }

    public override void OnStart()
    {
        SetAuto();
    }

    public TemplateUtStorage Storage
    {
        get
        {
            return mStorage;
        }
    }

    public void Run()
    {
        var current = DateTime.UtcNow;
        // Example: the run is due at 10:00 with a reset of one day. A call at 11:00 the next day
        // rewinds to the first action before running. A call at 10:30 the same day just runs the
        // current action.
        if ( mReset.HasValue == true && current > mTime + mReset.Value )
        {
            mCurrentAction = mActions.FirstOrDefault();
            // The next due time counts from now, not from the old due time, so missed periods are
            // not made up here.
            SetTime(current + mPeriod);
            RunNextAction();
        }
        else 
        if ( current > mTime )
        {
            SetTime( current + mPeriod );
            RunNextAction();
        }
    }

    /// <summary>
    /// The action's IsActive setter writes the change to storage, so it survives reloads.
    /// </summary>
    public void SetActivity( string actionName, bool isActive )
    {
        TemplateUtTimerAction action = mActions.Where( (TemplateUtTimerAction a) => { return a.name == actionName; } ).FirstOrDefault();
        if ( action == null )
        {
            Debug.LogErrorFormat( "TemplateUtTimer.SetActivity - action is not found: {0}", actionName );
        }
        else
        {
            action.IsActive = isActive;
        }
    }

    /// <summary>
    /// Pushes the due time one period from now and, with auto on, reschedules the callback to
    /// match.
    /// </summary>
    public void Reset()
    {
        var current = DateTime.UtcNow;
        SetTime( current + mPeriod );

        AutoReset();
    }

    public string StorageName
    {
        get
        {
            // Key prefix shared with the actions, for example "Timer.DailyBonus" for a GameObject
            // named DailyBonus.
            return String.Join(".", new string[] { "Timer", gameObject.name });
        }
    }

    public string StorageNameTime
    {
        get
        {
            return String.Join(".", new string[] { StorageName, "Time" });
        }
    }

    public string StorageNameAction
    {
        get
        {
            return String.Join(".", new string[] { StorageName, "Action" });
        }
    }

    public DateTime Time
    {
        get
        {
            return mTime;
        }
    }

    /// <summary>
    /// Restores the due time from storage if it is there; otherwise sets it to now plus "start" and
    /// saves it. Times are stored as invariant-culture strings so they parse the same whatever the
    /// device culture.
    /// </summary>
    public void SetTime()
    {
        if ( mStorage.HasKey( StorageNameTime ) == true )
        {
            // When parsing fails, TryParse leaves mTime at DateTime.MinValue and only an error is
            // logged, so the timer is at once overdue.
            if ( DateTime.TryParse((string)mStorage.GetValue( StorageNameTime ), CultureInfo.InvariantCulture, DateTimeStyles.None, out mTime ) == false )
            {
                Debug.LogError("TemplateUtTimer.SetTime - not possible to restore Time");
            }
            Debug.LogFormat("TemplateUtTimer.SetTime - time is loaded from storage: {0}", mTime.ToString(CultureInfo.InvariantCulture));
        }
        else
        {
            var current = DateTime.UtcNow;
            mTime = current + mStart;
            mStorage.SetValue( StorageNameTime, mTime.ToString(CultureInfo.InvariantCulture) );
            Debug.LogFormat("TemplateUtTimer.SetTime - time is generated: {0}", mTime.ToString(CultureInfo.InvariantCulture));
        }

        Debug.LogFormat("TemplateUtTimer.SetTime - current time is: {0}", mTime.ToString(CultureInfo.InvariantCulture));
    }

    private void SetTime( DateTime time )
    {
        mTime = time;

        mStorage.SetValue( StorageNameTime, mTime.ToString(CultureInfo.InvariantCulture) );

        Debug.LogFormat("TemplateUtTimer.SetTime() - current time is: {0}", mTime.ToString(CultureInfo.InvariantCulture));
    }

    private void LoadActions()
    {
        // Actions are kept in the order FindAllTemplates returns them, and that order is the run
        // sequence.
        mActions.AddRange( FindAllTemplates<TemplateUtTimerAction>() );

        if ( mStorage.HasKey( StorageNameAction ) == true )
        {
            string currentActionName = (string)mStorage.GetValue( StorageNameAction );

            // A stored name that matches no action falls back to the first action.
            mCurrentAction = mActions.Where( (TemplateUtTimerAction a) => { return a.name == currentActionName; } ).FirstOrDefault();
            if ( mCurrentAction == null )
            {
                mCurrentAction = mActions.FirstOrDefault();

                Debug.LogFormat( "TemplateUtTimer.LoadActions - coulnd't find action: {0}", gameObject.name );
            }

            if ( mCurrentAction == null )
            {
                Debug.LogErrorFormat( "TemplateUtTimer.LoadActions - coulnd't find default action: {0}", gameObject.name );
            }
        }
        else
        {
            mCurrentAction = mActions.FirstOrDefault();

            if ( mCurrentAction == null )
            {
                Debug.LogErrorFormat( "TemplateUtTimer.LoadActions - coulnd't find default action: {0}", gameObject.name );
            }
        }
    }

    /// <summary>
    /// Runs the first active action at or after the current one, then moves the current pointer to
    /// the next active action after it, wrapping to the start, and stores its name. Example with A,
    /// B (inactive) and C, current A: A runs and current becomes C. Next time C runs and current
    /// wraps to A.
    /// </summary>
    private void RunNextAction()
    {
        int? index = FindFirstActiveIndex( mActions, mActions.IndexOf(mCurrentAction) );
        if ( index.HasValue == false )
        {
            Debug.LogFormat("TemplateUtTimer.RunNextAction - there is no active actions: {0}", gameObject.name);
            return;
        }

        mActions[index.Value].Run();
        // With a single active action this wraps back to the same index, so that action runs every
        // time.
        int? next = FindFirstActiveIndex( mActions, index.Value + 1 );
        if ( next.HasValue == false )
        {
            Debug.LogFormat("TemplateUtTimer.RunNextAction - there is no next actions: {0}", gameObject.name);
            return;
        }

        mCurrentAction = mActions[next.Value];
        mStorage.SetValue( StorageNameAction, mCurrentAction.name );
    }

    /// <summary>
    /// Returns the index of the first active action, scanning from startingIndex and wrapping
    /// around, or null when none is active. A start past the end wraps to 0.
    /// </summary>
    private static int? FindFirstActiveIndex( List<TemplateUtTimerAction> actions, int startingIndex )
    {
        int index = startingIndex;
        if ( index >= actions.Count )
        {
            index = 0;
        }

        for ( int i = 0; i < actions.Count; i++ )
        {
            if ( actions[index].IsActive == true )
            {
                return index;
            }

            index ++;
            if ( index >= actions.Count )
            {
                index = 0;
            }
        }

        // After a full loop the index is back at its starting value, which was already found
        // inactive, so this returns null.
        if ( actions[index].IsActive == false ) // last iteration
        {
            return null;
        }

        return index;
    }

    /// <summary>
    /// On regaining focus the pending callback is dropped, and SetAuto works it out again from the
    /// stored due time, catching up on time spent in the background.
    /// </summary>
    private void OnApplicationFocus( bool focusStatus )
    {
        if ( focusStatus == true )
        {
            CancelInvoke("AutoRun");
            SetAuto();
        }
    }

    /// <summary>
    /// Catches up on periods missed since the due time and schedules the next AutoRun. Example with
    /// a period of 1h and a due time 3.5h ago: runTime is 3.5h, three actions run and 0.5h is left.
    /// The due time becomes now plus 0.5h and AutoRun fires in 30 minutes.
    /// </summary>
    private void SetAuto()
    {
        if ( mAuto == true )
        {
            var current = DateTime.UtcNow;
            if ( current > mTime )
            {
                TimeSpan runTime = current - mTime;

                int iterationCount = MAX_AUTO_ITERATION_COUNT;
                while ( runTime > mPeriod )
                {
                    RunNextAction();
                    runTime -= mPeriod;
                    // After too many catch-up runs the remainder is dropped, so the due time
                    // becomes now and AutoRun fires right away.
                    if ( (--iterationCount) < 0 )
                    {
                        runTime = new TimeSpan(0);
                        break;
                    }
                }

                DateTime time = current + runTime;
                SetTime( time );

                Invoke( "AutoRun", (float)runTime.TotalSeconds );
            }
            else
            {
                // Not yet due, so the wait lasts exactly until the stored due time.
                TimeSpan runTime = mTime - current;
                Invoke( "AutoRun", (float)runTime.TotalSeconds );
            }
        }
    }

    /// <summary>
    /// Callback that schedules itself: it moves the due time one period from now, runs the next
    /// action, and sets itself to fire again one period later.
    /// </summary>
    private void AutoRun()
    {
        var current = DateTime.UtcNow;
        SetTime( current + mPeriod );

        RunNextAction();

        Invoke("AutoRun", (float)mPeriod.TotalSeconds);
    }

    /// <summary>
    /// Only reschedules the callback; Reset sets the due time itself before calling this.
    /// </summary>
    private void AutoReset()
    {
        if ( mAuto == true )
        {
            CancelInvoke("AutoRun");
            Invoke("AutoRun", (float)mPeriod.TotalSeconds);
        }
    }
}
