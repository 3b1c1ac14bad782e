// Stand-in for Unity's UnityEngine.UI.Image: keeps the sprite; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }
}
