/*
 * Represents one free-coin offer row. Activate sets its caption, its formatted reward, its type
 * and its enabled state, then shows the row. Refresh changes only the enabled state, and Click
 * reports the stored type to subscribers.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeCoinSlot : MonoBehaviour 
{
	public delegate void coinSlotClicked (FreeCoinItemType type);
	public event coinSlotClicked OnClick;

	public GameObject myGameObject;
	public Image backImage;
	public RectTransform myTransform;
	public Image enabledIcon;
	public Image disabledIcon;
	public Image tikSprite;
	public Text line1;
	public Text line2;
	public string line2Format;
	public Color enabledColor;
	public Color disabledColor;

	bool isEnabled;
	FreeCoinItemType type;

	public void Activate (string line, float reward,bool isEnabled,FreeCoinItemType type)
	{
		this.type = type;
		line1.text = line;
		line2.text = string.Format (line2Format, reward);
		this.isEnabled = isEnabled;
		_SetEnabled ();

		myGameObject.SetActive (true);
	}

	public void Click ()
	{
		if(OnClick!=null)
		{
			OnClick(type);
		}
	}

	public void Refresh (bool enabled)
	{
		isEnabled = enabled;
		_SetEnabled ();
	}

	/// <summary>
	/// Swaps the icons and the background colour to match the state. A disabled row shows the tick
	/// sprite, except for VideoAd, which FreeCoinsMenu never marks as collected.
	/// </summary>
	void _SetEnabled ()
	{
		if(isEnabled)
		{
			tikSprite.enabled = false;
			disabledIcon.enabled = false;
			enabledIcon.enabled = true;
			backImage.color = enabledColor;
		}
		else
		{
			if(type!=FreeCoinItemType.VideoAd)
				tikSprite.enabled = true;
			else
			{
				tikSprite.enabled = false;
			}

			disabledIcon.enabled = true;
			enabledIcon.enabled = false;
			backImage.color = disabledColor;
		}
	}
}
