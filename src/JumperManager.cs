using UnityEngine;

public class JumperManager : MonoBehaviour 
{
	public Animator[] jumpers;

	// Use this for initialization
	void Start () 
	{
		// Every jumper starts hidden. Nothing in this class activates them.
		for(int i = 0; i < jumpers.Length; i++)
		{
			jumpers[i].gameObject.SetActive(false);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
