// Stands in for the Unity engine: UnityEngine.Events.UnityEvent.
using System;

namespace UnityEngine.Events
{
	[Serializable]
	public partial class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			runtimeListeners.Add(call);
		}

		public void Invoke()
		{
			foreach (Delegate call in GetListeners())
				((UnityAction)call)();
		}
	}

	[Serializable]
	public partial class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg0)
		{
			foreach (Delegate call in GetListeners())
			{
				if (call is UnityAction<T0>)
					((UnityAction<T0>)call)(arg0);
				else
					((UnityAction)call)();
			}
		}
	}
}
