/*
 * Tracks whether the horn sounds while a no-honking sign is out. Activation registers the sign
 * with the obstacle manager, raises GameManager's noHonking flag and zeroes a frame counter.
 * Update counts the frames in which the horn is honking. Deactivation lowers the flag, credits the
 * quest only if the count stayed zero, and unregisters the sign.
 */
using UnityEngine;

public class NoHonkingSign : Obstacle {

    int numberOfHonks;

	public override void SetPosition(Vector3 position)
	{
        // Depth and height are fixed, and x is shifted back by leftX so the sign's left edge lands
        // on the requested x before generationOffset is added.
        position.z = 3.5f;
        position.x -= leftX;
        position.y = 2.35f;
        position.x += GameManager.instance.generationOffset;

		myTransform.position = position;

        myTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        SetLastX();
	}

    new protected void Update()
    {
        base.Update();
        // Counts the frames the horn sounds while the sign is out; only zero is read on
        // deactivation.
        if (GameManager.instance.horn.isHonking)
        {
            numberOfHonks++;
        }
    }

    public override void Activating()
    {
        GameManager.instance.obstacleManager.AddObstacle(this);
        numberOfHonks = 0;
        GameManager.instance.noHonking = true;
    }

    public override void Deactivating()
    {
        GameManager.instance.noHonking = false;
        if (numberOfHonks == 0)
        {
            QuestManager.Instance.PassNoHonkingSignWithoutHonking();
        }
        GameManager.instance.obstacleManager.RemoveObstacle(this);
    }
}
