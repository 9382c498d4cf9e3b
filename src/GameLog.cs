/*
 * Counts game events in PlayerPrefs: each Log method adds one to its own integer key, which counts
 * from zero when the key is missing.
 */
using UnityEngine;

// The game's own event tallies, kept in PlayerPrefs.
public class GameLog
{
    public static GameLog SingleInstance = new GameLog();

    void Count(string key)
    {
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);
    }

    public void LogHomeScreenLoad() { Count("GameLog_HomeScreenLoad"); }
    public void LogTutorialStarted() { Count("GameLog_TutorialStarted"); }
    public void LogRewardedAdShown() { Count("GameLog_RewardedAdShown"); }
    public void LogInterstitialAdShown() { Count("GameLog_InterstitialAdShown"); }
}
