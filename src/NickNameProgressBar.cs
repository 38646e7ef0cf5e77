using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level bar of the quest screen. Quest points are added to QuestCompleteSection.totalXP at
/// once and the bar fills towards them at fillSpeed points a second. At each nickname threshold
/// it stops and raises OnReachedToNextLevel until ResumeIfYouMust; OnDone follows once the bar
/// has caught up.
/// </summary>
public class NickNameProgressBar : MonoBehaviour
{
	public delegate void reachedNextLevel();

	public event reachedNextLevel OnDone;
	public event reachedNextLevel OnReachedToNextLevel;

	public Image fillImage;
	public Text nicknameText;
	public Text nextNicknameText;
	public float fillSpeed;

	float shownPoints;
	bool isFilling;
	bool isWaiting;

	public void Activate()
	{
		shownPoints = QuestCompleteSection.totalXP;
		isFilling = false;
		isWaiting = false;
		Refresh();
	}

	public void AddProgress(int points)
	{
		QuestCompleteSection.totalXP += points;
		isFilling = true;
	}

	/// <summary>
	/// Goes on filling after a level-up stop; does nothing otherwise.
	/// </summary>
	public void ResumeIfYouMust()
	{
		if (isWaiting)
		{
			isWaiting = false;
			Refresh();
		}
	}

	void Update()
	{
		if (!isFilling || isWaiting)
			return;

		shownPoints = Mathf.Min(shownPoints + fillSpeed * Time.deltaTime, QuestCompleteSection.totalXP);

		if (shownPoints >= NickNameSettings.Instance.GetNextNicknamePoints())
		{
			isWaiting = true;
			Refresh();
			if (OnReachedToNextLevel != null)
				OnReachedToNextLevel();
			return;
		}

		Refresh();

		if (shownPoints >= QuestCompleteSection.totalXP)
		{
			isFilling = false;
			if (OnDone != null)
				OnDone();
		}
	}

	void Refresh()
	{
		float current = NickNameSettings.Instance.GetCurrentNicknamePoints();
		float next = NickNameSettings.Instance.GetNextNicknamePoints();
		fillImage.fillAmount = Mathf.Clamp01((shownPoints - current) / (next - current));
		nicknameText.text = NickNameSettings.Instance.CurrentNicknameTitle;
		nextNicknameText.text = NickNameSettings.Instance.NextNicknameTitle;
	}
}
