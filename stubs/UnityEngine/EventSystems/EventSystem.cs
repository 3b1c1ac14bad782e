// Stand-in for Unity's UnityEngine.EventSystems: the scripts import the namespace but use nothing
// from it; the player does the event system's part (clicks go to Button.Press / Toggle.Press).
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}
