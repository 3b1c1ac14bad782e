// Stand-in for Unity's UnityEngine.UI.Toggle: isOn raises onValueChanged when it changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool mIsOn;

        public ToggleEvent onValueChanged { get; } = new ToggleEvent();

        public bool isOn
        {
            get { return mIsOn; }
            set
            {
                if (mIsOn == value)
                    return;
                mIsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        /// <summary>Stand-in only: a click as the event system delivers it (flips isOn when interactable).</summary>
        public bool Press()
        {
            if (!IsInteractable())
                return false;
            isOn = !isOn;
            return true;
        }
    }
}
