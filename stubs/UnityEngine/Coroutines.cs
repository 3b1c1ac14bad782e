// Stand-in for Unity's coroutines (UnityEngine): Coroutine, YieldInstruction, WaitForSeconds,
// WaitForFixedUpdate, WaitForEndOfFrame and the scheduler that Engine.Frame steps. A coroutine
// yields null (next frame), a wait, another Coroutine (waits for it) or an IEnumerator (runs it
// nested); coroutines stop with their MonoBehaviour or when its GameObject is deactivated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Each Engine.Frame runs exactly one fixed step, so a coroutine waiting on WaitForFixedUpdate
    /// resumes once per frame. Unity may run zero or several fixed steps in one frame.
    /// </summary>
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;

        public WaitForSeconds(float seconds)
        {
            mSeconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal bool mDone;
        internal Coroutines.Wait mWait;
        internal double mResumeTime;
        internal Coroutine mWaitFor;

        internal Coroutine()
        {
        }
    }

    internal static class Coroutines
    {
        internal enum Wait { Frame, Seconds, FixedUpdate, EndOfFrame, Coroutine }

        private static readonly List<Coroutine> sRunning = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null");
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { mOwner = owner };
            coroutine.mStack.Push(routine);
            Step(coroutine);
            if (!coroutine.mDone)
            {
                sRunning.Add(coroutine);
            }
            return coroutine;
        }

        internal static void Stop(Coroutine coroutine)
        {
            if (coroutine != null)
            {
                coroutine.mDone = true;
                sRunning.Remove(coroutine);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var coroutine in sRunning)
            {
                if (coroutine.mOwner == (object)owner)
                {
                    coroutine.mDone = true;
                }
            }
            sRunning.RemoveAll(c => c.mDone);
        }

        // Runs the coroutine until its next yield.
        private static void Step(Coroutine coroutine)
        {
            while (true)
            {
                if (coroutine.mStack.Count == 0)
                {
                    coroutine.mDone = true;
                    return;
                }
                var top = coroutine.mStack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Messages.Report(e);
                    coroutine.mDone = true;
                    return;
                }
                if (coroutine.mDone)
                {
                    return;
                }
                if (!more)
                {
                    coroutine.mStack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds seconds:
                        coroutine.mWait = Wait.Seconds;
                        coroutine.mResumeTime = Time.sTime + seconds.mSeconds;
                        return;
                    case WaitForFixedUpdate _:
                        coroutine.mWait = Wait.FixedUpdate;
                        return;
                    case WaitForEndOfFrame _:
                        coroutine.mWait = Wait.EndOfFrame;
                        return;
                    case Coroutine other:
                        coroutine.mWait = other.mDone ? Wait.Frame : Wait.Coroutine;
                        coroutine.mWaitFor = other;
                        return;
                    case IEnumerator nested:
                        coroutine.mStack.Push(nested);
                        continue;
                    default:
                        coroutine.mWait = Wait.Frame;
                        return;
                }
            }
        }

        // Resumes the coroutines waiting for this point of the frame (Frame also covers Seconds and Coroutine).
        internal static void Resume(Wait phase)
        {
            foreach (var coroutine in sRunning.ToArray())
            {
                if (coroutine.mDone)
                {
                    continue;
                }
                if (Object.IsNull(coroutine.mOwner) || !coroutine.mOwner.gameObject.activeInHierarchy)
                {
                    coroutine.mDone = true;
                    continue;
                }
                bool due;
                switch (coroutine.mWait)
                {
                    case Wait.Seconds:
                        due = phase == Wait.Frame && Time.sTime + 1e-5 >= coroutine.mResumeTime;
                        break;
                    case Wait.Coroutine:
                        due = phase == Wait.Frame && coroutine.mWaitFor.mDone;
                        break;
                    default:
                        due = coroutine.mWait == phase;
                        break;
                }
                if (due)
                {
                    Step(coroutine);
                }
            }
            sRunning.RemoveAll(c => c.mDone);
        }
    }
}
