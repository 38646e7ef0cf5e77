/*
 * Places the object's left edge at the lane point, 0.3 lower and one unit deeper in z.
 */
using UnityEngine;

public class SideWalkObstacle : Obstacle
{
	public override void SetPosition (Vector3 position)
	{
		position.z ++;
		position.x -= leftX;
		position.y -= .3f;

		position.x += GameManager.instance.generationOffset;

		myTransform.position = position;
		SetLastX ();
	}
}
