/*
 * Keeps one persistent UI canvas across scene loads and reaches it through a static accessor.
 * Opening the store first records whether the player was alive and whether special sounds were
 * playing. It then clears both and opens the more-coins menu held by MainStatic.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasStatic : MonoBehaviour
{

    static CanvasStatic _instance;

    public GameObject coinLabel;
    public GameObject leaderboardPanel;
    public GameObject blackToDestroy;

    public FPS fps;


    [HideInInspector]
    public float lastTimeScale;
    [HideInInspector]
    public bool isAliveLastState;
    [HideInInspector]
    public bool playingSoundsLastState;

    /// <summary>
    /// Falls back to a scene search when Awake has not yet set the instance, so early callers still
    /// get the canvas.
    /// </summary>
    public static CanvasStatic instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(CanvasStatic)) as CanvasStatic;
            }
            return _instance;
        }
    }


    void Awake()
    {
        // The lazy lookup may already have found this same canvas; that is no duplicate.
        if (!_instance || _instance == this)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            // A second canvas, for example from a reloaded scene, removes itself so the kept one
            // stays unique.
            DestroyImmediate(gameObject);
        }

    }


    public void OpenStorePanel() {

        if (GameManager.instance) {
            if (GameManager.instance.playerMoveForward.carOff == false)
                GameManager.instance.playerMoveForward.IncreaseToNormalSpeed();

            // Saved before clearing, since after the lines below the managers' own flags no longer
            // hold the earlier state.
            isAliveLastState = GameManager.instance.isAlive;
            if (isAliveLastState)
            {
                GameManager.instance.isAlive = false;
            }

            playingSoundsLastState = SoundManager.instance.playingSpecialSoundsState;
            if (playingSoundsLastState)
            {
                SoundManager.instance.PauseSpecialSounds();
            }
        }

        

        MainStatic.instance.moreCoinsMenu.Activate();
    }

    public void SetCoinLabelPosition(float x, float y) {
    }

    public void SetCoinLabelScale(float x, float y) {
    }

    public void DestroyBlack() {
        
        if (blackToDestroy != null) {
            Destroy(instance.blackToDestroy);
        }
    }

}
