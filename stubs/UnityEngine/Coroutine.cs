// Stands in for the Unity engine: UnityEngine.Coroutine, a running coroutine; the host steps it each frame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal double resumeAt;
		internal int lastStepFrame;
		internal bool done;
	}
}
