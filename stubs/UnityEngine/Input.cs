// Stands in for the Unity engine: UnityEngine.Input, the mouse (one finger) as the host's Pointer moves it.
namespace UnityEngine
{
	public static partial class Input
	{
		static bool held;
		static bool pressed;
		static bool released;

		public static Vector3 mousePosition { get; internal set; }

		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && pressed; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && released; }

		internal static void Press(Vector3 position)
		{
			mousePosition = position;
			held = true;
			pressed = true;
		}

		internal static void Release(Vector3 position)
		{
			mousePosition = position;
			held = false;
			released = true;
		}

		/// <summary>Called by the frame loop at the end of each frame: a press or release counts for one frame.</summary>
		internal static void EndOfFrame()
		{
			pressed = false;
			released = false;
		}
	}
}
