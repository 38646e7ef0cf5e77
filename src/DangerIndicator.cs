/*
 * Shows a UI marker for an off-screen danger approaching from one side of the camera view: a
 * rescue vehicle, a thief or the police. Each of the three Activate overloads stores its source.
 * The shared _Activate then shows the matching child icon and moves the marker to that lane's Y.
 * Each frame, Update deactivates the marker once the source object goes inactive and follows the
 * source's current lane. It also scales the marker from the source's distance past the camera
 * edge, hiding it while that distance is under 1 unit.
 */
using UnityEngine;
using UnityEngine.UI;

public class DangerIndicator : MonoBehaviour
{
	public GameObject myGameObject;
	public GameObject visibleGameObject;
	public RectTransform myTransform;
	public GameObject[] elements;
	public float[] lanesY;
	public bool isRight;
	public float minDistance;
	public float maxDistance;
	public float minScale;
	public float maxScale;

	DangerElements element;
	Transform dangerSourceTransform;
	GameObject dangerSourceGameObject;
	int lane;

	RescueVehicle rescueVehicle;
	Thief thief;
	Police police;

	public bool IsActive
	{
		get { return myGameObject.activeSelf;}
	}

	public bool IsVisible
	{
		get { return visibleGameObject.activeSelf; }
		private set { visibleGameObject.SetActive(value);}
	}

	public void Activate(RescueVehicle dangerSource)
	{
		rescueVehicle = dangerSource;
		// Any obstacle type other than FireEngine falls back to the Ambulance icon.
		DangerElements element = DangerElements.Ambulance;
		if (dangerSource.type == ObstacleType.Ambulance)
		{
			element = DangerElements.Ambulance;
		}
		else if(dangerSource.type == ObstacleType.FireEngine)
		{
			element = DangerElements.FireEngine;
		}

		_Activate(element,dangerSource.myTransform,dangerSource.myGameObject,dangerSource.Lane);
	}

	public void Activate(Thief dangerSource)
	{
		thief = dangerSource;
		_Activate(DangerElements.Thief,dangerSource.myTransform,dangerSource.myGameObject,dangerSource.Lane);
	}

	public void Activate(Police dangerSource)
	{
		police = dangerSource;
		_Activate(DangerElements.Police,dangerSource.myTransform,dangerSource.myGameObject,dangerSource.Lane);
	}

	void _Activate(DangerElements dangerElement, Transform dangerSourceTransform, GameObject dangerSourceGameObject,int dangerSourceLane)
	{
		element = dangerElement;
		this.dangerSourceTransform = dangerSourceTransform;
		this.dangerSourceGameObject = dangerSourceGameObject;
		// The enum value indexes elements, so the array order must match DangerElements; the
		// matching slot is shown, null slots are skipped and every other slot is hidden.
		int dangerIndex = (int)dangerElement;
		for(int i=0;i<elements.Length;i++)
		{
			if(elements[i] != null)
			{
				elements[i].SetActive(i == dangerIndex);
			}
		}
		// lanesY is indexed by lane, so the source lane must be within its length.
		myTransform.anchoredPosition = new Vector2(myTransform.anchoredPosition.x,lanesY[dangerSourceLane]);

		myGameObject.SetActive(true);
	}

	public void Deactivate()
	{
		IsVisible = false;
		myGameObject.SetActive(false);
	}

	void Update()
	{
		// Once the source object is inactive, the marker and its visible part are switched off.
		if(!dangerSourceGameObject.activeSelf)
		{
			Deactivate();
		}
		int dangerSourceLane =  GetDangerSourceLane();
		if(lane != dangerSourceLane)
		{
			lane = dangerSourceLane;
			myTransform.anchoredPosition = new Vector2(myTransform.anchoredPosition.x,lanesY[lane]);
		}
		float dist = 0;
		if(isRight)
		{
			// dist is how far the source lies beyond the camera edge on this marker's side; a
			// negative value means the source is already in view.
			dist = dangerSourceTransform.position.x - GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMax;
		}
		else
		{
			dist = GameManager.instance.cameraManager.cameraInfo.CameraBounds.xMin - dangerSourceTransform.position.x;
		}
		float minDist = 1;
		if(dist < minDist)
		{
			IsVisible = false;
		}
		else
		{
			IsVisible = true;
			// The fraction is inverted so scale goes from maxScale toward minScale as it grows,
			// e.g. minScale 0.5, maxScale 1 and a fraction of 0.25 give per 0.75 and scale 0.875.
			float per = MathHelper.GetValueInRange(dist,minDist,maxDistance);
			per = 1 - per;
			float scale = minScale + (maxScale - minScale) * per;
			myTransform.localScale = new Vector3(scale,scale,1);
		}
	}

	int GetDangerSourceLane()
	{
		switch(element)
		{
		case DangerElements.Ambulance:
			return rescueVehicle.Lane;
		case DangerElements.FireEngine:
			return rescueVehicle.Lane;
		case DangerElements.Thief:
			return thief.Lane;
		case DangerElements.Police:
			return police.Lane;
		}
		// An unmatched element is logged and the rescue vehicle's lane is used.
		Debug.Log("element not found: " + element);
		return rescueVehicle.Lane;
	}
}
