// Stand-in for Unity's RectTransform: a Transform with a size. Plain layout model: anchors and
// pivot sit at the centre of the parent, so anchoredPosition is localPosition's x and y, and rect
// is centred on the pivot with the size sizeDelta.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        public Vector2 anchoredPosition
        {
            get { var p = localPosition; return new Vector2(p.x, p.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>Unity's default size of a new RectTransform is 100 x 100.</summary>
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Rect rect
        {
            get { var s = sizeDelta; return new Rect(-0.5f * s.x, -0.5f * s.y, s.x, s.y); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var s = sizeDelta;
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, s.y) : new Vector2(s.x, size);
        }

        /// <summary>Sets the size along the edge's axis and places the rectangle inset from that edge of the parent's rect.</summary>
        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            var parentRect = parent as RectTransform;
            bool horizontal = edge == Edge.Left || edge == Edge.Right;
            float parentSize = parentRect == null ? 0f : (horizontal ? parentRect.sizeDelta.x : parentRect.sizeDelta.y);
            float centre = -0.5f * parentSize + inset + 0.5f * size;
            if (edge == Edge.Right || edge == Edge.Top)
                centre = -centre;
            SetSizeWithCurrentAnchors(horizontal ? Axis.Horizontal : Axis.Vertical, size);
            var p = anchoredPosition;
            anchoredPosition = horizontal ? new Vector2(centre, p.y) : new Vector2(p.x, centre);
        }
    }
}
