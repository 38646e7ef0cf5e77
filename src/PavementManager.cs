/*
 * Spawns sidewalk obstacles. Once the distance covered passes a random mark between minMeter and
 * maxMeter ahead, it picks one obstacle uniformly and, if that obstacle is idle, places it one
 * unit past the camera's right edge. It then sets the next mark.
 */
using UnityEngine;

public class PavementManager : ManagerBase 
{
	public SideWalkObstacle[] obstacles;
	public float minMeter;
	public float maxMeter;

	float nextObstacleMeter;
	SideWalkObstacle oneObstacle;
	float everyCharacterChance;

	void Start () 
	{
		nextObstacleMeter = GameManager.instance.distanceCovered + Random.Range (minMeter, maxMeter);

		// This is each obstacle's equal share of the 0 to 1 random range.
		everyCharacterChance = 1f / obstacles.Length;

		for(int i =0; i < obstacles.Length; i++)
		{
			obstacles[i].Deactivate();
		}
	}

	public int GetActiveObstaclesCount ()
	{
		int count = 0;
		for(int i =0;i < obstacles.Length;i++)
		{
			if(obstacles[i].IsActive)
				count ++;
		}
		return count;
	}

	protected override void UpdateManager ()
	{

		if(GameManager.instance.isAlive && GameManager.instance.distanceCovered >= nextObstacleMeter)
		{
			// No obstacle spawns while more than one car is active; the mark stays put, so the
			// check runs again on the next frame.
			if(GameManager.instance.carsManager.GetActiveCarsCount() > 1)
				return ;

			oneObstacle = null;
			float random = Random.value;
			// With 4 obstacles, each share is 0.25, so a random value of 0.6 gives index 2; the
			// Min step keeps a random value of 1.0 at the last index.
			int index = (int)(random / everyCharacterChance);
			index = Mathf.Min(index, obstacles.Length - 1);
			
			oneObstacle = obstacles[index];
			
			// If the picked obstacle is already active, nothing spawns and the mark is unchanged,
			// so a new pick is tried on the next frame.
			if(oneObstacle != null && !oneObstacle.IsActive )
			{
				
				oneObstacle.Activate(GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax +1,1);
				nextObstacleMeter = GameManager.instance.distanceCovered + Random.Range (minMeter, maxMeter);
			}
		}
	}

	public void ResetNextMetre ()
	{
		nextObstacleMeter = GameManager.instance.distanceCovered + Random.Range (minMeter, maxMeter);
	}

	public void DeactivateAllObstacles ()
	{
		for(int i =0; i < obstacles.Length; i++)
		{
			if(obstacles[i].IsActive)
				obstacles[i].Deactivate();
		}
	}

	public void AddObstacle (Obstacle obstacle)
	{

	}
	
	public void RemoveObstacle (Obstacle obstacle)
	{

	}

    private int FindObstacleLane(int lastLane)
    {
        int newLane;
        do
        {
            // Draws 0, 1 or 2, repeating until the result differs from lastLane.
            newLane = Random.Range(0, 3);
        } while (newLane == lastLane);
        return newLane;
    }

    private Vector3 GetObjectSize(int currentLane)
    {
        Vector3 obstacleSize = new Vector3(1.0f, 1.0f, 0f);
        
        // Lanes 0, 1 and 2 get sizes 2.2, 2.3 and 2.4; any other lane keeps a size of 1.
        if (currentLane == 0)
        {
            obstacleSize = new Vector3(2.2f, 2.2f, 0f);
        }
        else if (currentLane == 1)
        {
            obstacleSize = new Vector3(2.3f, 2.3f, 0f);
        }
        else if (currentLane == 2)
        {
            obstacleSize = new Vector3(2.4f, 2.4f, 0f);
        }

        return obstacleSize;
    }
}
