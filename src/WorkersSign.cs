/*
 * Places the sign obstacle, shifted by leftX, moved 0.6 down and offset by the generation offset.
 */
using UnityEngine;

public class WorkersSign : Obstacle {

    public override void SetPosition (Vector3 position)
	{
		position.x -= leftX;
		position.y -= 0.6f;
		position.x += GameManager.instance.generationOffset;
		myTransform.position = position;

		SetLastX ();
	}
}
