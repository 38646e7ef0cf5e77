using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shared message box on MainStatic. It shows one line with either a single button or yes
/// and no; each button closes it first and then runs the action it was opened with.
/// </summary>
public class Dialogue : MonoBehaviour
{
	public Text titleText;
	public Text lineText;
	public GameObject okButtonGameObject;
	public GameObject yesNoButtonsGameObject;

	Action onOk;
	Action onYes;
	Action<int> onYesWithArgument;
	int argument;
	bool goToStore;

	public void OpenDialogue1Button(string title, string line)
	{
		OpenDialogueOK(title, line, null);
	}

	public void OpenDialogueOK(string line)
	{
		OpenDialogueOK(string.Empty, line, null);
	}

	public void OpenDialogueOK(string line, Action onOk)
	{
		OpenDialogueOK(string.Empty, line, onOk);
	}

	public void OpenDialogueYesNo(string line, Action onYes)
	{
		OpenDialogueYesNo(line);
		this.onYes = onYes;
	}

	public void OpenDialogueYesNo(string line, Action<int> onYes, int argument)
	{
		OpenDialogueYesNo(line);
		onYesWithArgument = onYes;
		this.argument = argument;
	}

	/// <summary>
	/// GoToStore opens the coin shop on yes.
	/// </summary>
	public void OpenDialogueYesNo(string line, DialogueMode mode)
	{
		OpenDialogueYesNo(line);
		goToStore = mode == DialogueMode.GoToStore;
	}

	public void OKButtonOnClick()
	{
		Action action = onOk;
		Close();
		if (action != null)
			action();
	}

	public void YesButtonOnClick()
	{
		Action action = onYes;
		Action<int> actionWithArgument = onYesWithArgument;
		bool openStore = goToStore;
		Close();

		if (action != null)
			action();
		if (actionWithArgument != null)
			actionWithArgument(argument);
		if (openStore)
			CanvasStatic.instance.OpenStorePanel();
	}

	public void NoButtonOnClick()
	{
		Close();
	}

	void OpenDialogueOK(string title, string line, Action onOk)
	{
		Clear();
		this.onOk = onOk;
		Show(title, line, false);
	}

	void OpenDialogueYesNo(string line)
	{
		Clear();
		Show(string.Empty, line, true);
	}

	void Show(string title, string line, bool yesNo)
	{
		titleText.text = title;
		lineText.text = line;
		okButtonGameObject.SetActive(!yesNo);
		yesNoButtonsGameObject.SetActive(yesNo);
		gameObject.SetActive(true);
	}

	void Clear()
	{
		onOk = null;
		onYes = null;
		onYesWithArgument = null;
		goToStore = false;
	}

	void Close()
	{
		Clear();
		gameObject.SetActive(false);
	}
}
