/*
 * A zebra crossing that rewards stopping at it. While active, it forces the ZebraCrossing game
 * state, which makes ObstacleManager skip no-stopping signs. Interact runs once per activation and
 * reports a fast pass when the car is accelerating. GiveZebraCrossingReward pays out once when the
 * player's front edge lies inside the current lane's window.
 */
using UnityEngine;

public class ZebraCrossing : Obstacle {
    private bool gotReward;
    public int reward;

    public float lane0Left;
    public float lane0Right;
    public float lane1Left;
    public float lane1Right;
    public float lane2Left;
    public float lane2Right;
    public float lane3Left;
    public float lane3Right;
    bool isInteracted;

	public override void SetPosition(Vector3 position)
	{
        position.z = 0;
		position.x -= leftX;
        position.y = -0.904f;
        // The left edge goes on the requested x plus generationOffset, at a fixed height and zero
        // depth.
        position.x += GameManager.instance.generationOffset;

		myTransform.position = position;

        myTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        SetLastX();
	}

	public override void AfterSetLastX()
	{
        // Every lane's last x moves to the crossing's right edge, so spawns in any lane wait for
        // the camera to pass it.
        for (int i = 0; i < GameManager.instance.laneLastX.Length; i++)
        {
            GameManager.instance.laneLastX[i] = myTransform.position.x + rightX;
        }
	}

    protected new void Update()
    {
        base.Update();
        if (GameManager.instance.gameState != GameState.ZebraCrossing)
        {
            GameManager.instance.gameState = GameState.ZebraCrossing;
        }
    }

    public override void Activating()
    {
        isInteracted = false;
        GameManager.instance.obstacleManager.AddObstacle(this);
    }

    public override void Deactivating()
    {
        GameManager.instance.obstacleManager.RemoveObstacle(this);
    }

    public override void Interact()
    {
        if (!isInteracted)
        {
            Debug.Log(this.name + " interact, is accelrating=" + GameManager.instance.playerMoveForward.Accelerating,
                this);
            if (GameManager.instance.playerMoveForward.Accelerating)
            {
                QuestManager.Instance.FastPassArea(BrakeAreas.Crosswalk);
            }
            // Clearing gotReward allows GiveZebraCrossingReward to pay out again for this
            // crossing.
            gotReward = false;
            isInteracted = true;
        }
    }

    public void GiveZebraCrossingReward()
    {
        if (!gotReward)
        {
            PlayerCollision playerCol = GameManager.instance.player.GetComponent<PlayerCollision>();
            float playerRightX = playerCol.myTransform.position.x + playerCol.rightX;
            float myTransformPositionX = this.transform.position.x;
            int currentLane = GameManager.instance.player.GetComponent<PlayerMoveLinesWithAnimation>().currentLane;
            float leftX = 0;
            float rightX = 0;

            // The offsets are relative to the crossing's x. A lane outside 0 to 3 leaves a zero
            // window that never matches.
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
                gotReward = true;

                // The coin popup shows only for a positive reward, while the coins, score and
                // quest credit are applied either way.
                if (reward > 0)
                {
                    GameManager.instance.onBoardPassengers.coinRewardText.text = "+" + reward.ToString();
                    GameManager.instance.onBoardPassengers.coinRewardAnimator.SetTrigger("MoveUp");
                }
                MainStatic.instance.moneySystem.AddCoins(reward, CoinEarnedMethod.InGame);
                
                GameManager.instance.scoreManager.ZebraCrossing();

                QuestManager.Instance.BrakeBefore(BrakeAreas.Crosswalk);
            }
        }
    }
}
