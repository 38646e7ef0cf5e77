/*
 * A speed bump that damages the car when it is driven over too fast. Update checks each frame
 * whether the stopped player is waiting just in front of it, for a quest. CheckSpeed compares the
 * player's front edge against a per-lane window. It records the pass once per activation and,
 * while hit is false, takes health and tyre wear if the car is accelerating or above maxSpeed.
 * Interact clears hit so that damage can apply again.
 */
using UnityEngine;

public class SpeedBump : Obstacle {

    public float bumpDamage;
    public float maxSpeed;
    bool hit;
    bool playedAnimation;
    bool stoppedBehindMe;
    
    public float lane0Left;
    public float lane0Right;
    public float lane1Left;
    public float lane1Right;
    public float lane2Left;
    public float lane2Right;
    public float lane3Left;
    public float lane3Right;

    PlayerCollision playerCol;

    public float questDoneDistance = 3.0f;
    
    public void Update()
    {
        base.Update();
        //Quest
        if (!stoppedBehindMe && GameManager.instance.isAlive && GameManager.instance.playerMoveForward.speed == 0)
        {
            // The player's front edge must be left of the bump but within questDoneDistance of it.
            // With the bump at x 10 and a distance of 3, a front edge at 8 counts and one at 6
            // does not.
            if (GameManager.instance.playerCollision.myTransform.position.x + GameManager.instance.playerCollision.rightX < myTransform.position.x)
            {
                if (GameManager.instance.playerCollision.myTransform.position.x + GameManager.instance.playerCollision.rightX > myTransform.position.x - questDoneDistance)
                {
                    stoppedBehindMe = true;
                    QuestManager.Instance.BrakeBefore(BrakeAreas.SpeedBump);
                }
            }
        }
    }

	public override void SetPosition(Vector3 position)
	{
        position.z = 0;
		position.x -= leftX;
        position.y = -0.78f;
        position.x += GameManager.instance.generationOffset;

        myTransform.position = position;

        myTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        SetLastX();
	}

	/// <summary>
	/// Marks every lane as occupied up to the bump's right edge. ObstacleManager and PeopleManager
	/// then hold spawns in all lanes until the camera has moved past it.
	/// </summary>
	public override void AfterSetLastX()
	{
        for (int i = 0; i < GameManager.instance.laneLastX.Length; i++)
        {
            GameManager.instance.laneLastX[i] = myTransform.position.x + rightX;
        }
	}

    public override void Activating()
    {
        playedAnimation = false;
        stoppedBehindMe = false;
        GameManager.instance.obstacleManager.AddObstacle(this);
    }

    public override void Interact()
    {
        hit = false;
    }

    public void CheckSpeed()
    {
        if (!hit)
        {
            playerCol = GameManager.instance.player.GetComponent<PlayerCollision>();
            float playerRightX = playerCol.myTransform.position.x + playerCol.rightX;
            float myTransformPositionX = this.transform.position.x;
            int currentLane = GameManager.instance.player.GetComponent<PlayerMoveLinesWithAnimation>().currentLane;
            float leftX = 0;
            float rightX = 0;

            // The window offsets are relative to the bump's x and differ per lane. A lane outside
            // 0 to 3 leaves both at zero, and the strict comparisons then never match.
            switch (currentLane)
            {
                case 0:
                    leftX = lane0Left;
                    rightX = lane0Right;
                    break;
                case 1:
                    leftX = lane1Left;
                    rightX = lane1Right;
                    break;
                case 2:
                    leftX = lane2Left;
                    rightX = lane2Right;
                    break;
                case 3:
                    leftX = lane3Left;
                    rightX = lane3Right;
                    break;
                default:
                    break;
            }
            if ((playerRightX - myTransformPositionX > leftX) &&
                 (playerRightX - myTransformPositionX < rightX))
            {
                if (!playedAnimation)
                {
                    playedAnimation = true;
                    GameManager.instance.playerMoveForward.Passed(type);
                    if (GameManager.instance.playerMoveForward.Accelerating)
                    {
                        QuestManager.Instance.FastPassArea(BrakeAreas.SpeedBump);
                    }
                }
                // hit stays true until the next Interact, so damage is applied once per
                // interaction.
                if (GameManager.instance.playerMoveForward.Accelerating || GameManager.instance.playerMoveForward.speed > maxSpeed)
                {
                    hit = true;
                    SoundManager.instance.PlayDriverSound("SpeedbumpHit");
                    GameManager.instance.carProperties.DecreaseProperty(PlayerProperty.Health, bumpDamage);
                    GameManager.instance.carProperties.DecreaseProperty(PlayerProperty.Tyres, GameManager.instance.carProperties.tyreSpeedbumpReduceAmount);
                }

            }
        }
    }
}
