/*
 * Reads the chosen driver index from PlayerPrefs and returns that driver's picture from the store
 * data.
 */
using UnityEngine;

public class DriverManager : MonoBehaviour 
{
	public int driverNum;

	void Awake() 
    {
	    driverNum = PlayerPrefs.GetInt("activedriver");
	}
	
	public Sprite GetDriverPic()
	{
		return MainStatic.instance.storeDB.drivers[driverNum].picture;
	}
}
