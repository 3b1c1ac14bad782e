// Stand-in for Unity's UnityEngine.UI.Text: keeps the label and the font; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text { get; set; } = "";

        public Font font { get; set; }
    }
}
