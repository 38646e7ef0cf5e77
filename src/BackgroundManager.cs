using UnityEngine;

public class BackgroundManager : MonoBehaviour {

    /// <summary>
    /// Shared scroll speed in world units per second, read every frame by each BackgroundMovement
    /// child.
    /// </summary>
    public float movingSpeed = 8;

	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
