/*
 * Base class for pooled road objects that are switched on and off in a lane rather than created
 * and destroyed. Activate sizes the object for its lane, lets the subclass place it through
 * SetPosition and Activating, and then enables it. Update removes it once it falls far enough
 * behind the camera's left edge.
 */
using UnityEngine;

public abstract class EnvironmentObject : MonoBehaviour
{	
	public GameObject myGameObject;
	public Transform myTransform;
	public float leftX;
	public float rightX;
	
	protected Vector3 defaultScale;

	int lane = 0;

	protected bool checkForDeactiveFromBehind = true;

	public int Lane
	{
		get
		{
			return lane;
		}
		set
		{
			lane = value;
		}
	}
	
	public bool IsActive
	{
		get
		{
			return myGameObject.activeSelf;
		}
	}
	
	public void Activate( float positionX, int lane)
	{
		this.lane = lane;
		// In lane 3 nothing is activated while the police car is active, although the lane number
		// has already been stored.
		if( lane == 3)
		{
			if( GameManager.instance.police.IsActive)
				return;
		}
		Activating();
		// A zero x scale means the prefab scale has not been captured yet. It is read once, so
		// lane scaling never compounds. Example: prefab scale (1, 1) with laneScales[lane] 0.8
		// gives (0.8, 0.8, 1).
		if( defaultScale.x == 0)
		{
			defaultScale = myTransform.localScale;
		}

		myTransform.localScale = new Vector3(GameManager.instance.laneScales[lane] * defaultScale.x, GameManager.instance.laneScales[lane] * defaultScale.y, 1);
	
		Vector3 pos = GameManager.instance.GetLanePosition( lane);
		pos.x = positionX;
		SetPosition( pos);

		myGameObject.SetActive(true);
	}
	
	public abstract void SetPosition(Vector3 position);
	
	public void Deactivate()
	{
		Deactivating();
		myGameObject.SetActive(false);
		GameManager.instance.gameState = GameState.Normal;
	}

	/// <summary>
	/// Stores this object's right edge in the lane's laneLastX entry, then lets a subclass adjust
	/// that value through AfterSetLastX.
	/// </summary>
	public void SetLastX()
	{
		GameManager.instance.laneLastX[Lane] = myTransform.position.x + rightX;
		AfterSetLastX ();
	}

	protected void Update()
	{
		CheckForDeactivate ();
	}
	
	protected void CheckForDeactivate( float margins = 7)
	{
		if( checkForDeactiveFromBehind)
		{
			// Example: with camera xMin 10, margins 7 and rightX 1, the object is deactivated once
			// its x drops below 2.
			if (myTransform.position.x + rightX < GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMin - margins)
			{
				Deactivate ();
			}
		}
	}
	
	public virtual void Activating()
	{
	}
	
	public virtual void Deactivating()
	{
	}

	public virtual void Interact()
	{
	}

	public virtual void AfterSetLastX()
	{
		
	}
}
