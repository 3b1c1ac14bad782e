// Stand-in for Unity's UnityEngine.UI.Graphic: the base of the UI visuals; nothing is drawn.
namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        /// <summary>The object's RectTransform (a UI object has one as its transform; one is added if missing).</summary>
        public RectTransform rectTransform
        {
            get
            {
                var rect = transform as RectTransform;
                if (rect == null)
                    rect = gameObject.AddComponent<RectTransform>();
                return rect;
            }
        }
    }
}
