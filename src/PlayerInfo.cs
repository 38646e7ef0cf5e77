/*
 * Saves a player level under the PlayerPrefs key "playerLevel", defaulting to 0, reachable through
 * a static Instance set in Awake.
 */
using UnityEngine;

public class PlayerInfo : MonoBehaviour
{
    private static PlayerInfo _instance;

    public static PlayerInfo Instance { get => _instance; }

    void Awake()
    {
        _instance = this;
    }

    public int PlayerLevel
    {
        get
        {
            return PlayerPrefs.GetInt("playerLevel",0);
        }
        set
        {
            PlayerPrefs.SetInt("playerLevel", value);
        }
    }


}
