/*
 * Fades a full-screen image between transparent and opaque over duration seconds of unscaled time,
 * and calls a callback once the fade ends. TurnOn and TurnOff set the start and target alpha and
 * arm the fade. Update advances the fade each frame. The Immediately variants set the end state in
 * one step. Callers such as the loading overlay chain further steps from the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BlackScreen : MonoBehaviour {

    public GameObject myGameObject;

    public Image image;
    public float duration;


    /// <summary>
    /// Callback for the current fade; each new TurnOn or TurnOff replaces it.
    /// </summary>
    private Action doneMethod;
    private float startAlpha;
    private float targetAlpha;
    private float time;

    private bool isChangingAlpha;


    // change alpha start here
    public void TurnOn(Action doneMethod) {

        time = 0;
        this.doneMethod = doneMethod;
        _SetImageAlpha(0);
        startAlpha = 0;
        targetAlpha = 1;
        isChangingAlpha = true;

        myGameObject.SetActive(true);
    }
    public void TurnOnImmediately() {

        _SetImageAlpha(1);
        myGameObject.SetActive(true);
    }


    /// <summary>
    /// Ends at alpha 0 with the object still active; hiding it is left to TurnOffImmediately.
    /// </summary>
    public void TurnOff(Action doneMethod) {

        time = 0;
        this.doneMethod = doneMethod;
        _SetImageAlpha(1);
        startAlpha = 1;
        targetAlpha = 0;
        isChangingAlpha = true;

        myGameObject.SetActive(true);
    }
    public void TurnOffImmediately() {

        myGameObject.SetActive(false);
    }


	void Update () {
        if (isChangingAlpha) {

            // Unscaled, so a fade also runs while the game is paused (a restart from the pause panel).
            time += Time.unscaledDeltaTime;
            // Fraction of the fade done: with duration 0.5, after 0.2 s t is 0.4, giving alpha 0.4
            // on TurnOn and 0.6 on TurnOff.
            float t = time / duration;
            
            if (t >= 1) {
                isChangingAlpha = false;
                _SetImageAlpha(targetAlpha);

                if (doneMethod != null)
                {
                    doneMethod();
                }
            }
            else
            {
                _SetImageAlpha(Mathf.Lerp(startAlpha, targetAlpha, t));
            }
        }

	}


    private void _SetImageAlpha(float alpha) {

        Color color = image.color;
        color.a = alpha;
        image.color = color;
    }


}
