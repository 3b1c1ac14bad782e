// Stand-in for Unity's Object (UnityEngine): the base of every engine object. A destroyed object
// compares equal to null; Destroy is carried out at the end of the frame (or after a delay);
// Instantiate deep-copies a GameObject hierarchy with its components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string mName = "";
        internal bool mDestroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName() { return mName; }
        internal virtual void SetName(string value) { mName = value; }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.mDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return IsNull(this);
            }
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj))
            {
                return;
            }
            Engine.ScheduleDestroy(obj, t);
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which keeps the object alive when a new scene
        /// loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, true, position, rotation);
        }

        /// <summary>
        /// Unlike Unity's, T has no Object constraint here; the cast through object lets any T
        /// compile.
        /// </summary>
        public static T FindObjectOfType<T>()
        {
            foreach (var found in Engine.FindAll(typeof(T)))
            {
                return (T)(object)found;
            }
            return default(T);
        }

        public static T[] FindObjectsOfType<T>()
        {
            var list = new List<T>();
            foreach (var found in Engine.FindAll(typeof(T)))
            {
                list.Add((T)(object)found);
            }
            return list.ToArray();
        }
    }
}
