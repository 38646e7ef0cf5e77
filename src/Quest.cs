using UnityEngine;

/// <summary>
/// One quest of the pool: param[0] is the amount to reach, the other params are type-specific
/// (an obstacle, area, passenger, gender or colour index in param[1], a distance in param[1]/[2]).
/// Progress toward param[0] is kept here and saved by QuestManager.
/// </summary>
[System.Serializable]
public class Quest
{
	public QuestType type;
	public int[] param;
	public int rewardCoins;
	public int xp;
	public bool isNotAvailable;

	float progress;

	public float ProgressFloat { get { return progress; } }

	public int Progress { get { return (int)progress; } }

	public float ProgressPercent { get { return progress / param[0]; } }

	public bool Finished { get { return ProgressPercent >= 1; } }

	public int FirstParam { get { return param[0]; } }

	public void SetProgress(float progress)
	{
		this.progress = progress;
	}

	public void ProgressHappened(float amount)
	{
		progress += amount;
	}

	public void Reset()
	{
		progress = 0;
	}

	public string GetDescriptionText()
	{
		return QuestManager.Instance.GetQuestDescText(this);
	}

	/// <summary>
	/// The type's toGoText with "{0}" as what is left to reach param[0].
	/// </summary>
	public string GetToGoText()
	{
		return QuestSettings.Instance.toGoText[(int)type].Replace("{0}", (FirstParam - Progress).ToString());
	}

	/// <summary>
	/// A goal and its one-round variant are one family: the names are compared without the
	/// "OneGame" (or "ExactlyOneGame") ending, since not every pair sits side by side in QuestType.
	/// </summary>
	public static bool IsThisQuestsFromAFamily(QuestType a, QuestType b)
	{
		return FamilyName(a) == FamilyName(b);
	}

	static string FamilyName(QuestType type)
	{
		string name = type.ToString();
		if (name.EndsWith("ExactlyOneGame"))
		{
			return name.Substring(0, name.Length - "ExactlyOneGame".Length);
		}
		if (name.EndsWith("OneGame"))
		{
			return name.Substring(0, name.Length - "OneGame".Length);
		}
		return name;
	}
}
