// Stand-in for Unity's Behaviour (UnityEngine): a component that can be enabled and disabled;
// the change runs OnEnable/OnDisable while its GameObject is active.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value)
                {
                    return;
                }
                mEnabled = value;
                if (mDestroyed || mGameObject == null)
                {
                    return;
                }
                if (value)
                {
                    if (mGameObject.activeInHierarchy)
                    {
                        Engine.ActivateComponent(this);
                    }
                }
                else
                {
                    Engine.DisableComponent(this);
                }
            }
        }

        // Set without lifecycle (Instantiate copies it before the copy wakes).
        internal void SetEnabledQuiet(bool value)
        {
            mEnabled = value;
        }
    }
}
