using UnityEngine;

public class PoliceSceneManager : MonoBehaviour
{
	private static PoliceSceneManager _instance;
	public static PoliceSceneManager instance
	{
		get
		{
			// Falls back to a scene search when used before Awake has set the instance.
			if (!_instance)
				_instance = FindObjectOfType(typeof(PoliceSceneManager)) as PoliceSceneManager;

			return _instance;
		}
	}

	public Sprite policeCarSprite;
	public Sprite tyreSprite;

	/// <summary>
	/// Set by the suspicious car while it is on the road, so nothing else takes its lane.
	/// </summary>
	[HideInInspector]
	public bool isSuspicousCarActive;
	[HideInInspector]
	public SuspiciousCar currentSusCar;

	void Awake()
	{
		_instance = this;
	}

	public void Reset()
	{
		isSuspicousCarActive = false;
		currentSusCar = null;
	}
}
