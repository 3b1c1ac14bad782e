// Stand-in for Unity's UnityEngine.UI.ScrollRect: only the content it scrolls (set by the scene).
namespace UnityEngine.UI
{
    public class ScrollRect : Behaviour
    {
        public RectTransform content { get; set; }
    }
}
