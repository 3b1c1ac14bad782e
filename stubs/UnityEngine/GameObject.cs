// Stand-in for Unity's GameObject (UnityEngine): a named node holding its components in order,
// with a Transform first; activation drives the components' lifecycle (see Engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal Transform mTransform;
        private bool mActiveSelf = true;
        private string mTag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Engine.sGameObjects.Add(this);
            Attach(new Transform());
        }

        // Used by Instantiate: the Transform (possibly a subclass) is attached by the caller.
        internal GameObject(string name, bool active)
        {
            this.name = name;
            mActiveSelf = active;
            Engine.sGameObjects.Add(this);
        }

        public Transform transform
        {
            get { return mTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return mTag; }
            // Any string is accepted as a tag here. Unity throws when the tag is not defined in
            // its tag manager.
            set { mTag = value; }
        }

        /// <summary>
        /// Any int is stored here. Unity accepts only layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!mActiveSelf)
                {
                    return false;
                }
                var parent = mTransform != null ? mTransform.mParent : null;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            // Once the object is destroyed, SetActive does nothing here. Unity throws a
            // MissingReferenceException when a destroyed GameObject is used.
            if (mActiveSelf == value || mDestroyed)
            {
                return;
            }
            mActiveSelf = value;
            if (value)
            {
                if (activeInHierarchy)
                {
                    Engine.ActivateTree(this);
                }
            }
            else
            {
                Engine.DeactivateTree(this);
            }
        }

        // Adds a component without running its lifecycle; a Transform subclass replaces the Transform.
        internal void Attach(Component component)
        {
            component.mGameObject = this;
            if (component is Transform t)
            {
                var old = mTransform;
                mTransform = t;
                if (old != null)
                {
                    t.TakeOver(old);
                    mComponents[mComponents.IndexOf(old)] = t;
                    Engine.Unregister(old);
                    old.mDestroyed = true;
                    Engine.Register(t);
                    return;
                }
                mComponents.Insert(0, t);
            }
            else
            {
                mComponents.Add(component);
            }
            Engine.Register(component);
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (needed != null && GetComponentOfType(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            if (activeInHierarchy)
            {
                Engine.ActivateComponent(component);
            }
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component GetComponentOfType(Type type)
        {
            foreach (var c in mComponents)
            {
                if (!c.mDestroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponentOfType(typeof(T));
        }

        internal T GetComponentInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list, false, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list, false, false);
            return list.ToArray();
        }

        // Depth first, components in order, inactive objects skipped (unless includeInactive).
        private static bool Collect<T>(GameObject go, List<T> list, bool includeInactive, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return false;
            }
            foreach (var c in go.mComponents)
            {
                if (!c.mDestroyed && c is T match)
                {
                    list.Add(match);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (var child in go.mTransform.mChildren.ToArray())
            {
                if (Collect(child.gameObject, list, includeInactive, firstOnly))
                {
                    return true;
                }
            }
            return false;
        }

        public static GameObject Find(string name)
        {
            foreach (var go in Engine.sGameObjects.ToArray())
            {
                // Only an exact name match counts here. Unity treats a name containing '/' as a
                // path through the hierarchy.
                if (!go.mDestroyed && go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options, false);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            SendMessage(methodName, value, options, true);
        }

        private bool SendMessage(string methodName, object value, SendMessageOptions options, bool hasValue)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (var c in mComponents.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.mDestroyed)
                    {
                        received |= Messages.Send(mb, methodName, value, hasValue);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
            return received;
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            if (!Broadcast(this, methodName) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        private static bool Broadcast(GameObject go, string methodName)
        {
            bool received = go.SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver, false);
            foreach (var child in go.mTransform.mChildren.ToArray())
            {
                received |= Broadcast(child.gameObject, methodName);
            }
            return received;
        }
    }
}
