/*
 * An obstacle placed like the others. Touching it reports a pit fall to QuestManager and plays the
 * PitHit sound.
 */
using UnityEngine;

public class Pit : Obstacle 
{
	public override void SetPosition (Vector3 position)
	{
		position.x -= leftX;
		position.y -= 0.6f;
		position.x += GameManager.instance.generationOffset;
		
		myTransform.position = position;
		
		SetLastX ();
	}

	public override void Interact()
	{
		QuestManager.Instance.FallIntoPit();
		SoundManager.instance.PlayDriverSound("PitHit");
    }
}
