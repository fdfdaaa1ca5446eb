// Small replacement for the "Smart Levels Map" asset's progress store: stars and best score per
// level, kept in PlayerPrefs.
using UnityEngine;

public interface IMapProgressManager
{
    int LoadLevelStarsCount(int level);
    void SaveLevelStarsCount(int level, int starsCount);
    int LoadLevelScore(int level);
    void SaveLevelScore(int level, int score);
}

public class PlayerPrefsMapProgressManager : IMapProgressManager
{
    private static string StarsKey(int level) { return string.Format("Level{0:00}", level); }
    private static string ScoreKey(int level) { return string.Format("Level{0:00}Score", level); }

    public int LoadLevelStarsCount(int level)
    {
        return PlayerPrefs.GetInt(StarsKey(level), 0);
    }

    public void SaveLevelStarsCount(int level, int starsCount)
    {
        PlayerPrefs.SetInt(StarsKey(level), starsCount);
    }

    public int LoadLevelScore(int level)
    {
        return PlayerPrefs.GetInt(ScoreKey(level), 0);
    }

    public void SaveLevelScore(int level, int score)
    {
        PlayerPrefs.SetInt(ScoreKey(level), score);
    }
}
