/*
 * An obstacle that shows firstState each time it is activated and switches to secondState when the
 * player interacts with it. Its position is shifted by leftX, moved 0.6 down and offset by the
 * generation offset.
 */
using UnityEngine;

public class KallehGhandi : Obstacle
{
    public SpriteRenderer spriteRenderer;
    public Sprite firstState;
    public Sprite secondState;

    public override void Activating()
    {
        base.Activating();

        spriteRenderer.sprite = firstState;
        
    }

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
        FallOver();
    }

    void FallOver()
    {
        spriteRenderer.sprite = secondState;
    }
}
