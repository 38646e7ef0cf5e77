/*
 * Scrolls the credits content upward each frame from startY and jumps it back to startY once it
 * reaches endY, so the credits loop. Activate resets the position before showing the panel, and
 * DragStarted and DragEnded pause the scrolling while the user drags.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsWindow : MonoBehaviour {
	
	public GameObject myGameObject;
	public RectTransform contentTransform;
	
	public float startY;
	public float endY;
	public float speed;

	private bool isDragging;

	void Start () {
	
	}

	public void Activate () {
		contentTransform.anchoredPosition = new Vector2(0, startY);
		
		myGameObject.SetActive(true);
	}
	
	public void CloseButton_Click(){
		Deactivate();
	}
	
	public void Deactivate () {
		
		myGameObject.SetActive(false);
		
	}

	void Update () {
		if(isDragging)
			return;
		
		Vector2 newPos = new Vector2(0, speed * Time.deltaTime);
		contentTransform.anchoredPosition += newPos;

		// Using >= means a frame step that passes endY still wraps. If speed is zero or negative,
		// the content never reaches endY and never wraps.
		if(contentTransform.anchoredPosition.y >= endY){
			contentTransform.anchoredPosition = new Vector2(0, startY);
		}
	}



	public void DragStarted(){
		isDragging = true;
	}
	public void DragEnded(){
		isDragging = false;
	}
}
