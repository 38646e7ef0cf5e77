// Stands in for the Unity engine's touch screen: the host's finger, in screen pixels (0,0 bottom left).
// It moves Input's mouse and sends EventSystems drags to the handler under it.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static partial class Pointer
	{
		static MonoBehaviour dragTarget;
		static Vector2 pressPosition;
		static Vector2 lastPosition;

		public static void Down(float x, float y)
		{
			var position = new Vector2(x, y);
			Input.Press(position);
			pressPosition = lastPosition = position;
			dragTarget = HandlerAt(position);
			var handler = dragTarget as IBeginDragHandler;
			if (handler != null)
				handler.OnBeginDrag(Data(position));
		}

		public static void Move(float x, float y)
		{
			var position = new Vector2(x, y);
			Input.mousePosition = position;
			var handler = Alive() as IDragHandler;
			if (handler != null)
				handler.OnDrag(Data(position));
			lastPosition = position;
		}

		public static void Up(float x, float y)
		{
			var position = new Vector2(x, y);
			Input.Release(position);
			var handler = Alive() as IEndDragHandler;
			if (handler != null)
				handler.OnEndDrag(Data(position));
			lastPosition = position;
			dragTarget = null;
		}

		static MonoBehaviour Alive()
		{
			return dragTarget != null ? dragTarget : null;
		}

		static PointerEventData Data(Vector2 position)
		{
			return new PointerEventData { position = position, delta = position - lastPosition, pressPosition = pressPosition };
		}

		/// <summary>The topmost active drag handler whose rect holds the point; if no handler has a size, the last active one.</summary>
		static MonoBehaviour HandlerAt(Vector2 point)
		{
			MonoBehaviour hit = null, last = null;
			bool anySized = false;
			foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
			{
				if (!(mb is IBeginDragHandler || mb is IDragHandler || mb is IEndDragHandler) || !mb.isActiveAndEnabled)
					continue;
				last = mb;
				var rt = mb.transform as RectTransform;
				if (rt == null || rt.sizeDelta.x <= 0f || rt.sizeDelta.y <= 0f)
					continue;
				anySized = true;
				Vector2 size = rt.sizeDelta, pivot = rt.pivot, at = rt.anchoredPosition;
				if (new Rect(at.x - pivot.x * size.x, at.y - pivot.y * size.y, size.x, size.y).Contains(point))
					hit = mb;
			}
			return anySized ? hit : last;
		}
	}
}
