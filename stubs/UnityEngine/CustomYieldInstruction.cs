// Stands in for the Unity engine: UnityEngine.CustomYieldInstruction; a coroutine yielding one waits while keepWaiting.
using System.Collections;

namespace UnityEngine
{
	public abstract partial class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext() { return keepWaiting; }

		public virtual void Reset() { }
	}
}
