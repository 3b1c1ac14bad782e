/*
 * Wraps one scripted action that belongs to a timer, with an on/off flag kept in storage. Setup
 * finds the owning timer and picks a storage, either its own or the timer's. It then compiles the
 * "action" expression and restores the flag, which defaults to active. The timer calls Run, which
 * executes the expression only while the action is active.
 */
using System;
using System.IO;
using System.Linq;
using org.unixtimestamp;
using UnityEngine;

public class TemplateUtTimerAction : TemplateBase
{
    private TemplateUtTimer             mTimer;
    private TemplateUtStorage           mStorage;
    private IExpression                 mAction;
    private bool                        mIsActive;

    public TemplateUtTimerAction()
    {
    }

    public override void OnSetup( UTXmlParser.Tag tag )
    {
        UnityEngine.Debug.Log ("IT IS START OF TemplateUtTimerAction __________");

        ResolveTimer();

        UTXmlParser.Attribute storage = Tag.FindAttribute("storage");
        if (storage != null)
        {
            mStorage = TemplateRoot.Instance.FindTemplate<TemplateUtStorage>( storage.Value );
            if ( mStorage == null )
            {
                Debug.LogError("TemplateUtTimerAction - please specify correct parameter: storage");
                // Falling back to the timer's storage needs the timer's OnSetup to have set that
                // storage already.
                mStorage = mTimer.Storage;
            }
        }
        else
        {
            mStorage = mTimer.Storage;
        }

        UTXmlParser.Attribute action = Tag.FindAttribute("action");
        if (action != null)
        {
            mAction = Expression.Create( this, action.Value );
        }
        else
        {
            Debug.LogError("TemplateUtTimerAction - parameter reqired: action");
        }

        SetActive();
    }

    public bool IsActive
    {
        get
        {
            return mIsActive;
        }
        set
        {
            mIsActive = value;
            // Saved under "Timer.<timer object>.<action object>" so the flag survives restarts.
            mStorage.SetValue( StorageName, value );
        }
    }

    public void Run()
    {
        if ( IsActive == true )
        {
            mAction.Execute();
        }
    }

    private string StorageName
    {
        get
        {
            ResolveTimer();

            return String.Join(".",new string[] { mTimer.StorageName, name });
        }
    }
    
    private void SetActive()
    {
        if ( mStorage.HasKey(StorageName) == true )
        {
            // The stored value is cast straight to bool, so the storage must hand back a bool for
            // this key.
            mIsActive = (bool)mStorage.GetValue(StorageName);
        }
        else
        {
            mIsActive = true;
        }
    }

    private void ResolveTimer()
    {
        if ( mTimer == null )
        {
            mTimer = ResolveTemplate<TemplateUtTimer>();
        }
    }
}
