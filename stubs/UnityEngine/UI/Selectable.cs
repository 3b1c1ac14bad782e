// Stand-in for Unity's UnityEngine.UI.Selectable: the base of the controls, with the interactable flag.
namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>
        /// What the event system checks before it passes a click on: the object is active in the
        /// hierarchy, the control is enabled and interactable (host side; used by Press).
        /// </summary>
        public bool IsInteractable()
        {
            return interactable && enabled && gameObject.activeInHierarchy;
        }
    }
}
