using UnityEngine;

/// <summary>
/// The phone window of the main menu.
/// </summary>
public class Phone : MonoBehaviour
{
	public GameObject myGameObject;

	public void Activate()
	{
		myGameObject.SetActive(true);
	}

	public void Deactivate()
	{
		myGameObject.SetActive(false);
	}
}
