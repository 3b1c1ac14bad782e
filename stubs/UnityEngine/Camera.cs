// Stand-in for Unity's Camera (UnityEngine): an orthographic camera with its viewport rect,
// depth and aspect, turning screen points into world points. Nothing is rendered.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>Kept for the host; the camera works as an orthographic one either way.</summary>
        public bool orthographic { get; set; } = true;

        /// <summary>Half the viewport height in world units.</summary>
        public float orthographicSize { get; set; } = 5f;

        public float depth { get; set; }

        /// <summary>The viewport as a part of the screen (0..1).</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public float aspect
        {
            get
            {
                float h = rect.height * Screen.height;
                return h > 0f ? rect.width * Screen.width / h : 1f;
            }
        }

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var found in Engine.FindAll(typeof(Camera)))
                {
                    var camera = (Camera)found;
                    if (camera.enabled && camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>x, y in pixels; z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var r = rect;
            float pixelWidth = r.width * Screen.width;
            float pixelHeight = r.height * Screen.height;
            float nx = pixelWidth > 0f ? (position.x - r.x * Screen.width) / pixelWidth * 2f - 1f : 0f;
            float ny = pixelHeight > 0f ? (position.y - r.y * Screen.height) / pixelHeight * 2f - 1f : 0f;
            var offset = new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, position.z);
            return transform.position + transform.rotation * offset;
        }
    }
}
