// Stand-in for Unity's Animator: there are no state machines or clips here, only the animation
// events. The scene declares, per trigger, which methods the trigger's animation calls and when
// (AddTriggerEvent, stand-in only; AddEnableEvent for the state played when enabled); SetTrigger
// schedules them, and while the Animator is enabled on an active object their time runs at its
// speed and each event is sent to the object's scripts with SendMessage, as Unity's animation
// events are.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private struct TriggerEvent
        {
            public string Trigger;
            public string Method;
            public float Delay;
        }

        private sealed class PendingEvent
        {
            public string Trigger;
            public string Method;
            public float Remaining;
        }

        private readonly List<TriggerEvent> mDeclared = new List<TriggerEvent>();
        private readonly List<PendingEvent> mPending = new List<PendingEvent>();

        public float speed { get; set; } = 1f;

        /// <summary>
        /// Stand-in only: declares that the animation started by <paramref name="trigger"/> calls
        /// <paramref name="methodName"/> on this object <paramref name="delay"/> seconds later.
        /// </summary>
        public void AddTriggerEvent(string trigger, string methodName, float delay = 0.1f)
        {
            mDeclared.Add(new TriggerEvent { Trigger = trigger, Method = methodName, Delay = delay });
        }

        /// <summary>
        /// Stand-in only: declares that the state the Animator plays when enabled calls
        /// <paramref name="methodName"/> <paramref name="delay"/> seconds later; scheduled on each
        /// enable, dropped on disable (Unity restarts the default state then).
        /// </summary>
        public void AddEnableEvent(string methodName, float delay)
        {
            mDeclared.Add(new TriggerEvent { Trigger = null, Method = methodName, Delay = delay });
        }

        internal override void EngineEnable()
        {
            foreach (var declared in mDeclared)
                if (declared.Trigger == null)
                    mPending.Add(new PendingEvent { Trigger = null, Method = declared.Method, Remaining = declared.Delay });
        }

        /// <summary>Starts the trigger's animation: its events are scheduled again from now.</summary>
        public void SetTrigger(string name)
        {
            mPending.RemoveAll(p => p.Trigger == name);
            foreach (var declared in mDeclared)
                if (declared.Trigger == name)
                    mPending.Add(new PendingEvent { Trigger = name, Method = declared.Method, Remaining = declared.Delay });
        }

        /// <summary>Cancels the trigger: its events that have not fired yet are dropped.</summary>
        public void ResetTrigger(string name)
        {
            mPending.RemoveAll(p => p.Trigger == name);
        }

        internal override void EngineTick(float dt)
        {
            if (mPending.Count == 0)
                return;
            foreach (var pending in mPending.ToArray())
            {
                if (!mPending.Contains(pending))
                    continue;
                pending.Remaining -= dt * speed;
                // 1e-4 s: frame steps summed in floats fall a little short.
                if (pending.Remaining > 1e-4f)
                    continue;
                mPending.Remove(pending);
                gameObject.SendMessage(pending.Method, SendMessageOptions.DontRequireReceiver);
            }
        }

        // Unity resets an Animator whose object is switched off: the events still waiting are
        // dropped. A disabled Animator (the game's pause) keeps them for when it is enabled again.
        internal override void EngineDisable()
        {
            if (!gameObject.activeInHierarchy)
                mPending.Clear();
            mPending.RemoveAll(p => p.Trigger == null);
        }
    }
}
