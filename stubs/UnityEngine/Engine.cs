// Stand-in for Unity's player loop (UnityEngine): the host-side entry points (LoadScene, Frame,
// Pause, Focus) and the lifecycle of components: Awake and OnEnable on activation, Start before
// the first update, FixedUpdate and Update each frame, OnDisable and OnDestroy; Invoke by name and
// delayed Destroy. One frame is one fixed step of 0.02 s.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every Frame here runs one FixedUpdate and one Update, and deltaTime is always FixedStep.
    /// Unity varies the frame time and may run zero or several FixedUpdates per frame.
    /// </summary>
    public static class Engine
    {
        public const float FixedStep = 0.02f;

        public static int FrameCount { get; private set; }

        internal static readonly List<GameObject> sGameObjects = new List<GameObject>();
        // Every live component, in creation order.
        internal static readonly List<Component> sComponents = new List<Component>();
        private static bool sDeferring;
        private static readonly List<MonoBehaviour> sStartPending = new List<MonoBehaviour>();

        private sealed class InvokeEntry
        {
            internal MonoBehaviour Target;
            internal string Method;
            internal double Time;
        }

        private static readonly List<InvokeEntry> sInvokes = new List<InvokeEntry>();

        private sealed class DestroyEntry
        {
            internal Object Target;
            internal double Time;
        }

        private static readonly List<DestroyEntry> sDestroys = new List<DestroyEntry>();

        /// <summary>Runs build (which creates the scene); afterwards every component whose object is
        /// active gets Awake then OnEnable, in creation order.</summary>
        public static void LoadScene(Action build)
        {
            sDeferring = true;
            try
            {
                build();
            }
            finally
            {
                sDeferring = false;
            }
            foreach (var component in sComponents.ToArray())
            {
                ActivateComponent(component);
            }
        }

        /// <summary>One frame of FixedStep seconds.</summary>
        public static void Frame()
        {
            WWW.PaceFrame();
            FrameCount++;
            Time.sTime = FrameCount * (double)FixedStep;
            Time.deltaTime = FixedStep;
            RunStarts();
            CallAll("FixedUpdate");
            try
            {
                Physics2D.Simulate(FixedStep);
            }
            catch (Exception e)
            {
                Messages.Report(e);
            }
            Coroutines.Resume(Coroutines.Wait.FixedUpdate);
            RunStarts();
            // Only FixedUpdate and Update are sent each frame. Unity also calls LateUpdate after
            // every Update, but no LateUpdate message is ever sent here.
            CallAll("Update");
            foreach (var component in sComponents.ToArray())
            {
                if (component.mOn && !component.mDestroyed)
                {
                    try
                    {
                        component.EngineTick(FixedStep);
                    }
                    catch (Exception e)
                    {
                        Messages.Report(e);
                    }
                }
            }
            RunInvokes();
            Coroutines.Resume(Coroutines.Wait.Frame);
            Coroutines.Resume(Coroutines.Wait.EndOfFrame);
            RunDestroys();
        }

        /// <summary>OnApplicationPause(paused) on every active script.</summary>
        public static void Pause(bool paused)
        {
            CallAllActive("OnApplicationPause", paused);
        }

        /// <summary>OnApplicationFocus(focus) on every active script.</summary>
        public static void Focus(bool focus)
        {
            CallAllActive("OnApplicationFocus", focus);
        }

        private static void CallAll(string message)
        {
            foreach (var component in sComponents.ToArray())
            {
                if (component is MonoBehaviour mb && mb.mOn && mb.mStarted && !mb.mDestroyed)
                {
                    Messages.Call(mb, message);
                }
            }
        }

        private static void CallAllActive(string message, bool value)
        {
            foreach (var component in sComponents.ToArray())
            {
                if (component is MonoBehaviour mb && !mb.mDestroyed && mb.gameObject.activeInHierarchy)
                {
                    Messages.Call(mb, message, value);
                }
            }
        }

        private static void RunStarts()
        {
            while (sStartPending.Count > 0)
            {
                var batch = sStartPending.ToArray();
                sStartPending.Clear();
                foreach (var mb in batch)
                {
                    // One disabled before its Start is queued again by its next OnEnable.
                    if (mb.mStarted || mb.mDestroyed || !mb.mOn)
                    {
                        continue;
                    }
                    mb.mStarted = true;
                    Messages.Call(mb, "Start");
                }
            }
        }

        internal static void Register(Component component)
        {
            sComponents.Add(component);
        }

        internal static void Unregister(Component component)
        {
            sComponents.Remove(component);
        }

        // The lifecycle on activation: Awake once, then OnEnable if enabled.
        internal static void ActivateTree(GameObject go)
        {
            if (sDeferring || go.mDestroyed || !go.activeInHierarchy)
            {
                return;
            }
            foreach (var component in go.mComponents.ToArray())
            {
                ActivateComponent(component);
            }
            foreach (var child in go.transform.mChildren.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    ActivateTree(child.gameObject);
                }
            }
        }

        internal static void ActivateComponent(Component component)
        {
            if (sDeferring || component.mDestroyed || !component.gameObject.activeInHierarchy)
            {
                return;
            }
            var mb = component as MonoBehaviour;
            if (!component.mAwoken)
            {
                component.mAwoken = true;
                component.EngineAwake();
                if (mb != null)
                {
                    Messages.Call(mb, "Awake");
                }
                if (component.mDestroyed || !component.gameObject.activeInHierarchy)
                {
                    return;
                }
            }
            if (component.mOn || (component is Behaviour behaviour && !behaviour.enabled))
            {
                return;
            }
            component.mOn = true;
            component.EngineEnable();
            if (mb != null)
            {
                Messages.Call(mb, "OnEnable");
                if (!mb.mStarted && !sStartPending.Contains(mb))
                {
                    sStartPending.Add(mb);
                }
            }
        }

        // The lifecycle on deactivation of go (already marked inactive): OnDisable, coroutines stop.
        internal static void DeactivateTree(GameObject go)
        {
            foreach (var component in go.mComponents.ToArray())
            {
                DisableComponent(component);
                if (component is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                }
            }
            foreach (var child in go.transform.mChildren.ToArray())
            {
                DeactivateTree(child.gameObject);
            }
        }

        internal static void DisableComponent(Component component)
        {
            if (!component.mOn)
            {
                return;
            }
            component.mOn = false;
            component.EngineDisable();
            if (component is MonoBehaviour mb)
            {
                Messages.Call(mb, "OnDisable");
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay)
        {
            sInvokes.Add(new InvokeEntry { Target = target, Method = method, Time = Time.sTime + Math.Max(0f, delay) });
        }

        internal static void CancelInvokes(MonoBehaviour target, string method)
        {
            sInvokes.RemoveAll(e => e.Target == (object)target && (method == null || e.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return sInvokes.Exists(e => e.Target == (object)target && e.Method == method);
        }

        // Due invokes in time order. Like Unity, an invoke does not run on an inactive object's script.
        private static void RunInvokes()
        {
            var due = sInvokes.FindAll(e => e.Time <= Time.sTime + 1e-5);
            due.Sort((a, b) => a.Time.CompareTo(b.Time));
            foreach (var entry in due)
            {
                if (!sInvokes.Remove(entry) || entry.Target.mDestroyed || !entry.Target.gameObject.activeInHierarchy)
                {
                    continue;
                }
                var method = Messages.Find(entry.Target.GetType(), entry.Method, 0);
                if (method == null)
                {
                    Debug.LogError("Trying to Invoke method: " + entry.Target.GetType().Name + "." + entry.Method + " couldn't be called.");
                    continue;
                }
                Messages.Run(entry.Target, method, null);
            }
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            sDestroys.Add(new DestroyEntry { Target = target, Time = Time.sTime + Math.Max(0f, delay) });
        }

        private static void RunDestroys()
        {
            var due = sDestroys.FindAll(e => e.Time <= Time.sTime + 1e-5);
            sDestroys.RemoveAll(due.Contains);
            foreach (var entry in due)
            {
                DestroyNow(entry.Target);
            }
        }

        private static void DestroyNow(Object target)
        {
            if (target.mDestroyed)
            {
                return;
            }
            switch (target)
            {
                case GameObject go:
                    DeactivateTree(go);
                    var parent = go.transform.mParent;
                    DestroyTree(go);
                    if (parent != null)
                    {
                        parent.mChildren.Remove(go.transform);
                    }
                    break;
                case Transform transform:
                    Debug.LogError("Can't destroy Transform component of '" + transform.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                case Component component:
                    DisableComponent(component);
                    DestroyComponent(component);
                    component.gameObject.mComponents.Remove(component);
                    break;
                default:
                    target.mDestroyed = true;
                    break;
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.mChildren.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (var component in go.mComponents.ToArray())
            {
                DestroyComponent(component);
            }
            go.mDestroyed = true;
            sGameObjects.Remove(go);
        }

        private static void DestroyComponent(Component component)
        {
            var mb = component as MonoBehaviour;
            if (mb != null)
            {
                Coroutines.StopAll(mb);
            }
            if (component.mAwoken)
            {
                try
                {
                    component.EngineDestroy();
                }
                catch (Exception e)
                {
                    Messages.Report(e);
                }
                if (mb != null)
                {
                    Messages.Call(mb, "OnDestroy");
                }
            }
            component.mDestroyed = true;
            Unregister(component);
            if (mb != null)
            {
                CancelInvokes(mb, null);
            }
        }

        // Components of type (class or interface) on active objects, objects in creation order.
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in sGameObjects.ToArray())
            {
                if (go.mDestroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (var component in go.mComponents.ToArray())
                {
                    if (!component.mDestroyed && type.IsInstanceOfType(component))
                    {
                        yield return component;
                    }
                }
            }
        }
    }
}
