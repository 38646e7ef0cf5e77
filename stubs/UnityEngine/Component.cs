// Stands in for the Unity engine: UnityEngine.Component, the base of everything attached to a GameObject.
namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject gameObjectValue;

		public GameObject gameObject { get { return gameObjectValue; } }

		public Transform transform { get { return gameObjectValue.transform; } }

		public override string name
		{
			get { return gameObjectValue != null ? gameObjectValue.name : base.name; }
			set { if (gameObjectValue != null) gameObjectValue.name = value; else base.name = value; }
		}

		/// <summary>
		/// Unity's GetComponents, GetComponentInChildren and CompareTag are absent; only these
		/// three lookups exist.
		/// </summary>
		public T GetComponent<T>() { return gameObjectValue.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObjectValue.GetComponentsInChildren<T>(includeInactive); }

		public T GetComponentInParent<T>() { return gameObjectValue.GetComponentInParent<T>(); }
	}
}
