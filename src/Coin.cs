using UnityEngine;

/// <summary>
/// A coin lying in a lane. Taking it pays reward coins and returns it to the coin manager's pool.
/// </summary>
public class Coin : EnvironmentObject
{
	public int reward;

	void Start()
	{
		myGameObject = gameObject;
		myTransform = transform;
	}

	public override void SetPosition(Vector3 position)
	{
		position.x -= leftX;

		myTransform.position = position;
		SetLastX();
	}

	public override void Interact()
	{
		MainStatic.instance.moneySystem.AddCoins(reward, CoinEarnedMethod.InGame);
		Deactivate();
	}
}
