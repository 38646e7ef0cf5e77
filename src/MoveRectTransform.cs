/*
 * Snaps the child RectTransform's anchored position to one of two preset points, pos1 or pos2.
 */
using UnityEngine;

public class MoveRectTransform : MonoBehaviour 
{
	public RectTransform child;
	public Vector2 pos1;
	public Vector2 pos2;

	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void MoveToPos1()
	{
		child.anchoredPosition = pos1;
	}
	
	public void MoveToPos2()
	{
		child.anchoredPosition = pos2;
	}
}
