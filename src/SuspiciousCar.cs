using UnityEngine;

/// <summary>
/// Police mode's suspect: a street car that keeps its lane to itself while on the road. Ramming a
/// guilty one arrests it for reward coins and the thief score; ramming an innocent one is a crash.
/// </summary>
public class SuspiciousCar : StreetCar
{
	public float guiltyChance;
	public int reward;

	[HideInInspector]
	public bool isGuilty;
	bool arrested;

	/// <summary>
	/// Each time it comes on the road it is rolled guilty or not.
	/// </summary>
	protected override void SetAppearances()
	{
		isGuilty = Random.value < guiltyChance;
	}

	public override void Activating()
	{
		arrested = false;
		base.Activating();
		PoliceSceneManager.instance.isSuspicousCarActive = true;
		PoliceSceneManager.instance.currentSusCar = this;
	}

	public override void Deactivating()
	{
		base.Deactivating();
		PoliceSceneManager.instance.isSuspicousCarActive = false;
	}

	public override void Interact()
	{
		base.Interact();
		// The player keeps touching the car after the arrest, so it pays only once.
		if (isGuilty && !arrested)
		{
			arrested = true;
			MainStatic.instance.moneySystem.AddCoins(reward, CoinEarnedMethod.InGame);
			GameManager.instance.scoreManager.CatchThief();
		}
	}
}
