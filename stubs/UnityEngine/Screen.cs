// Stands in for the Unity engine: UnityEngine.Screen, a fixed 1920×1080 display.
namespace UnityEngine
{
	public static partial class Screen
	{
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}
}
