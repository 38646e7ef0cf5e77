using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one quest message at a time and queues the rest in arrival order.
/// </summary>
public class QuestCompleteWindow : MonoBehaviour {

    public GameObject myGameObject;
    public Animator myAnimator;
    public Text descText;

    public float waitTime;


    private List<string> queue = new List<string>();

    public bool IsActive
    {
        get
        {
            // activeInHierarchy also reads false when a parent is hidden, which sends the next
            // message straight to display.
            return myGameObject.activeInHierarchy;
        }
    }

    public void Activate(string text)
    {

        // While older messages wait out the gap after hiding, a new one queues behind them.
        if (IsActive || (queue.Count > 0 && IsInvoking("CheckQueue")))
        {

            queue.Add(text);
        }
        else
        {
            descText.text = text;
            myGameObject.SetActive(true);
            StartCoroutine(GoOutAfter(waitTime));
        }
    }

    /// <summary>
    /// This only fires the "goout" trigger; the window stays visible and the queue does not advance
    /// until Deactivate is called.
    /// </summary>
    private IEnumerator GoOutAfter(float wait) {
        yield return new WaitForSeconds(wait);
        myAnimator.SetTrigger("goout");
    }

    public void Deactivate()
    {
        myGameObject.SetActive(false);

        // The next message appears one second after hiding, on scaled time.
        Invoke("CheckQueue", 1f);
    }

    private void CheckQueue() {

        if (queue.Count > 0)
        {
            // The window is hidden here, since messages that came within the second were queued, so
            // Activate shows the message before it is removed.
            Activate(queue[0]);
            queue.RemoveAt(0);
        }
    }
}
