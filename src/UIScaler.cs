/*
 * Base class for components that scale their UI by ScaleAmount while ads aren't removed and the
 * store's supportAdad setting is on. Awake applies this scale, and Refresh applies it or restores
 * a scale of 1.
 */
using UnityEngine;

public abstract class UIScaler : MonoBehaviour
{
	static UIScaler _instance = null;
	public static UIScaler instance
	{
		get
		{
			if(!_instance)
			{ 
				_instance = FindObjectOfType(typeof(UIScaler)) as UIScaler;
			}
			return _instance;
		}
	}
	static float scaleAmount;
	public static float ScaleAmount
	{
		get
		{
			if(scaleAmount==0)
			{
				CalculateScaleAmount();
			}
			return scaleAmount;
		}
	}
	
	void Awake()
	{
		_instance = this;

		if (MainStatic.instance.IsAdsRemoved==false && GeneralSettings.Instance.StoreSpecificSetting.supportAdad)
		{
			Scale(ScaleAmount);
		}
	}
	
	static void CalculateScaleAmount()
	{
		// Leaves 72 pixels of the screen height free; at a screen height of 720, the scale is 1 -
		// 0.1 = 0.9.
		scaleAmount = 1f - 72f / Screen.height;
	}

	public void Refresh()
	{
		if (MainStatic.instance.IsAdsRemoved==false && GeneralSettings.Instance.StoreSpecificSetting.supportAdad)
			{
				Scale(ScaleAmount);
			}
		else
		{
			Scale(1f);
		}
	}
	
	public abstract void Scale(float scaleAmount);
}
