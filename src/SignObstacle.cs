/*
 * Places the sign's left edge at the lane point, 0.6 lower, shifted by generationOffset.
 */
using UnityEngine;

public class SignObstacle : Obstacle
{
	public override void SetPosition (Vector3 position)
	{
		position.x -= leftX;
		position.y -= 0.6f;

		position.x += GameManager.instance.generationOffset;

		myTransform.position = position;
		SetLastX ();
	}
}
