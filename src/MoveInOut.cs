/*
 * Slides a UI element between its starting position and moveTo. MoveIn heads for moveTo and, when
 * basedOnTime is set, schedules a move out after waitTime. MoveOut returns to the start, or heads
 * to moveTo when justMoveOut is set, and the object deactivates itself on arrival. Update moves
 * the element each frame while one of the two flags is set, and each call clears the other flag.
 * Reset cancels a pending timed move out and snaps back to the start.
 */
using UnityEngine;
using System.Collections;

public class MoveInOut : MonoBehaviour {
	
	public RectTransform myRectTransform;
	public bool basedOnTime;
	public bool justMoveOut;
	public Vector2 moveTo;
	public float moveTime;
	public float waitTime;
	
	bool shouldMoveIn;
	bool shouldMoveOut;
	Vector2 originalPos;
	float startTime;
	Vector3 moveToPos;
	
	// Use this for initialization
	void Start () {
		shouldMoveIn = false;
		shouldMoveOut = false;
		// The start position is recorded once here; Reset and SetToOriginalPosition return to it,
		// so the element must already be placed when Start runs.
		originalPos = myRectTransform.anchoredPosition;

	}
	
	// Update is called once per frame
	void Update () {
		if ( shouldMoveIn ) {
			if ( Mathf.Approximately (myRectTransform.anchoredPosition.y, moveTo.y) ) {
				if ( Mathf.Approximately (myRectTransform.anchoredPosition.x, moveTo.x) ) {
					startTime = Time.time;
					shouldMoveIn = false;
					if ( basedOnTime ) {
						StartCoroutine ( "MoveOutAfterTime" );
					} 
					return;
				}
			}
			// Lerp from the current position with a growing t eases toward the target, and t
			// reaches 1 after moveTime seconds, e.g. 0.5 s for moveTime 0.5, which lands it
			// exactly on the target.
			myRectTransform.anchoredPosition = Vector2.Lerp ( myRectTransform.anchoredPosition, moveTo, ( Time.time - startTime ) / moveTime );
		}
		else if ( shouldMoveOut ) {
			if ( Mathf.Approximately (myRectTransform.anchoredPosition.y, moveToPos.y) ) {
				if ( Mathf.Approximately (myRectTransform.anchoredPosition.x, moveToPos.x) ) {
					startTime = Time.time;
					shouldMoveOut = false;
					gameObject.SetActive(false);
					return;
				}
			}
			myRectTransform.anchoredPosition = Vector2.Lerp ( myRectTransform.anchoredPosition, moveToPos, ( Time.time - startTime ) / moveTime );
		}
	}
	
	public void MoveIn()
	{
		startTime = Time.time;
		shouldMoveIn = true;
		shouldMoveOut = false;
	}
	
	public void MoveOut()
	{
		if(justMoveOut){
			moveToPos = moveTo;
		} else {
			moveToPos = originalPos;
		}
		startTime = Time.time;
		shouldMoveOut = true;
		shouldMoveIn = false;
	}
	
	IEnumerator MoveOutAfterTime ()
	{
		yield return new WaitForSeconds ( waitTime );
		if(justMoveOut){
			moveToPos = moveTo;
		} else {
			moveToPos = originalPos;
		}
		startTime = Time.time;
		shouldMoveOut = true;
		shouldMoveIn = false;
    }

	public void SetToDestination(){
		myRectTransform.anchoredPosition = moveTo;
	}
	
	public void SetToOriginalPosition(){
		myRectTransform.anchoredPosition = originalPos;
	}
	
	public void Reset()
	{
		StopAllCoroutines();
		shouldMoveIn = false;
		shouldMoveOut = false;
		myRectTransform.anchoredPosition = originalPos;
	}

}
