// Stands in for the Unity engine: UnityEngine.MonoBehaviour. The engine calls its messages (Awake, OnEnable, Start,
// Update, ...) by name; see EngineHost. Coroutines and Invoke run on the host's frames.
using System.Collections;

namespace UnityEngine
{
	public partial class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledSent;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }

		/// <summary>Starts the method of that name (any visibility) as a coroutine; StopCoroutine(name) can stop it.</summary>
		public Coroutine StartCoroutine(string methodName)
		{
			object result = EngineHost.Send(this, methodName);
			return result is IEnumerator routine ? EngineHost.StartCoroutine(this, routine, methodName) : null;
		}

		public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, c => c.methodName == methodName); }

		public void StopAllCoroutines() { EngineHost.StopCoroutines(this, c => true); }

		/// <summary>Calls the method of that name on this component after <paramref name="time"/> seconds of scaled time.</summary>
		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, null, methodName, time); }

		/// <summary>Whether a call of that name on this component is still waiting to be invoked.</summary>
		public bool IsInvoking(string methodName) { return EngineHost.IsInvoking(this, methodName); }
	}
}
