global using TouchEvent = TouchAgent.TouchEvent;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Follows one finger through the mouse input. Every phase goes to ActiveTool with the finger's
/// camera-space position, and a touch that begins on a registered collider also goes to that
/// collider's handler, first.
/// </summary>
public class TouchAgent : MonoBehaviour
{
	public delegate void ColliderTouchHandler(ref FingerTracker f, ColliderTouchEvent e);

	/// <summary>
	/// Phases of one touch, from contact to release.
	/// </summary>
	public enum TouchEvent
	{
		Touched,
		Moved,
		Detouched
	}

	public enum ColliderTouchEvent
	{
		Touched
	}

	public struct FingerTracker
	{
		public Vector2 CamSpacePos;
	}

	private Dictionary<Collider2D, ColliderTouchHandler> colliderHandlers = new Dictionary<Collider2D, ColliderTouchHandler>();

	private FingerTracker finger;
	private Vector3 lastMousePosition;

	/// <summary>
	/// The tool of the current stage; null sends the screen touches nowhere.
	/// </summary>
	public Tool ActiveTool { get; set; }

	public void RegisterColliderHandler(Collider2D collider, ColliderTouchHandler handler)
	{
		colliderHandlers[collider] = handler;
	}

	public void UnregisterCollider(Collider2D collider)
	{
		colliderHandlers.Remove(collider);
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			_Follow();

			Collider2D hit = Physics2D.OverlapPoint(finger.CamSpacePos);
			ColliderTouchHandler handler;
			if (hit != null && colliderHandlers.TryGetValue(hit, out handler))
				handler(ref finger, ColliderTouchEvent.Touched);

			_Send(TouchEvent.Touched);
		}
		// Moved is sent only on frames where the finger has moved.
		else if (Input.GetMouseButton(0) && Input.mousePosition != lastMousePosition)
		{
			_Follow();
			_Send(TouchEvent.Moved);
		}

		if (Input.GetMouseButtonUp(0))
		{
			_Follow();
			_Send(TouchEvent.Detouched);
		}
	}

	void _Follow()
	{
		lastMousePosition = Input.mousePosition;
		finger.CamSpacePos = Camera.main.ScreenToWorldPoint(lastMousePosition);
	}

	void _Send(TouchEvent e)
	{
		if (ActiveTool != null)
			ActiveTool.ScreenTouched(ref finger, e);
	}
}
