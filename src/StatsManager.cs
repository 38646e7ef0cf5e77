/*
 * Keeps lifetime play counters and a high score in PlayerPrefs. Awake copies each saved "stat..."
 * value into a field, each Add method raises its field and writes the new total back under the
 * same key at once, and each getter reads only the field. HighScore bypasses the fields and reads
 * or writes PlayerPrefs directly on every access.
 */
using UnityEngine;
using UnityEngine.UI;
using Parse;
using UnityEngine.SceneManagement;
using ArabicSupport;
using RTL;

/// <summary>
/// Statistics live in fields mirrored in PlayerPrefs under "stat..." keys; fields are filled in
/// Awake, so an Add from another component's Awake (MainStatic's opened-games count) adds to the
/// saved total.
/// </summary>
public class StatsManager : MonoBehaviour
{
    /// <summary>
    /// Each counter holds the saved total only once LoadStatsFromPlayerPrefs has run; an Add called
    /// before that starts from 0 and overwrites the stored key with the amount alone.
    /// </summary>
    int metres;
    int gameovers;
    int openedGames;
    int itemsBought;
    int passengersPickedUp;
    int passengersDroppedOff;
    int moneyEarned;
    int nearMisses;
    int layis;
    float tyreReplaceTime;

    public int HighScore {
        get
        {
            // The key holds the score plus one, so a missing key's default of 0 reads back as -1,
            // which sets "never saved" apart from a real score of 0; a stored 251 reads as 250.
            return PlayerPrefs.GetInt("highscore", 0)-1;
        }
        set
        {
            // Any value above 1000000 is saved as 0, so the key becomes 1 and the next read
            // returns 0.
            if(value > 1000000)
            {
                value = 0;
            }

            PlayerPrefs.SetInt("highscore", value+1);
        }
    }
	
    void Awake()
    {
        LoadStatsFromPlayerPrefs();
    }

    void LoadStatsFromPlayerPrefs()
    {
        metres = PlayerPrefs.GetInt("statmetres", 0);
        gameovers = PlayerPrefs.GetInt("statgameovers", 0);
        openedGames = PlayerPrefs.GetInt("statopenedgames", 0);
        itemsBought = PlayerPrefs.GetInt("statitemsbought", 0);
        passengersPickedUp = PlayerPrefs.GetInt("statpassengerspickedup", 0);
        passengersDroppedOff = PlayerPrefs.GetInt("statpassengersdroppedoff", 0);
        moneyEarned = PlayerPrefs.GetInt("statmoneyearned", 0);
        nearMisses = PlayerPrefs.GetInt("statnearmisses", 0);
        layis = PlayerPrefs.GetInt("statlayis", 0);
        tyreReplaceTime = PlayerPrefs.GetFloat("stattyrereplacetime", 0f);
    }

    public void AddMetres(int amount)
    {
        // The amount is not checked, so a negative amount lowers the saved total; every other Add
        // method follows this same add-then-store pattern.
        metres += amount;
        PlayerPrefs.SetInt("statmetres", metres);
    }

    public int GetMetres()
    {
        // Returns the cached field, so a value written to the key by other code is not seen here
        // until the stats are loaded again.
        return metres;
    }

    public void AddGameovers(int amount)
    {
        gameovers += amount;
        PlayerPrefs.SetInt("statgameovers", gameovers);
    }

    public int GetGameovers()
    {
        return gameovers;
    }

    public void AddOpenedGames(int amount)
    {
        openedGames += amount;
        PlayerPrefs.SetInt("statopenedgames", openedGames);
    }

    public int GetOpenedGames()
    {
        return openedGames;
    }

    public void AddItemsBought(int amount)
    {
        itemsBought += amount;
        PlayerPrefs.SetInt("statitemsbought", itemsBought);
    }

    public int GetItemsBought()
    {
        return itemsBought;
    }

    public void AddPassengersPickedUp(int amount)
    {
        passengersPickedUp += amount;
        PlayerPrefs.SetInt("statpassengerspickedup", passengersPickedUp);
    }

    public int GetPassengersPickedUp()
    {
        return passengersPickedUp;
    }

    public void AddPassengersDroppedOff(int amount)
    {
        passengersDroppedOff += amount;
        PlayerPrefs.SetInt("statpassengersdroppedoff", passengersDroppedOff);
    }

    public int GetPassengersDroppedOff()
    {
        return passengersDroppedOff;
    }

    public void AddMoneyEarned(int amount)
    {
        moneyEarned += amount;
        PlayerPrefs.SetInt("statmoneyearned", moneyEarned);
    }

    public int GetMoneyEarned()
    {
        return moneyEarned;
    }

    public void AddNearMisses(int amount)
    {
        nearMisses += amount;
        PlayerPrefs.SetInt("statnearmisses", nearMisses);
    }

    public int GetNearMisses()
    {
        return nearMisses;
    }

    public void AddLayis(int amount)
    {
        layis += amount;
        PlayerPrefs.SetInt("statlayis", layis);
    }

    public int GetLayis()
    {
        return layis;
    }

    public void SetTyreReplaceTime(float time)
    {
        // Unlike the counters, this replaces rather than adds, so the stored value is the last
        // time passed in.
        tyreReplaceTime = time;
        PlayerPrefs.SetFloat("stattyrereplacetime", tyreReplaceTime);
    }

    public float GetTyreReplaceTime()
    {
        return tyreReplaceTime;
    }
}
