/*
 * While active, each obstacle stays registered with the obstacle manager, so lane-wide checks such
 * as car obstruction can see it. On Start it caches its own GameObject and Transform.
 */
using UnityEngine;

public abstract class Obstacle : EnvironmentObject
{
	public ObstacleType type;
	public bool justForShow;
	public bool breakable;
	public float damage;

	protected void Start ()
	{
		myGameObject = this.gameObject;
		myTransform = this.transform;
	}

	public override void Activating ()
	{
		GameManager.instance.obstacleManager.AddObstacle (this);
	}

	public override void Deactivating ()
	{
		GameManager.instance.obstacleManager.RemoveObstacle (this);
	}

	protected void Update ()
	{
		base.Update ();
	}
}
