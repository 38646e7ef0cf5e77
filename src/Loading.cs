/*
 * Runs a loading overlay on top of BlackScreen. TurnOn shows a red traffic light and fades to
 * black, then optionally shows a rotating tip before calling back. TurnOff keeps the tip up for
 * its minimum time and switches to green, then waits half a second, fades out, hides the screen
 * and calls back. The tip state and doneMethod are shared, so each call replaces what the previous
 * one set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Tip {
    public GameObject tipGameObject;
    public float minimumTime;
}

public class Loading : MonoBehaviour {

    public BlackScreen blackScreen;
    public GameObject tipsRootGameObject;

    public Tip[] tips;

    public GameObject trafficLightGameObject;
    public GameObject redLightGameObject;
    public GameObject greenLightGameObject;

    private Action doneMethod;

    private DateTime tipShowTime;
    private bool showTips;
    private int tipIndex;


    /// <summary>
    /// doneMethod is shared by TurnOn and TurnOff, so each call replaces the pending callback.
    /// </summary>
    public void TurnOn(Action doneMethod, bool showTips)
    {
        tipsRootGameObject.SetActive(false);

        this.showTips = showTips;
        this.doneMethod = doneMethod;

        redLightGameObject.SetActive(true);
        greenLightGameObject.SetActive(false);
        trafficLightGameObject.SetActive(true);

        blackScreen.TurnOn(_ItIsOn);
    }
    public void TurnOnImmediately(bool showTips)
    {
        this.showTips = showTips;
        if (showTips)
        {
            _ShowTip();
        }
        else {
            tipsRootGameObject.SetActive(false);
        }

        blackScreen.TurnOnImmediately();
    }
    private void _ItIsOn() {

        if (showTips)
        {
            _ShowTip();
        }

        if (doneMethod != null)
        {
            doneMethod();
        }
    }
    private void _ShowTip() {

        // Advances before showing, so with several tips the first one shown is index 1; with three
        // tips the index runs 1, 2, 0, 1.
        tipIndex++;
        if (tipIndex >= tips.Length)
        {
            tipIndex = 0;
        }

        // check to turn on only one tip
        for (int i = 0; i < tips.Length; i++)
        {
            tips[i].tipGameObject.SetActive(i == tipIndex);
        }

        // Wall-clock time, so the minimum tip time counts even while the game's time scale is
        // changed.
        tipShowTime = DateTime.Now;
        tipsRootGameObject.SetActive(true);
    }


    public void TurnOff(Action doneMethod = null)
    {
        this.doneMethod = doneMethod;

        if (showTips)
        { // check minimum show time
            TimeSpan timeDiff = DateTime.Now - tipShowTime;

            // Example: minimum 3 s and the tip shown 1.2 s ago, so the rest of the turn-off runs
            // after another 1.8 s.
            if (timeDiff.TotalSeconds < tips[tipIndex].minimumTime)
            {
                Invoke("_ActuallyTurnOff", tips[tipIndex].minimumTime - (float)timeDiff.TotalSeconds);
            }
            else
            {
                _ActuallyTurnOff();
            }
        }
        else
        {
            _ActuallyTurnOff();
        }

    }

    private void _ActuallyTurnOff() {

        redLightGameObject.SetActive(false);
        greenLightGameObject.SetActive(true);
        tipsRootGameObject.SetActive(false);


        Invoke("TurnOffAfter", 0.5f);
    }

    private void TurnOffAfter() {

        trafficLightGameObject.SetActive(false);
        blackScreen.TurnOff(_ItIsOff);
    }

    public void TurnOffImmediately() {

        tipsRootGameObject.SetActive(false);
        blackScreen.TurnOffImmediately();
    }
    private void _ItIsOff()
    {

        // The fade ends at alpha 0 with the object still active, so it is deactivated here before
        // the callback.
        blackScreen.TurnOffImmediately();

        if (doneMethod != null)
        {
            doneMethod();
        }
    }

}
