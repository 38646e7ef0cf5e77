/*
 * Runs the quest results screen. Activate binds each QuestSlot to the quest at its index. A
 * coroutine then pays out finished quests one at a time: the slot falls away, its coins are added,
 * and the coroutine waits for the progress bar's OnDone before checking the next slot. When no
 * finished quests remain, new quests are made, fallen slots return with them, and the Next button
 * appears.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class QuestSlot : MonoBehaviour
{
	public RectTransform myTransform;
	public Text descText;
    public Text toGoText;    
    public Image tikImage;
	public Animator myAnimator;
	public int LineWidth;
    public int questIndex = -1;
    public GameObject coinRewardGameObject;
    public Text coinRewardText;
    public bool autoRefresh;

    int typeIndex;
    Quest quest;
    /// <summary>
    /// Set by Fall and cleared by ComeIn or Refresh; the payout coroutine uses it to find the slots
    /// to refill with new quests.
    /// </summary>
    bool isOutOfScreen;

    public bool IsOutOfScreen { get { return isOutOfScreen; } }

    void OnEnable()
    {
        if (coinRewardGameObject != null)
            coinRewardGameObject.SetActive(false);

        if (autoRefresh)
        {
            // With autoRefresh on, a slot that has an index re-reads its quest from QuestManager
            // each time it is enabled.
            if (questIndex != -1)
            {
                quest = QuestManager.Instance[questIndex];
            }
            Refresh();
        }
    }


    public void SetQuest(int questIndex)
    {
        this.questIndex = questIndex;        
        quest = QuestManager.Instance[questIndex];
        typeIndex = (int)quest.type;
        Refresh();
    }

    public void PlayCoinSound()
    {
        SoundManager.instance.PlayCoinSound();
        // Feeds this quest's XP to the progress bar; the bar's OnDone then resumes the payout
        // coroutine.
        GameManager.instance.questCompleteSection.AddQuestPointsToSlider(questIndex);
    }

    public void Refresh()        
    {
        string descText2 = QuestManager.Instance.translator.GetQuestDescText(QuestManager.Instance[questIndex], QuestSettings.Instance, 0);
        string toGoText2 = string.Empty;

        // The to-go text shows only for partly done quests; a finished quest, or one with no
        // progress, gets an empty string.
        if (quest.ProgressPercent < 1 && quest.Progress > 0)
        {
            toGoText2 = QuestManager.Instance[questIndex].GetToGoText();
        }
        if (tikImage != null)
        {
            tikImage.enabled = quest.ProgressPercent >= 1;
        }

        if (toGoText == null)
        {
            if (!string.IsNullOrEmpty(toGoText2))
                toGoText2 = System.Environment.NewLine + toGoText2;
            descText.text = string.Format("{0}{1}", descText2, toGoText2);
        }
        else
        {
            descText.text = descText2;
            toGoText.text = toGoText2;
        }

        isOutOfScreen = false;
    }

    public bool IsQuestDone()
    {
        return quest.ProgressPercent >= 1;
    }

    public void Fall()
	{
        isOutOfScreen = true;
		myAnimator.SetTrigger("FadeOut");
    }

	public void ComeIn()
	{
        isOutOfScreen = false;
		myAnimator.SetTrigger("FadeIn");
    }

    public int GetQuestPoints()
    {
        return quest.xp;
    }

    public int GetQuestCoins()
    {
        return quest.rewardCoins;
    }
}
public class QuestCompleteSection : MonoBehaviour {

    public event NickNameProgressBar.reachedNextLevel OnDone;

    public static int totalXP
    {
        // PlayerPrefs.GetInt returns 0 when the key has never been saved.
        get { return PlayerPrefs.GetInt("totalxp"); }
        set { PlayerPrefs.SetInt("totalxp", value); }
    }

    public GameObject myGameObject;
    public GameObject nextButtonGameObject;
    public NickNameProgressBar progressBar;
    public NewNicknameUnlockedWindow newNicknameWindow;
    public QuestSlot[] slots;
    public Button skipButton;
    public float skipSpeed;
int lastCheckedSlot;
int skipTouched;

void Start(){
    progressBar.OnDone += progressBar_OnDone;
    progressBar.OnReachedToNextLevel += progressBar_OnReachedToNextLevel;
    newNicknameWindow.OnDone += newNicknameWindow_OnDone;
}

public void Skip(){
    skipTouched++;
    // Only the second press acts. The first press raises skipTouched to 1 and does nothing more.
    // The second sets Time.timeScale to skipSpeed, which shortens every WaitForSeconds until the
    // scale is reset to 1.
    if(skipTouched>=2)
    {
        Time.timeScale = skipSpeed;
        skipButton.interactable = false;
    }
}

public void Activate()
{
    for (int i = 0; i < slots.Length; i++)
    {
        slots[i].SetQuest(i);
    }

// Zeroing both times removes any earlier window duration from the Update timeout.
newNicknameWindowOpenTime = newNicknameWindowCloseTime = 0;
    newNicknameWindow.Deactivate();

    progressBar.Activate();
    
        skipButton.gameObject.SetActive(true);
        nextButtonGameObject.SetActive(false);
 
    myGameObject.SetActive(true);

    activateTime = Time.time;

    skipTouched = 0;
    skipButton.interactable = true;
    lastCheckedSlot = 0;;
    _Resume(1f);
}
void _Resume(float wait)
    {
        StartCoroutine(_ResumeAfter(wait));
    }
IEnumerator _ResumeAfter(float wait){
     yield return new WaitForSeconds(wait);
     
        
        // The loop resumes after the last paid slot, so each finished quest pays once per
        // Activate.
        for(int i=lastCheckedSlot;i<slots.Length;i++){
            if(slots[i].IsQuestDone())
            {
                lastCheckedSlot = i + 1;
                    slots[i].Fall();

                    int progress = slots[i].GetQuestPoints();

                    if(slots[i].coinRewardGameObject!=null)
                    {
                        slots[i].coinRewardText.text = "+" + slots[i].GetQuestCoins();
                        slots[i].coinRewardGameObject.SetActive(true);
                    }
MainStatic.instance.moneySystem.AddCoins(slots[i].GetQuestCoins(),CoinEarnedMethod.Quests);

                // Stops here; progressBar_OnDone starts the next pass after the bar has taken in
                // this quest's points.
                yield break;
            }
        }

            // Reached only when no unpaid finished quest is left. Each slot that fell is bound to
            // the new quest at its index and fades in, 0.25 seconds after the previous one.
            QuestManager.Instance.MakeNewQuests();
            for(int i=0;i<slots.Length;i++){
                if(slots[i].IsOutOfScreen)
                {
                slots[i].SetQuest(i);
                    slots[i].ComeIn();
                    yield return new WaitForSeconds(0.25f);
                }
            }

     
        Time.timeScale = 1;
    skipButton.gameObject.SetActive(false);
        nextButtonGameObject.SetActive(true);
}

public void AddQuestPointsToSlider(int slotIndex)
{
    progressBar.AddProgress(slots[slotIndex].GetQuestPoints());
}


    void newNicknameWindow_OnDone()
    {
// The close time minus the open time extends the Update timeout by however long the window stayed
// open.
newNicknameWindowCloseTime = Time.time;
        
        progressBar.ResumeIfYouMust();
    }
    void progressBar_OnReachedToNextLevel()
    {


        // Raises the rank in NickNameSettings, not PlayerInfo, then shows the window for the new
        // rank.
        NickNameSettings.Instance.PlayerLevel++;
        SoundManager.instance.PlayLevelUpSound();



        newNicknameWindowOpenTime = Time.time;
        newNicknameWindow.Activate(NickNameSettings.Instance.PlayerLevel);

        GameManager.instance.hudManager.SetupAvatar();
    }

    float newNicknameWindowOpenTime, newNicknameWindowCloseTime;
    float activateTime;

    void Update()
    {
        // Fallback that runs 12 seconds after Activate, plus the window's open span, if Next is
        // still hidden. For example, a window opened at 20 and closed at 23 gives activateTime +
        // 15. It then calls FixQuests and shows Next. Time.time is scaled, so skipping brings this
        // sooner too.
        if (!newNicknameWindow.IsActive &&
            Time.time >= activateTime + (12 + (newNicknameWindowCloseTime - newNicknameWindowOpenTime)) &&
            !nextButtonGameObject.activeSelf)
        {
            QuestManager.Instance.FixQuests();
            Time.timeScale = 1;
            skipButton.gameObject.SetActive(false);
            nextButtonGameObject.SetActive(true);

            Debug.Log("hereeeeeeeeeeeeeeeee quests damaged");
        }
    }

    public void NextButton_Click()
    {
        // The quests have paid by now, so the panel shows the coins with their rewards.
        GameManager.instance.hudManager.SetupGameOverPanel();
        GameManager.instance.gameOverPanel.gameObject.SetActive(true);
        Deactivate();
    }
    /// <summary>
    /// Each progress bar run ends here, and the next slot is checked half a second later.
    /// </summary>
    void progressBar_OnDone()
    {
_Resume(0.5f);
    }

    public void Deactivate()
    {
        skipButton.gameObject.SetActive(true);
        nextButtonGameObject.SetActive(false);
        myGameObject.SetActive(false);
    }
}
