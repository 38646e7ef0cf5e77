// Stands in for the Unity engine: UnityEngine.Transform. World position = parent's world position + local position
// scaled by the parent's world scale (rotation is not applied to positions); rotations are kept and combined.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPositionValue;
		Quaternion localRotationValue = Quaternion.identity;
		Vector3 localScaleValue = Vector3.one;

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }

		public Vector3 position
		{
			get
			{
				if (parentTransform == null) return localPositionValue;
				Vector3 p = parentTransform.position, s = parentTransform.lossyScale;
				return new Vector3(p.x + localPositionValue.x * s.x, p.y + localPositionValue.y * s.y, p.z + localPositionValue.z * s.z);
			}
			set
			{
				if (parentTransform == null) { localPositionValue = value; return; }
				Vector3 p = parentTransform.position, s = parentTransform.lossyScale;
				localPositionValue = new Vector3(Div(value.x - p.x, s.x, localPositionValue.x), Div(value.y - p.y, s.y, localPositionValue.y), Div(value.z - p.z, s.z, localPositionValue.z));
			}
		}

		static float Div(float a, float b, float old) { return b != 0f ? a / b : old; }

		/// <summary>
		/// Scales multiply axis by axis and parent rotation is ignored here, whereas Unity's
		/// lossyScale takes rotated parents into account, so results differ once a parent is both
		/// rotated and scaled unevenly.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				if (parentTransform == null) return localScaleValue;
				Vector3 s = parentTransform.lossyScale;
				return new Vector3(s.x * localScaleValue.x, s.y * localScaleValue.y, s.z * localScaleValue.z);
			}
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue; }
			set
			{
				if (parentTransform == null) { localRotationValue = value; return; }
				Quaternion p = parentTransform.rotation;
				localRotationValue = new Quaternion(-p.x, -p.y, -p.z, p.w) * value;
			}
		}


		public Vector3 right { get { return rotation * Vector3.right; } }

		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotationValue = localRotationValue * Quaternion.Euler(xAngle, yAngle, zAngle); }

		public void Rotate(Vector3 axis, float angle) { localRotationValue = localRotationValue * Quaternion.AngleAxis(angle, axis); }

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, parentTransform)) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			Attach(parent);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 s = parent != null ? parent.lossyScale : Vector3.one;
				localScaleValue = new Vector3(Div(scale.x, s.x, localScaleValue.x), Div(scale.y, s.y, localScaleValue.y), Div(scale.z, s.z, localScaleValue.z));
			}
			EngineHost.RefreshTree(gameObject);
		}

		/// <summary>Moves this transform under <paramref name="parent"/> (or to the root) keeping local values.</summary>
		internal void Attach(Transform parent)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = parent;
			if (parent != null) parent.children.Add(this);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTransform != null) t = t.parentTransform;
				return t;
			}
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
