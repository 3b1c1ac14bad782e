/*
 * Keeps a queue of delayed callbacks ordered by absolute fire time on the Timer.Instance clock.
 * InvokeTimer inserts each entry in order, FixedUpdate runs and removes every due entry, and the
 * CancelInvokeTimer overloads drop entries by owner, by owner and delegate, or all at once. That
 * clock stops while paused, so delays count only unpaused game time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PauseControll : MimelixMonoBehaviour
{
    [HideInInspector]
    public LinkedList<InvokeObject> invokeObj = new LinkedList<InvokeObject>();
    private GameObject[] PausableObject;

    void FixedUpdate()
    {
        if (Timer.Instance.Pause)
            return;

        var cur = invokeObj.First;
        LinkedListNode<InvokeObject> next;

        while (cur != null)
        {
            next = cur.Next;

            // The list is sorted by timer, so the first entry not yet due ends the walk; an entry
            // due exactly now still fires.
            if (cur.Value.timer > Timer.Instance.time)
                break;
            else
                if (cur.Value.InvokeBehaviour == null)
                    invokeObj.Remove(cur.Value);
                else
                {
                    // The callback runs before its removal, so it may queue or cancel other timers
                    // during the walk.
                    cur.Value.InvokeBehaviour();
                    invokeObj.Remove(cur.Value);
                }

            // A callback that cancelled the next timer, or cleared them all, leaves it out of the
            // list: the walk goes on from the first timer still queued.
            cur = next != null && next.List == null ? invokeObj.First : next;
        }
    }

    public void InvokeTimer(MimelixMonoBehaviour mono, Action action, float timeToWait)
    {
        // The delay becomes an absolute fire time: with the clock at 10 and timeToWait 2, the
        // entry is due at 12.
        float time = timeToWait + GetTime();

        // Scans from the tail for the last entry due strictly earlier; with fire times [11, 13] a
        // new 12 lands between them. A new entry goes before existing ones with the same time, so
        // equal times run newest first.
        for (var cur = invokeObj.Last; cur != null; cur = cur.Previous)
        {
            if (cur.Value.timer < time)
            {
                invokeObj.AddAfter(cur, new InvokeObject(mono, action, time));
                return;
            }
        }

        // Reached when the list is empty or every entry is due at the same time or later.
        invokeObj.AddFirst(new InvokeObject(mono, action, time));
    }
	
	
	public void InvokeTimer(GameObject gameObj, Action action, float timeToWait)
    {
        float time = timeToWait + GetTime();

        for (var cur = invokeObj.Last; cur != null; cur = cur.Previous)
        {
            if (cur.Value.timer < time)
            {
                invokeObj.AddAfter(cur, new InvokeObject(gameObj, action, time));
                return;
            }
        }

        invokeObj.AddFirst(new InvokeObject(gameObj, action, time));
    }


    /// <summary>
    /// Removes every entry owned by mono; next is read first because a removed node no longer links
    /// to the rest.
    /// </summary>
    public void CancelInvokeTimer(MimelixMonoBehaviour mono)
    {
        var cur = invokeObj.First;
        LinkedListNode<InvokeObject> next;

        while (cur != null)
        {
            next = cur.Next;

            if (cur.Value.Mono == mono)
            {
                invokeObj.Remove(cur);
            }

            cur = next;
        }
    }
	
	
	public void CancelInvokeTimer(GameObject gameObj)
    {
        var cur = invokeObj.First;
        LinkedListNode<InvokeObject> next;

        while (cur != null)
        {
            next = cur.Next;

            if (cur.Value.GameObj == gameObj)
            {
                invokeObj.Remove(cur);
            }

            cur = next;
        }
    }

    /// <summary>
    /// Matches on both owner and delegate equality, so other callbacks of the same GameObject stay
    /// queued.
    /// </summary>
    public void CancelInvokeTimer(GameObject gameObj, Action action)
    {
        var cur = invokeObj.First;
        LinkedListNode<InvokeObject> next;

        while (cur != null)
        {
            next = cur.Next;

            if (cur.Value.GameObj == gameObj && action == cur.Value.InvokeBehaviour)
            {
                invokeObj.Remove(cur);
            }

            cur = next;
        }
    }


    public void CancelInvokeTimer()
    {
        invokeObj.Clear();
    }

    public float GetTime()
    {
        return Timer.Instance.time;
    }
}
