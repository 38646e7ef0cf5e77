/*
 * Keeps one instance across scene loads; later copies destroy their GameObject immediately.
 */
using UnityEngine;

public class ParseStatic : MonoBehaviour 
{
	static ParseStatic instance;
	
	void Awake()
	{
		if(!instance)
		{
			instance = this;
			DontDestroyOnLoad(this);
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}
}
