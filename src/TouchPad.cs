/*
 * Turns UI drag callbacks into one OnTouch event carrying the screen position and the phase. A
 * drag start is reported as Touched, each move as Moved and the drag end as Detouched.
 */
using UnityEngine;

public class TouchPad : MonoBehaviour, 
	UnityEngine.EventSystems.IBeginDragHandler,//starting the dragging of the controll
	UnityEngine.EventSystems.IDragHandler, // this is called when the dragging continue
	UnityEngine.EventSystems.IEndDragHandler
{
	public delegate void touchDelegate(Vector2 position, TouchEvent touchEvent);
	public event touchDelegate OnTouch;
	
	public void OnBeginDrag (UnityEngine.EventSystems.PointerEventData data)
	{
		// The null check skips raising the event when no handler has subscribed.
		if (OnTouch != null) {
			OnTouch(data.position, TouchEvent.Touched);
		}
	}

	public void OnDrag (UnityEngine.EventSystems.PointerEventData data)
	{ 
		if (OnTouch != null) {
			OnTouch(data.position, TouchEvent.Moved);
		}
	}
	
	public void OnEndDrag (UnityEngine.EventSystems.PointerEventData data)
	{
		if (OnTouch != null) {
			OnTouch(data.position, TouchEvent.Detouched);
		}
	}
}
