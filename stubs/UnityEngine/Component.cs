// Stand-in for Unity's Component (UnityEngine): something attached to a GameObject; name and tag
// are the GameObject's.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;
        // Lifecycle state kept by Engine.
        internal bool mAwoken;
        internal bool mOn;

        public GameObject gameObject
        {
            get { return mGameObject; }
        }

        public Transform transform
        {
            get { return mGameObject != null ? mGameObject.transform : null; }
        }

        public string tag
        {
            get { return mGameObject.tag; }
            set { mGameObject.tag = value; }
        }

        internal override string GetName()
        {
            return mGameObject != null ? mGameObject.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            if (mGameObject != null)
            {
                mGameObject.name = value;
            }
            else
            {
                base.SetName(value);
            }
        }

        public T GetComponent<T>()
        {
            return mGameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return mGameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return mGameObject.GetComponentsInChildren<T>();
        }

        // Called by Engine.Frame each frame while the component is active (and enabled, for a Behaviour).
        internal virtual void EngineTick(float dt)
        {
        }

        // Called by Engine when the component wakes, becomes active and enabled, stops being so,
        // and is destroyed (for stand-in components that need it; scripts get their messages).
        internal virtual void EngineAwake()
        {
        }

        internal virtual void EngineEnable()
        {
        }

        internal virtual void EngineDisable()
        {
        }

        internal virtual void EngineDestroy()
        {
        }
    }
}
