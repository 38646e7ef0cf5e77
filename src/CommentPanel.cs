using System;
using UnityEngine;

/// <summary>
/// Asks for a rating before a restart. Every button closes the panel and then runs the action it
/// was opened with.
/// </summary>
public class CommentPanel : MonoBehaviour
{
	public GameObject myGameObject;

	Action onDone;

	public void Activate(Action onDone)
	{
		this.onDone = onDone;
		myGameObject.SetActive(true);
	}

	/// <summary>
	/// Rating is remembered for this version of the game, so the panel is not offered again.
	/// </summary>
	public void RateButtonOnClick()
	{
		GeneralSettings.Instance.OpenRateWindow();
		MainStatic.instance.IsRated = true;
		Deactivate();
	}

	public void CloseButtonOnClick()
	{
		Deactivate();
	}

	void Deactivate()
	{
		Action action = onDone;
		onDone = null;
		myGameObject.SetActive(false);
		if (action != null)
			action();
	}
}
