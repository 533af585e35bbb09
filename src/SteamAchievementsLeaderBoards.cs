using UnityEngine;
using Steamworks;

/// <summary>
/// Sits on the Steam manager object and passes GameManager's achievements, stats and scores to
/// Steam.
/// </summary>
public class SteamAchievementsLeaderBoards : MonoBehaviour
{
    public static SteamAchievementsLeaderBoards instance;

    void Awake()
    {
        instance = this;
    }

    public void SetSteamAchievement(string achievementName)
    {
        SteamUserStats.SetAchievement(achievementName);
        SteamUserStats.StoreStats();
    }

    public void SetSteamStats(string statName, int value)
    {
        SteamUserStats.SetStat(statName, value);
    }

    public void StoreStats()
    {
        SteamUserStats.StoreStats();
    }

    /// <summary>
    /// "GameTime" ranks the lowest time in seconds first; other boards rank the highest number
    /// first. Only a better score replaces the stored one.
    /// </summary>
    public void SaveToLeaderboard(string leaderboardName, int score)
    {
        bool isTime = leaderboardName == "GameTime";
        SteamLeaderboard_t leaderboard = SteamUserStats.FindOrCreateLeaderboard(leaderboardName,
            isTime ? ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending : ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending,
            isTime ? ELeaderboardDisplayType.k_ELeaderboardDisplayTypeTimeSeconds : ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
        SteamUserStats.UploadLeaderboardScore(leaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score);
    }
}
