// Stands in for the Unity engine: members used by the game's MathHelper and SoundManager that the
// rest of the game does not call: Mathf.Atan2, and AudioClip.length, the clip's duration in
// seconds (a blank clip lasts 0 s unless the scene builder gives it a length).
using System;

namespace UnityEngine
{
	public static partial class Mathf
	{
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
	}

	public partial class AudioClip
	{
		public float length { get; set; }
	}
}
