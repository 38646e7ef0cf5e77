/*
 * Marks a no-stopping stretch of road. While the sign is active and not yet deactivating, Update
 * forces the game state to NoStopping, which ObstacleManager reads so that it skips crossroads and
 * zebra crossings. The first frame the living player stands still is reported to the quest system
 * once per activation.
 */
using UnityEngine;

public class NoStoppingSign : Obstacle {

    bool stoppedBehindMe;
    bool isDeactivating;

	public override void SetPosition(Vector3 position)
	{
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
        // Once Deactivating has run, the state is no longer reasserted, which leaves it to other
        // code.
        if (!isDeactivating)
        {
        if (GameManager.instance.gameState != GameState.NoStopping)
        {
            GameManager.instance.gameState = GameState.NoStopping;
        }
        }
        //Quest
        if (!stoppedBehindMe && GameManager.instance.isAlive && GameManager.instance.playerMoveForward.speed == 0)
        {
            stoppedBehindMe = true;
            QuestManager.Instance.BrakeBefore(BrakeAreas.DontStopSign);
        }
    }

    public override void Activating()
    {
        stoppedBehindMe = false;
        isDeactivating = false;
        GameManager.instance.obstacleManager.AddObstacle(this);
    }

    public override void Deactivating()
    {
        isDeactivating = true;
        GameManager.instance.obstacleManager.RemoveObstacle(this);
    }
}
