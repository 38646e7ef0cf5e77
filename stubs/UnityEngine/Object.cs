// Stands in for the Unity engine: UnityEngine.Object, the base of every engine object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		static int nextId;
		internal readonly int instanceId = ++nextId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		/// <summary>
		/// Here the type part is the short class name, while Unity writes the full type name in
		/// brackets, as in "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }

		public override int GetHashCode() { return instanceId; }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>Destroys the object at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (obj) EngineHost.QueueDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go) EngineHost.DestroyGameObject(go);
			else if (obj is Transform) Debug.LogError("Can't destroy Transform component of " + obj.name);
			else if (obj is Component c) EngineHost.DestroyComponent(c);
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// This marks the root of a child's hierarchy to be kept, while Unity applies
			// DontDestroyOnLoad only to root objects and warns when it is given a child.
			if (go) go.transform.root.gameObject.kept = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original); }

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in EngineHost.objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in EngineHost.objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (go is T g) found.Add(g);
				foreach (Component c in go.components)
					if (c is T t) found.Add(t);
			}
			return found.ToArray();
		}

		// ---- Instantiate: copies a GameObject with its children and components; references into the copy are remapped.

		static Object Clone(Object original)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			// Unity can also instantiate objects that are neither a GameObject nor a Component,
			// such as a Material or a ScriptableObject; here those throw.
			if (srcGo == null) throw new NotSupportedException("Instantiate of " + original.GetType().Name);

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> pairs = new List<Component>();
			GameObject copy = CloneTree(srcGo, null, map, pairs);
			copy.name = srcGo.name + "(Clone)";
			copy.transform.localPosition = srcGo.transform.position;
			copy.transform.localScale = srcGo.transform.lossyScale;
			copy.transform.localRotation = srcGo.transform.rotation;
			for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
			EngineHost.RefreshTree(copy);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.activeSelfValue = src.activeSelf;
			RectTransform s = (RectTransform)src.transform, d = (RectTransform)go.transform;
			d.CopyLayout(s);
			if (parent != null) d.Attach(parent);
			map[src] = go;
			map[s] = d;
			foreach (Component c in src.components.ToArray())
			{
				if (c is Transform || c.destroyed) continue;
				Component n = go.AttachNew(c.GetType());
				map[c] = n;
				pairs.Add(c);
				pairs.Add(n);
			}
			foreach (Transform child in s.children.ToArray())
				CloneTree(child.gameObject, d, map, pairs);
			return go;
		}

		const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(AllInstance))
					if (IsEngineType(t) || IsSerialized(f))
						f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
			if (src is Behaviour b) ((Behaviour)dst).enabledValue = b.enabledValue;
		}

		internal static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		internal static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
				&& (f.IsPublic || EngineHost.HasAttribute(f, "SerializeField"));
		}

		/// <summary>Copies a field value the way a serialized copy would: engine objects remapped into the copy,
		/// arrays, lists and serializable/engine classes copied, delegates pointed at the copy's components.</summary>
		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out Object r) ? r : o;
			if (depth > 8) return v;
			// Unity does not serialize delegates, so its clones start without them, including a
			// UnityEvent's listeners added by code; here they are copied and retargeted at the
			// copy.
			if (v is Delegate del)
			{
				Delegate result = null;
				foreach (Delegate part in del.GetInvocationList())
				{
					Delegate p = part;
					if (part.Target is Object target && map.TryGetValue(target, out Object nt))
						p = Delegate.CreateDelegate(part.GetType(), nt, part.Method);
					result = Delegate.Combine(result, p);
				}
				return result;
			}
			if (v is Array a)
			{
				Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			Type type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
				return nl;
			}
			// Unity does not serialize dictionaries, so in its clone such a field keeps what the
			// component's construction gave it; here it is copied.
			if (v is IDictionary dict && type.GetConstructor(Type.EmptyTypes) != null)
			{
				IDictionary nd = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry e in dict) nd[e.Key] = CopyValue(e.Value, map, depth + 1);
				return nd;
			}
			bool engine = IsEngineType(type);
			if (!engine && !(type.IsDefined(typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System."))) return v;
			object copy = type.GetConstructor(AllInstance, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(AllInstance))
					if (engine || IsSerialized(f))
						f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
			return copy;
		}
	}
}
