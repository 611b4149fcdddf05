/*
 * Keeps a per-scene table of up to maxScores name and score pairs in PlayerPrefs, best first,
 * under keys built from "Sc", the scene number, "Score" and the slot index, with "Name" appended
 * for the name. AddScore writes the table, IsScoreHigh tests whether a score would place, and the
 * getters and string builders read it back.
 */
using UnityEngine;

[System.Serializable]
public class HighScores : MonoBehaviour
{
    [System.NonSerialized]
    static int maxScores = 10;

    public static int GetMaxScores() { return maxScores; } // General

    /// <summary>
    /// Returns true on the first slot that is missing or holds a strictly lower score, so a score
    /// equal to every stored one does not count as high.
    /// </summary>
    public static bool IsScoreHigh(int scene, int score)
    {
        string saveKey = "Sc" + scene + "Score";
        for (int i = 0; i < maxScores; i++)
        {
            if (PlayerPrefs.HasKey(saveKey + i))
            {
                if (PlayerPrefs.GetInt(saveKey + i) < score)
                {
                    return true;
                }
            }
            else
            {
                // There is an empty slot for this score
                return true;
            }
        }
        return false;
    }

    public static void AddScore(int scene, string name, int score) // Main Add Score
    {
        // A real entry must not have an empty name, because the string builders treat empty names
        // as unused slots.
        if (name == string.Empty)
            name = " ";

        int tempScore = score;
        string tempName = name;
        int swapScore = 0;
        string swapName = string.Empty;

        string saveKey = "Sc" + scene + "Score";

        // Carries a score down the slots, swapping it with any lower one. For example, with slots
        // 50 and 30 and the rest empty, adding 40 writes 40 to slot 1, carries 30 to slot 2, then
        // carries 0 onward.
        for (int i = 0; i < maxScores; i++)
        {
            if (PlayerPrefs.HasKey(saveKey + i)) // Is there a score here already?
            {
                if (PlayerPrefs.GetInt(saveKey + i) < tempScore) // Is the next score lower than me?
                {
                    swapScore = PlayerPrefs.GetInt(saveKey + i);
                    swapName = PlayerPrefs.GetString(saveKey + i + "Name");

                    PlayerPrefs.SetInt(saveKey + i, tempScore);
                    PlayerPrefs.SetString(saveKey + i + "Name", tempName);
                    tempScore = swapScore;
                    tempName = swapName;
                }
            }
            else
            {
                PlayerPrefs.SetInt(saveKey + i, tempScore);
                PlayerPrefs.SetString(saveKey + i + "Name", tempName);
                // Every later empty slot is then filled with a 0 score and an empty name, and a
                // score pushed past the last slot is dropped.
                tempScore = 0;
                tempName = string.Empty;
            }
        }
    }

    public static string GetScoreName(int scene, int index) // Scores
    {
        string key = "Sc" + scene + "Score" + index + "Name";
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key);
        }
        return string.Empty;
    }

    public static int GetScore(int scene, int index) // Scores
    {
        string key = "Sc" + scene + "Score" + index;
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetInt(key);
        }
        return 0;
    }

    /// <summary>
    /// Reads the same keys as GetScoreName, so times and scores share one table.
    /// </summary>
    public static string GetTimeName(int scene, int index) // Times
    {
        string key = "Sc" + scene + "Score" + index + "Name";
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key);
        }
        return string.Empty;
    }

    public static int GetTime(int scene, int index) // Times
    {
        string key = "Sc" + scene + "Score" + index;
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetInt(key);
        }
        return 0;
    }

    public static string ScoresToString(int scene)
    {
        string table = string.Empty;
        for (int i = 0; i < maxScores; i++)
        {
            string highScoreName = GetScoreName(scene, i);
            // Skips filler slots with empty names but keeps the slot number, i + 1, as the rank.
            if (highScoreName != string.Empty)
                table += (i + 1) + " - " + highScoreName + ": " + GetScore(scene, i) + "\n";
        }
        return table;
    }

    public static string TimesToString(int scene)
    {
        string table = string.Empty;
        for (int i = 0; i < maxScores; i++)
        {
            string highScoreName = GetTimeName(scene, i);
            if (highScoreName != string.Empty)
                table += (i + 1) + " - " + highScoreName + ": " + GetTime(scene, i) + "\n";
        }
        return table;
    }
}
