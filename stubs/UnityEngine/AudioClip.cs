// Stands in for the Unity engine: UnityEngine.AudioClip, a blank clip known by its name.
namespace UnityEngine
{
	public partial class AudioClip : Object
	{
	}
}
