// Stands in for the Unity engine: its player loop, scene loading and scene-file references. The start program (example/)
// and the tests call this to play the engine's part.
//
// Usage:
//   EngineHost.RegisterScene("MenuScene", 3, () => { /* new GameObject(...), AddComponent, set fields */ });
//   EngineHost.LoadScene(0);          // outside a frame it loads at once, inside one at the frame's end
//   EngineHost.Frame();               // one frame: 0.02 s of unscaled time (scaled by Time.timeScale)
//   EngineHost.Wait(2f);              // frames until 2 s of unscaled time have passed (also while timeScale is 0)
//   EngineHost.AllGameObjects         // the live objects in creation order; EngineHost.Path(go) gives "Canvas/Panel/Text"
//   EngineHost.Exceptions             // what game code threw in messages, coroutines and invokes (caught and logged)
//   EngineHost.ApplicationPause(true) // sends OnApplicationPause(true)
//   EngineHost.Reset()                // for tests: destroys every object, clears time and queues, keeps the scenes
//
// A frame: Start for components not yet started, the fixed steps due (FixedUpdate, then trigger messages), Update,
// coroutines, Invoke calls and animation events, Destroy, the end-of-frame services (Input), then a requested scene load.
// While a builder runs, Awake waits: after it returns, the empty serialized references of the objects it made are filled
// as a scene file would hold them, then every active new object gets Awake and OnEnable in creation order, then every
// live component gets OnLevelWasLoaded(index).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		/// <summary>The unscaled length of one frame and of one fixed step.</summary>
		public const float FrameTime = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<PendingCall> invokes = new List<PendingCall>();
		static readonly List<SceneRequest> pendingLoads = new List<SceneRequest>();
		static readonly List<Scene> scenes = new List<Scene>();
		static List<GameObject> building;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static bool inFrame;
		static double fixedTimeDue;

		/// <summary>Exceptions thrown by game code that the engine caught and logged.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		class Scene { public string name; public int index; public Action build; }
		class SceneRequest { public string name; public int index; public bool additive; }
		class PendingCall { public MonoBehaviour target; public Animator animator; public string method; public double due; }

		// ---------------------------------------------------------------- host API

		public static void RegisterScene(string name, int buildIndex, Action build)
		{
			scenes.RemoveAll(s => s.name == name || s.index == buildIndex);
			scenes.Add(new Scene { name = name, index = buildIndex, build = build });
		}

		public static void LoadScene(int buildIndex)
		{
			QueueLoad(null, buildIndex, false);
			if (!inFrame) ProcessLoads();
		}

		public static IReadOnlyList<GameObject> AllGameObjects { get { return objects.Where(g => !g.destroyed).ToList(); } }

		/// <summary>The object's names from the root down, e.g. "Canvas/Panel/Text".</summary>
		public static string Path(GameObject go)
		{
			string path = go.name;
			for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
			return path;
		}

		/// <summary>Runs frames until <paramref name="seconds"/> of unscaled time have passed.</summary>
		public static void Wait(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnApplicationPause", paused);
		}

		/// <summary>Destroys every object (kept ones too) without messages, clears coroutines, invokes, loads and
		/// exceptions, and resets Time; the scene registrations stay.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingLoads.Clear();
			touching.Clear();
			Exceptions.Clear();
			building = null;
			inFrame = false;
			fixedTimeDue = 0;
			Time.Reset();
			Application.loadedLevel = -1;
			Application.loadedLevelName = "";
		}

		/// <summary>One frame of <see cref="FrameTime"/> unscaled seconds.</summary>
		public static void Frame()
		{
			inFrame = true;
			try
			{
				Time.frameCount++;
				Time.unscaledValue += FrameTime;
				Time.timeValue += FrameTime * Time.timeScale;

				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.started || !mb.awoken || !mb.isActiveAndEnabled) continue;
					mb.started = true;
					if (Send(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine, null);
				}

				for (int steps = 0; Time.timeValue - fixedTimeDue >= FrameTime - 1e-6 && steps < 10; steps++)
				{
					fixedTimeDue += FrameTime;
					Time.inFixedStep = true;
					foreach (MonoBehaviour mb in behaviours.ToArray())
						if (mb.started && mb.isActiveAndEnabled) Send(mb, "FixedUpdate");
					Time.inFixedStep = false;
					Triggers();
				}
				if (Time.timeValue - fixedTimeDue >= FrameTime) fixedTimeDue = Time.timeValue;

				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (mb.started && mb.isActiveAndEnabled) Send(mb, "Update");

				foreach (Coroutine c in coroutines.ToArray())
				{
					if (c.done) continue;
					if (!c.owner || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
					if (c.lastStepFrame != Time.frameCount && Ready(c)) Step(c);
				}

				foreach (PendingCall p in invokes.Where(p => p.due <= Time.timeValue + 1e-6).OrderBy(p => p.due).ToArray())
				{
					if (!invokes.Remove(p)) continue;
					if (p.target != null)
					{
						if (p.target) Send(p.target, p.method);
					}
					else if (p.animator && p.animator.isActiveAndEnabled)
					{
						bool received = false;
						foreach (Component c in p.animator.gameObject.components.ToArray())
							if (c is MonoBehaviour mb && !mb.destroyed && FindMethod(mb.GetType(), p.method, 0) != null)
							{
								received = true;
								Send(mb, p.method);
							}
						if (!received) Debug.LogError("AnimationEvent '" + p.method + "' has no receiver on " + Path(p.animator.gameObject));
					}
				}

				ProcessDestroys();
				Input.EndOfFrame();
			}
			finally
			{
				Time.inFixedStep = false;
				inFrame = false;
			}
			ProcessLoads();
		}

		// ---------------------------------------------------------------- messages

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>The instance method of that name (any visibility) on the most derived class that declares one, taking
		/// <paramref name="argCount"/> arguments or none.</summary>
		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			MethodInfo found;
			if (methods.TryGetValue((type, name, argCount), out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.ContainsGenericParameters) continue;
					int n = m.GetParameters().Length;
					if (n == argCount) { found = m; break; }
					if (n == 0) found = m;
				}
			methods[(type, name, argCount)] = found;
			return found;
		}

		/// <summary>Calls the message or method by name; an exception is caught and logged, as the engine does.</summary>
		internal static object Send(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
			if (m == null) return null;
			try
			{
				return m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
				return null;
			}
		}

		static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogError(e.ToString());
		}

		// ---------------------------------------------------------------- objects and activation

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			if (building != null)
			{
				go.deferred = true;
				building.Add(go);
			}
		}

		/// <summary>Sends Awake, OnEnable or OnDisable as the component's state asks; stops its coroutines when inactive.</summary>
		internal static void Refresh(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.gameObject.deferred) return;
			if (!mb.awoken && mb.gameObject.activeInHierarchy)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			bool run = mb.awoken && !mb.destroyed && mb.enabledValue && mb.gameObject.activeInHierarchy;
			if (run && !mb.enabledSent)
			{
				mb.enabledSent = true;
				Send(mb, "OnEnable");
			}
			else if (!run && mb.enabledSent)
			{
				mb.enabledSent = false;
				Send(mb, "OnDisable");
			}
			if (!mb.gameObject.activeInHierarchy) StopCoroutines(mb, c => true);
		}

		internal static void RefreshTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) Refresh(mb);
			foreach (Transform child in go.transform.children.ToArray())
				RefreshTree(child.gameObject);
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		static void ProcessDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				Object.DestroyImmediate(o);
			}
		}

		internal static void DestroyGameObject(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToArray()) DestroyGameObject(child.gameObject);
			foreach (Component c in go.components.ToArray())
				if (!(c is Transform)) DestroyComponent(c);
			objects.Remove(go);
			go.transform.Attach(null);
			go.destroyed = true;
			go.transform.destroyed = true;
		}

		internal static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (mb.enabledSent)
				{
					mb.enabledSent = false;
					Send(mb, "OnDisable");
				}
				if (mb.awoken) Send(mb, "OnDestroy");
				StopCoroutines(mb, r => true);
				invokes.RemoveAll(p => p.target == mb);
				behaviours.Remove(mb);
			}
			c.gameObject.components.Remove(c);
			c.destroyed = true;
		}

		// ---------------------------------------------------------------- coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null || mb.destroyed) return null;
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = mb, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		/// <summary>Runs the coroutine up to its next wait: a nested IEnumerator runs inside it at once.</summary>
		static void Step(Coroutine c)
		{
			c.lastStepFrame = Time.frameCount;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); Finish(c); return; }
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) Finish(c);
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction))
				{
					c.stack.Push(nested);
					continue;
				}
				c.waitingFor = y;
				if (y is WaitForSeconds w) c.resumeAt = Time.timeValue + w.seconds;
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			object w = c.waitingFor;
			if (w is WaitForSeconds) return Time.timeValue >= c.resumeAt - 1e-6;
			if (w is Coroutine other) return other.done;
			if (w is CustomYieldInstruction custom)
			{
				try { return !custom.keepWaiting; }
				catch (Exception e) { Report(e); return true; }
			}
			return true;
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}

		internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)mb && which(c)) Finish(c);
		}

		internal static void AddInvoke(MonoBehaviour target, Animator animator, string method, float delay)
		{
			invokes.Add(new PendingCall { target = target, animator = animator, method = method, due = Time.timeValue + delay });
		}

		internal static bool IsInvoking(MonoBehaviour target, string method)
		{
			return invokes.Any(p => p.target == (object)target && p.method == method);
		}

		// ---------------------------------------------------------------- physics

		static void Triggers()
		{
			List<Collider> live = new List<Collider>();
			foreach (GameObject go in objects)
			{
				if (go.destroyed || go.deferred || !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (c is Collider col && col.enabled && !col.destroyed) live.Add(col);
			}
			Bounds[] boxes = live.Select(c => c.bounds).ToArray();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
					if (Overlap(boxes[i], boxes[j])) now.Add((live[i], live[j]));
			HashSet<(Collider, Collider)> before = touching;
			touching = now;
			foreach ((Collider a, Collider b) in now)
			{
				string message = before.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
				SendTrigger(a, b, message);
				SendTrigger(b, a, message);
			}
			foreach ((Collider a, Collider b) in before)
				if (!now.Contains((a, b)))
				{
					SendTrigger(a, b, "OnTriggerExit");
					SendTrigger(b, a, "OnTriggerExit");
				}
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
		}

		static void SendTrigger(Collider self, Collider other, string message)
		{
			if (self.destroyed) return;
			foreach (Component c in self.gameObject.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) Send(mb, message, other);
		}

		// ---------------------------------------------------------------- scenes

		internal static void QueueLoad(string name, int index, bool additive)
		{
			pendingLoads.Add(new SceneRequest { name = name, index = index, additive = additive });
		}

		static void ProcessLoads()
		{
			SceneRequest[] loads = pendingLoads.ToArray();
			pendingLoads.Clear();
			foreach (SceneRequest r in loads)
			{
				Scene scene = scenes.FirstOrDefault(s => r.name != null ? s.name == r.name : s.index == r.index);
				if (scene == null) Debug.LogError("Scene '" + (r.name ?? r.index.ToString()) + "' couldn't be loaded: no builder is registered for it.");
				else Load(scene, r.additive);
			}
		}

		static void Load(Scene scene, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.transform.parent == null && !go.kept) DestroyGameObject(go);
				pendingDestroy.RemoveAll(o => !o);
				Application.loadedLevel = scene.index;
				Application.loadedLevelName = scene.name;
			}
			List<GameObject> made = building = new List<GameObject>();
			try
			{
				scene.build();
				foreach (GameObject go in made.ToArray())
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb) Fill(mb, go, 0);
			}
			finally
			{
				building = null;
				foreach (GameObject go in made) go.deferred = false;
			}
			foreach (GameObject go in made)
				if (!go.destroyed)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour mb) Refresh(mb);
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnLevelWasLoaded", scene.index);
			ProcessDestroys();
		}

		// ---------------------------------------------------------------- references a scene file would hold

		const int MaxFillDepth = 4;

		/// <summary>Fills the empty serialized fields of a component or [Serializable] object as a scene file would.</summary>
		static void Fill(object target, GameObject owner, int depth)
		{
			for (Type t = target.GetType(); t != null && t != typeof(object) && !Object.IsEngineType(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Object.IsSerialized(f) || HasAttribute(f, "HideInInspector") || f.GetValue(target) != null) continue;
					object blank = Blank(f.FieldType, f.Name, owner, depth);
					if (blank != null) f.SetValue(target, blank);
				}
		}

		internal static bool HasAttribute(MemberInfo m, string name)
		{
			foreach (CustomAttributeData a in m.CustomAttributes)
				if (a.AttributeType.Name == name) return true;
			return false;
		}

		static object Blank(Type t, string name, GameObject owner, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			if (typeof(Object).IsAssignableFrom(t)) return BlankObject(t, name, owner, depth);
			if (t.IsValueType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.GetConstructor(Type.EmptyTypes) == null) return null;
			if (Object.IsEngineType(t)) return Activator.CreateInstance(t);
			if (!t.IsDefined(typeof(SerializableAttribute), false) || t.FullName.StartsWith("System.") || depth >= MaxFillDepth) return null;
			object value = Activator.CreateInstance(t);
			Fill(value, owner, depth + 1);
			return value;
		}

		static object BlankObject(Type t, string name, GameObject owner, int depth)
		{
			if (typeof(MonoBehaviour).IsAssignableFrom(t) && !Object.IsEngineType(t))
			{
				foreach (MonoBehaviour mb in behaviours)
					if (!mb.destroyed && t.IsInstanceOfType(mb)) return mb;
			}
			if (t.IsAbstract || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
			if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
			{
				if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
				Object asset = (Object)Activator.CreateInstance(t, true);
				asset.name = name;
				return asset;
			}
			if (depth >= MaxFillDepth) return null;
			GameObject go = new GameObject(name);
			go.transform.SetParent(owner.transform, false);
			if (t == typeof(GameObject)) return go;
			if (t == typeof(Transform) || t == typeof(RectTransform)) return go.transform;
			Component c = go.AddComponent(t);
			if (c is MonoBehaviour created) Fill(created, go, depth + 1);
			return c;
		}
	}
}
