// Stands in for the Unity engine: UnityEngine.AudioListener; nothing is heard, the volume and pause are kept.
namespace UnityEngine
{
	public partial class AudioListener : Behaviour
	{
		static float _volume = 1f;

		public static float volume { get { return _volume; } set { _volume = value; } }
	}
}
