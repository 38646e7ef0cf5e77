/*
 * Keeps the ordered list of nickname ranks and the player's rank index, which is saved in
 * PlayerPrefs. It answers which rank is current, which comes next, and how many cumulative points
 * each one needs. Rank index N selects nicknames[N], so the array order is the rank order. An
 * Inspector context menu can refill the array from a text file of titles and point values.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class NickNameSettings : MonoBehaviour
{
    private static NickNameSettings _instance;
    
    public static NickNameSettings Instance { get => _instance; }

    /// <summary>
    /// The Get...Points methods add up entries 0 through a rank, while NextNicknameRequiredScore
    /// returns a single entry's value.
    /// </summary>
    public NickNameStructure[] nicknames;

    void Awake()
    {
        _instance = this;
    }

    public int PlayerLevel
    {
        get
        {
            // Stored under "_playerlvl", which is a different key from PlayerInfo's "playerLevel";
            // this is the level the quest screen raises and QuestManager chooses quests by.
            return PlayerPrefs.GetInt("_playerlvl",0);
        }
        set
        {
            PlayerPrefs.SetInt("_playerlvl", value);
        }
    }

    public NickNameStructure CurrentNickname
    {
        get
        {
            // PlayerLevel must stay below nicknames.Length, or this indexing throws.
            return nicknames[PlayerLevel];
        }
    }
    public string CurrentNicknameTitle
    {
        get { return CurrentNickname.title; }
    }
    public int NextNicknameRequiredScore
    {
        get
        {
            // Returns -1 at the last rank, when there is no next entry; otherwise it returns that
            // entry's own points, not a running total.
            if (nicknames.Length > PlayerLevel + 1)
            {
                return nicknames[PlayerLevel + 1].points;
            }
            else return -1;
        }
    }

    public string NextNicknameTitle
    {
        get
        {
            if (nicknames.Length > PlayerLevel + 1)
            {
                return nicknames[PlayerLevel + 1].title;
            }
            else return "-";
        }
    }

    [ContextMenu("Import nicknames")]
    void importNicknames()
    {
        string path = "D:\\HeyTaxi\\texts\\nicknames-converted.txt";
        using StreamReader reader = new StreamReader(path);

        List<string> nicknames = new List<string>();
        List<int> points = new List<int>();
        // Stays 0 while reading titles and becomes 1 after the *** separator line, from which
        // point each line holds points.
        int nicknameMode = 0;
        while(!reader.EndOfStream)
        {
            string line = reader.ReadLine().Trim();

            if (string.IsNullOrEmpty(line))
            {
                continue;
            }

            if (line == "***")
            {
                nicknameMode = 1;
                continue;
            }

            if (nicknameMode == 0)
            {
                nicknames.Add(line);
            }
            else
            {
                //2-4000
                int dash = line.IndexOf("-");
                // Keeps the text after the first dash: for 2-4000, dash is 1 and 4000 is parsed.
                // With no dash, IndexOf gives -1 and the whole line is parsed.
                string str = line.Substring(dash + 1);
                Debug.Log("line=" + line + ", word=" + str + ", dash=" + dash);
                points.Add(int.Parse(str));
            }
        }

        reader.Close();

        // Titles and points are paired by position, so the file needs at least as many point lines
        // as title lines.
        this.nicknames = new NickNameStructure[nicknames.Count];
        for (int i = 0; i < this.nicknames.Length; i++)
        {
            this.nicknames[i] = new NickNameStructure();
            this.nicknames[i].title = nicknames[i];
            this.nicknames[i].points = points[i];
        }
        Debug.Log(this.nicknames.Length + " nicknames imported");
    }

    public int GetCurrentNicknamePoints()
    {
        int score = 0;
        // Sums the points of ranks 0 through PlayerLevel: with points 0, 100, 250 and level 1, the
        // result is 100.
        for (int i = 0; i <= PlayerLevel; i++)
        {
            score += nicknames[i].points;
        }
        return score;
    }

    public int GetNextNicknamePoints()
    {
        // At the last rank there is no next goal, so int.MaxValue is returned. Otherwise the sum
        // runs one rank further, which gives 350 in the example above.
        if (PlayerLevel < nicknames.Length - 1)
        {
            int score = 0;
            for (int i = 0; i <= PlayerLevel + 1; i++)
            {
                score += nicknames[i].points;
            }
            return score;
        }
        return int.MaxValue;
    }
}

[System.Serializable]
public class NickNameStructure
{
    public string title;
    public int points;
    
}
