// Stands in for the Unity engine: UnityEngine.YieldInstruction, the base of what a coroutine can wait for.
namespace UnityEngine
{
	public partial class YieldInstruction
	{
	}
}
