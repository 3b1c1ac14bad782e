// Stand-in for Unity's Input (UnityEngine): one pointer that the host moves with SetPointer (the
// player's touch/drag/release); it shows as the mouse (button 0) and as a single touch while down.
namespace UnityEngine
{
	public static class Input
	{
		static Vector3 position;
		static bool pressed;

		public static bool multiTouchEnabled { get; set; } = true;

		public static Vector3 mousePosition
		{
			get { return position; }
		}

		public static int touchCount
		{
			get { return pressed ? 1 : 0; }
		}

		public static Touch[] touches
		{
			get { return pressed ? new[] { new Touch { position = new Vector2(position.x, position.y) } } : new Touch[0]; }
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && pressed;
		}

		/// <summary>Host side: puts the pointer at a screen point, pressed or not. The position stays
		/// after release, as the mouse's does.</summary>
		public static void SetPointer(Vector3 screenPosition, bool down)
		{
			position = screenPosition;
			pressed = down;
		}
	}
}
