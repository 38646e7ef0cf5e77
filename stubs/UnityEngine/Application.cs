// Stands in for the Unity engine: UnityEngine.Application. Scenes load through the builders the host registers
// (EngineHost.RegisterScene); OpenURL and Quit are written to the log.
namespace UnityEngine
{
	public partial class Application
	{
		public static bool isEditor { get { return false; } }

		public static string version { get; set; } = "1.0";

		/// <summary>The build index of the last scene loaded (not additively); -1 before the first.</summary>
		public static int loadedLevel { get; internal set; } = -1;

		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(string name) { EngineHost.QueueLoad(name, -1, false); }

		public static void LoadLevelAdditive(int index) { EngineHost.QueueLoad(null, index, true); }

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		public static void Quit() { Debug.Log("Application.Quit"); }
	}
}
