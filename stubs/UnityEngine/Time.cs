// Stands in for the Unity engine: UnityEngine.Time. The host advances it by a fixed 0.02 s of unscaled time each frame.
namespace UnityEngine
{
	public partial class Time
	{
		internal static double timeValue, unscaledValue;
		internal static bool inFixedStep;
		static float scale = 1f;

		/// <summary>Scaled seconds since the start.</summary>
		public static float time { get { return (float)timeValue; } }

		public static float unscaledTime { get { return (float)unscaledValue; } }

		/// <summary>The scaled length of this frame (the fixed step inside FixedUpdate).</summary>
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : EngineHost.FrameTime * scale; } }

		public static float fixedDeltaTime { get { return EngineHost.FrameTime; } }

		/// <summary>The unscaled length of this frame.</summary>
		public static float unscaledDeltaTime { get { return EngineHost.FrameTime; } }

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			timeValue = unscaledValue = 0;
			scale = 1f;
			frameCount = 0;
			inFixedStep = false;
		}
	}
}
