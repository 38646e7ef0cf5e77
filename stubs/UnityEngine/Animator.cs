// Stands in for the Unity engine: UnityEngine.Animator. It keeps its bools and triggers; an animation event is a method
// called by name on the animator's object a set time (scaled) after a trigger, as the scene builder declares with AddEvent.
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Animator : Behaviour
	{
		static readonly Dictionary<int, string> names = new Dictionary<int, string>();
		internal Dictionary<string, bool> bools = new Dictionary<string, bool>();
		internal List<string> triggers = new List<string>();
		internal List<AnimationEventEntry> events = new List<AnimationEventEntry>();

		internal class AnimationEventEntry
		{
			public string trigger;
			public float delay;
			public string method;
		}

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char ch in name) h = (h ^ ch) * 16777619;
				names[h] = name;
				return h;
			}
		}

		/// <summary>For the scene builder: when <paramref name="trigger"/> is set, <paramref name="method"/> is called by name
		/// on the animator's object <paramref name="delay"/> seconds of scaled time later, as a clip's event would.</summary>
		public void AddEvent(string trigger, float delay, string method)
		{
			events.Add(new AnimationEventEntry { trigger = trigger, delay = delay, method = method });
		}

		public void SetTrigger(string name)
		{
			if (!isActiveAndEnabled) return;
			if (!triggers.Contains(name)) triggers.Add(name);
			foreach (AnimationEventEntry e in events)
				if (e.trigger == name) EngineHost.AddInvoke(null, this, e.method, e.delay);
		}

		public void SetTrigger(int id)
		{
			string name;
			if (names.TryGetValue(id, out name)) SetTrigger(name);
		}

		/// <summary>Whether the trigger has been set since the animator began (for the host and tests).</summary>
		public bool WasTriggered(string name) { return triggers.Contains(name); }

		public void SetBool(string name, bool value) { bools[name] = value; }
	}
}
