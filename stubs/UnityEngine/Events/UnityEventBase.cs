// Stands in for the Unity engine: UnityEngine.Events.UnityEventBase.
// Persistent listeners stand for the calls a scene file wires in the editor: RemoveAllListeners leaves them, as in Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	[Serializable]
	public abstract partial class UnityEventBase
	{
		protected readonly List<Delegate> persistentListeners = new List<Delegate>();
		protected readonly List<Delegate> runtimeListeners = new List<Delegate>();

		/// <summary>Wires a call as the scene would (a method without arguments, or one taking the event's argument).</summary>
		public void AddPersistentListener(Delegate call)
		{
			persistentListeners.Add(call);
		}

		/// <summary>Every listener, the scene's first, then those added by code.</summary>
		public IEnumerable<Delegate> GetListeners()
		{
			var all = new List<Delegate>(persistentListeners);
			all.AddRange(runtimeListeners);
			return all;
		}

		public void RemoveAllListeners()
		{
			runtimeListeners.Clear();
		}
	}
}
