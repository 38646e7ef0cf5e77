/*
 * Holds per-quest-type data, with every array indexed by (int)QuestType: text, one-round flags and
 * availability flags, exposed through Instance.
 */
using UnityEngine;

public class QuestSettings : MonoBehaviour
{
	#region Singleton

	private static QuestSettings _instance;

	public static QuestSettings Instance { get { return _instance; } }

	#endregion Singleton
	
	public string[] editorDescText;
	public string[] descText;
	public string[] toGoText;
	public bool[] isOneGameRoundQuest;
	public bool[] IsNotAvailable;
	
	void Awake() 
	{
		_instance = this;
	}

	public string GetDescriptionText(int questTypeIndex)
	{
		return descText[questTypeIndex];
	}
}
