// Stands in for the Unity engine: UnityEngine.WaitForSeconds, a coroutine wait in scaled time.
namespace UnityEngine
{
	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
