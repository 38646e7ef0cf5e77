/*
 * Spawns obstacles from a fixed pool as the run's distance grows. UpdateManager waits until
 * distanceCovered passes a randomly drawn meter mark and the chosen lane has room past the
 * camera's right edge. It then activates the obstacle drawn in advance and draws the next mark,
 * obstacle and lane. GetNextObstacle filters its random pick by the current game state, and
 * FindObstacleLane fixes the lanes for police and suspicious cars. Obstacles add and remove
 * themselves from activeObstacles as they activate and deactivate, and Thief scans that list to
 * steer.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObstacleManager : ManagerBase
{
    public Obstacle[] obstacles;
    public float minMeter;
    public float maxMeter;
    Police police;
    float nextObstacleMeter;
    Obstacle nextObstacle;
    float everyCharacterChance;
    int nextLane;
    public List<Obstacle> activeObstacles;

    void Start()
    {
        everyCharacterChance = 1.0f / obstacles.Length;
        if (GameManager.instance.gameMode != GameMode.Police)
        {
            // Outside Police mode, the last entry of obstacles must carry a Police component. In
            // Police mode police stays null, so PoliceIsChasing returns false and
            // DeactivateAllObstacles skips the reset.
            police = obstacles[obstacles.Length - 1].GetComponent<Police>();
        }

        nextObstacleMeter = Random.Range(minMeter, maxMeter);
        nextObstacle = GetNextObstacle();
        nextLane = FindObstacleLane();
        for (int i = 0; i < obstacles.Length; i++)
        {
            obstacles[i].Deactivate();
        }
        if (MainStatic.instance.isTutorial)
        {
            enabled = false;
        }
    }

    public int GetActiveObstaclesCount()
    {
        int count = 0;
        for(int i = 0; i < obstacles.Length; i ++)
        {
            if (obstacles[i].IsActive)
            {
                count++;
            }
        }
        return count;
    }

    protected override void UpdateManager()
    {
        if (GameManager.instance.isAlive &&
            GameManager.instance.distanceCovered >= nextObstacleMeter &&
            nextObstacle != null && !nextObstacle.IsActive)
        {
            // Waits while the camera's right edge plus the obstacle's leftX offset is still left
            // of the last occupied x in the target lane. Speed bumps and zebra crossings write
            // that value for every lane, so nothing spawns until the camera has passed them.
            if (GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax + nextObstacle.leftX <
                GameManager.instance.laneLastX[nextLane])
            {
                return;
            }
            // A no-stopping sign is held back while passengers or drop-offs are waiting or the
            // player is behind a red light. The mark is kept, so the spawn is retried each frame.
            if (nextObstacle.type == ObstacleType.NoStoppingSign)
            {
                if (GameManager.instance.passengerGenerator.activePassengers.Count > 0)
                {
                    return;
                }
                if (GameManager.instance.dropOffGenerator.activeDropOffs.Count > 0)
                {
                    return;
                }
                if (GameManager.instance.isBehindRedLight)
                {
                    return;
                }
            }
            // Police wait out a rescue vehicle or a suspicious car: redraws instead of spawning,
            // without moving the meter mark, so another candidate is tried next frame.
            if (nextObstacle.type == ObstacleType.Police && (GameManager.instance.carsManager.IsRescueVehicleActive ||
                (GameManager.instance.gameMode == GameMode.Police && PoliceSceneManager.instance.isSuspicousCarActive)))
            {
                nextObstacle = GetNextObstacle();
                nextLane = FindObstacleLane();
                return;
            }

            nextObstacle.Activate(GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax + 1.0f, nextLane);
            // The next mark is relative to the current distance: with minMeter 20 and maxMeter 40
            // at distance 100, it falls between 120 and 140.
            nextObstacleMeter = GameManager.instance.distanceCovered + Random.Range(minMeter, maxMeter);
            nextObstacle = GetNextObstacle();
            // In Police mode with a suspicious car on the road, a Police or SuspiciousCar
            // candidate is redrawn once without a recheck. Any other candidate gets any lane
            // except the suspicious car's.
            if (GameManager.instance.gameMode == GameMode.Police)
            {
                if (PoliceSceneManager.instance.isSuspicousCarActive)
                {
                    if (nextObstacle.type == ObstacleType.Police || nextObstacle.type == ObstacleType.SuspiciousCar)
                    {
                        nextObstacle = GetNextObstacle();
                        nextLane = FindObstacleLane();
                        return;
                    }
                    else
                    {
                        nextLane = FindObstacleLane(PoliceSceneManager.instance.currentSusCar.Lane);
                    }
                }
                else
                {
                    nextLane = FindObstacleLane();
                }
            }
            else
            {
                nextLane = FindObstacleLane();
            }
        }
    }

    public void DeactivateAllObstacles()
    {
        if (police != null)
        {
            police.Reset();
        }
        for (int j = 0; j < obstacles.Length; j++)
        {
            if (obstacles[j].IsActive)
            {
                obstacles[j].Deactivate();
            }
        }
    }

    public void AddObstacle(Obstacle obstacle)
    {
        activeObstacles.Add(obstacle);
    }

    public void RemoveObstacle(Obstacle obstacle)
    {
        activeObstacles.Remove(obstacle);
    }

    /// <summary>
    /// Picks an index by dividing Random.value by the per-entry share. With 4 entries, 0.6 / 0.25 =
    /// 2.4 gives index 2, and 1.0 gives 4, which is clamped to 3. Picks that the current state
    /// forbids are redrawn, so the loop ends only when an allowed entry comes up.
    /// </summary>
    Obstacle GetNextObstacle()
    {
        float randomValue;
        int charIndex;
        Obstacle nextObstacle;
        do
        {
            randomValue = Random.value;
			charIndex = Mathf.Min((int)(randomValue / everyCharacterChance), obstacles.Length - 1);
			nextObstacle = obstacles[charIndex];
            // The state checks form an else chain, so the suspicious-car rejection applies only
            // when the state is neither NoStopping nor ZebraCrossing.
            if (GameManager.instance.gameState == GameState.NoStopping)
            {
                if (nextObstacle.type == ObstacleType.Crossroads || nextObstacle.type == ObstacleType.ZebraCrossing)
                {
                    continue;
                }
            }
            else if (GameManager.instance.gameState == GameState.ZebraCrossing)
            {
                if (nextObstacle.type == ObstacleType.NoStoppingSign)
                {
                    continue;
                }
            }
            else if (GameManager.instance.gameMode == GameMode.Police && 
                    nextObstacle.type == ObstacleType.SuspiciousCar && PoliceSceneManager.instance.isSuspicousCarActive)
            {
                continue;
            }
			break;
		} while (true);
        
        return nextObstacle;
    }

    /// <summary>
    /// Reads the field nextObstacle, so it must run after that field has been assigned. Police
    /// always take lane 3.
    /// </summary>
    int FindObstacleLane()
    {
        if (nextObstacle.type == ObstacleType.Police)
        {
            return nextLane = 3;
        }
        else if (nextObstacle.type == ObstacleType.SuspiciousCar)
        {
            // Random.Range with ints excludes the maximum, so this gives 0 or 1, which maps to
            // lane 0 or lane 3.
            int lane = Random.Range(0, 2);
            if (lane == 1)
            {
                lane = 3;
            }
            return lane;
         }
        return Random.Range(0, 4);
    }

    /// <summary>
    /// Redraws among lanes 0 to 3 until the result differs from lastLane.
    /// </summary>
    int FindObstacleLane(int lastLane)
    {
        int lane;
        do
        {
            lane = Random.Range(0, 4);
        }
        while (lane == lastLane);
        return lane;
    }

    Vector3 GetObjectSize(int currentLane)
    {
        Vector3 myScale = new Vector3(1.0f, 1.0f, 0.0f);
        if (currentLane == 0)
        {
            myScale = new Vector3(2.2f, 2.2f, 0.0f);
        }
        else if (currentLane == 1)
        {
            myScale = new Vector3(2.3f, 2.3f, 0.0f);
        }
        else if (currentLane == 2)
        {
            myScale = new Vector3(2.4f, 2.4f, 0.0f);
        }
        return myScale;
    }

    /// <summary>
    /// Redraws the obstacle and lane, and measures the mark from zero as Start does, not from
    /// distanceCovered.
    /// </summary>
    public void ResetNextMeterObstacle()
    {
        nextObstacle = GetNextObstacle();
        nextLane = FindObstacleLane();
        nextObstacleMeter = Random.Range(minMeter, maxMeter);
    }
    
    public bool PoliceIsChasing()
    {
        if (police == null)
        {
            return false;
        }
        return police.isChasing;
    }
}
