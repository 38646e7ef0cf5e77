using UnityEngine;

/// <summary>
/// The score of one run. Every event adds its points, and a score above the saved best becomes
/// the new high score.
/// </summary>
public class ScoreManager : MonoBehaviour
{
	public int nearMissScore = 10;
	public int layiScore = 20;
	public int zebraCrossingScore = 10;
	public int catchThiefScore = 50;
	public int dropOffPassengerScore = 100;

	int score;

	public void NearMiss()
	{
		AddScore(nearMissScore);
	}

	public void Layi()
	{
		AddScore(layiScore);
	}

	public void ZebraCrossing()
	{
		AddScore(zebraCrossingScore);
	}

	public void CatchThief()
	{
		AddScore(catchThiefScore);
	}

	public void DropOffPassenger()
	{
		AddScore(dropOffPassengerScore);
	}

	public int GetScore()
	{
		return score;
	}

	public void ResetScore()
	{
		score = 0;
	}

	void AddScore(int amount)
	{
		score += amount;
		if (score > MainStatic.instance.statsManager.HighScore)
		{
			MainStatic.instance.statsManager.HighScore = score;
		}
	}
}
