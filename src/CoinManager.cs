using UnityEngine;

/// <summary>
/// Puts a coin on the road ahead of the camera every minTime to maxTime seconds, in a random lane,
/// and lets the player take at most one coin every pickupInterval seconds.
/// </summary>
public class CoinManager : ManagerBase
{
	public Coin[] coins;
	public float minTime;
	public float maxTime;
	public float pickupInterval;

	float nextCoinTime;
	float nextPickupTime;

	void Start()
	{
		ResetCoinTime();
		for (int i = 0; i < coins.Length; i++)
		{
			coins[i].Deactivate();
		}
	}

	protected override void UpdateManager()
	{
		if (GameManager.instance.isAlive && Time.time >= nextCoinTime)
		{
			Coin coin = null;
			for (int i = 0; i < coins.Length; i++)
			{
				if (!coins[i].IsActive)
				{
					coin = coins[i];
					break;
				}
			}
			int lane = Random.Range(0, 4);
			// Waits while every coin is on the road, or while the coin would overlap the last
			// object of its lane.
			if (coin == null || GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax + coin.leftX < GameManager.instance.laneLastX[lane])
			{
				return;
			}
			coin.Activate(GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax + 1.0f, lane);
			nextCoinTime = Time.time + Random.Range(minTime, maxTime);
		}
	}

	public bool CanPickupCoin()
	{
		if (Time.time < nextPickupTime)
		{
			return false;
		}
		nextPickupTime = Time.time + pickupInterval;
		return true;
	}

	public void DeactivateAllCoins()
	{
		for (int i = 0; i < coins.Length; i++)
		{
			if (coins[i].IsActive)
			{
				coins[i].Deactivate();
			}
		}
	}

	public void ResetCoinTime()
	{
		nextCoinTime = Time.time + Random.Range(minTime, maxTime);
		nextPickupTime = Time.time;
	}
}
