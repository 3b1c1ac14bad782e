// Stand-in for Unity's Transform (UnityEngine): the place of a GameObject in the hierarchy.
// World values compose through the parents: position = parent.position + parent.rotation *
// (parent scale * localPosition), rotation = parent.rotation * localRotation, scale multiplies.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        internal Vector3 mLocalPosition;
        internal Quaternion mLocalRotation = Quaternion.identity;
        internal Vector3 mLocalScale = Vector3.one;

        public Vector3 localPosition
        {
            get { return mLocalPosition; }
            set { mLocalPosition = value; }
        }

        public Vector3 localScale
        {
            get { return mLocalScale; }
            set { mLocalScale = value; }
        }

        // The product of the local scales up to the root (rotation is not taken into account).
        internal Vector3 WorldScale
        {
            get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.WorldScale, mLocalScale); }
        }

        public Vector3 position
        {
            get
            {
                if (mParent == null)
                {
                    return mLocalPosition;
                }
                return mParent.position + mParent.rotation * Vector3.Scale(mParent.WorldScale, mLocalPosition);
            }
            set
            {
                if (mParent == null)
                {
                    mLocalPosition = value;
                    return;
                }
                var local = Quaternion.Inverse(mParent.rotation) * (value - mParent.position);
                mLocalPosition = Vector3.Unscale(local, mParent.WorldScale);
            }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
            set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }

        /// <summary>
        /// Internal here, whereas Unity's SetParent is public, so scripts reach this only through
        /// the parent setter, which keeps the world position, rotation and scale as Unity's setter
        /// does.
        /// </summary>
        internal void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == mParent)
            {
                return;
            }
            for (var p = newParent; p != null; p = p.mParent)
            {
                if (p == this)
                {
                    Debug.LogError("Cannot make " + name + " a child of itself or of its own child.");
                    return;
                }
            }
            bool wasActive = gameObject.activeInHierarchy;
            var worldPosition = position;
            var worldRotation = rotation;
            var worldScale = WorldScale;
            if (mParent != null)
            {
                mParent.mChildren.Remove(this);
            }
            mParent = newParent;
            if (newParent != null)
            {
                newParent.mChildren.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                mLocalScale = mParent == null ? worldScale : Vector3.Unscale(worldScale, mParent.WorldScale);
            }
            bool isActive = gameObject.activeInHierarchy;
            if (isActive && !wasActive)
            {
                Engine.ActivateTree(gameObject);
            }
            else if (wasActive && !isActive)
            {
                Engine.DeactivateTree(gameObject);
            }
        }

        public int childCount
        {
            get { return mChildren.Count; }
        }

        public void SetSiblingIndex(int index)
        {
            if (mParent == null)
            {
                return;
            }
            var siblings = mParent.mChildren;
            siblings.Remove(this);
            siblings.Insert(Mathf.Clamp(index, 0, siblings.Count), this);
        }

        public IEnumerator GetEnumerator()
        {
            return mChildren.ToArray().GetEnumerator();
        }

        // A Transform subclass (RectTransform) taking the place of the plain Transform it replaces.
        internal virtual void TakeOver(Transform old)
        {
            mLocalPosition = old.mLocalPosition;
            mLocalRotation = old.mLocalRotation;
            mLocalScale = old.mLocalScale;
            mParent = old.mParent;
            if (mParent != null)
            {
                mParent.mChildren[mParent.mChildren.IndexOf(old)] = this;
            }
            foreach (var child in old.mChildren)
            {
                child.mParent = this;
                mChildren.Add(child);
            }
            old.mChildren.Clear();
            old.mParent = null;
        }
    }
}
