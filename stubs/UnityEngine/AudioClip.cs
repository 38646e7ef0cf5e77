// Stands in for the Unity engine: UnityEngine.AudioClip, a blank clip known by its name; its length in
// seconds is 0 unless the scene builder gives it one.
namespace UnityEngine
{
	public partial class AudioClip : Object
	{
		public float length { get; set; }
	}
}
