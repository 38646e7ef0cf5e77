// Stands in for the Unity engine: UnityEngine.RectTransform. Every GameObject's transform is one. Plain bookkeeping:
// anchoredPosition is the local position's x and y; the rect's size is sizeDelta plus the anchored share of the parent's.
namespace UnityEngine
{
	public partial class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		public enum Edge { Left, Right, Top, Bottom }

		public Vector2 sizeDelta = new Vector2(100f, 100f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

		/// <summary>
		/// In Unity this equals the local position only when the anchor reference point sits at the
		/// parent's pivot; otherwise localPosition also holds that offset.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		Vector2 ParentSize()
		{
			RectTransform p = parent as RectTransform;
			if (p == null) return new Vector2(0f, 0f);
			Rect r = p.rect;
			return new Vector2(r.width, r.height);
		}

		public Rect rect
		{
			get
			{
				Vector2 ps = ParentSize();
				float w = sizeDelta.x + ps.x * (anchorMax.x - anchorMin.x);
				float h = sizeDelta.y + ps.y * (anchorMax.y - anchorMin.y);
				return new Rect(-pivot.x * w, -pivot.y * h, w, h);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Vector2 ps = ParentSize();
			Vector2 d = sizeDelta;
			if (axis == Axis.Horizontal) d.x = size - ps.x * (anchorMax.x - anchorMin.x);
			else d.y = size - ps.y * (anchorMax.y - anchorMin.y);
			sizeDelta = d;
		}

		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
		{
			bool horizontal = edge == Edge.Left || edge == Edge.Right;
			float anchor = edge == Edge.Right || edge == Edge.Top ? 1f : 0f;
			Vector2 min = anchorMin, max = anchorMax, d = sizeDelta, pos = anchoredPosition;
			if (horizontal)
			{
				min.x = max.x = anchor;
				d.x = size;
				pos.x = anchor == 0f ? inset + size * pivot.x : -inset - size * (1f - pivot.x);
			}
			else
			{
				min.y = max.y = anchor;
				d.y = size;
				pos.y = anchor == 0f ? inset + size * pivot.y : -inset - size * (1f - pivot.y);
			}
			anchorMin = min;
			anchorMax = max;
			sizeDelta = d;
			anchoredPosition = pos;
		}

		internal void CopyLayout(RectTransform other)
		{
			localPosition = other.localPosition;
			localRotation = other.localRotation;
			localScale = other.localScale;
			sizeDelta = other.sizeDelta;
			pivot = other.pivot;
			anchorMin = other.anchorMin;
			anchorMax = other.anchorMax;
		}
	}
}
