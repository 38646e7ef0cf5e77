using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the title of a newly reached nickname level; its OK button closes it and raises OnDone.
/// </summary>
public class NewNicknameUnlockedWindow : MonoBehaviour
{
	public event Action OnDone;

	public GameObject myGameObject;
	public Text nicknameText;

	public bool IsActive
	{
		get { return myGameObject.activeInHierarchy; }
	}

	public void Activate(int level)
	{
		nicknameText.text = NickNameSettings.Instance.nicknames[level].title;
		myGameObject.SetActive(true);
	}

	public void Deactivate()
	{
		myGameObject.SetActive(false);
	}

	public void OKButtonOnClick()
	{
		Deactivate();
		if (OnDone != null)
			OnDone();
	}
}
