// Stand-in for Unity's UnityEngine.UI.Button: onClick, raised by Press (the event system's part).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        /// <summary>
        /// Stand-in only: a click as the event system delivers it. Raises onClick when the button
        /// is active and interactable; returns whether it did.
        /// </summary>
        public bool Press()
        {
            if (!IsInteractable())
                return false;
            onClick.Invoke();
            return true;
        }
    }
}
