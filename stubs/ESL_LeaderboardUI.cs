// Stands in for the ESL_LeaderboardUI of the Easy Steam Leaderboards asset: it reads a range of ranks of a
// leaderboard from the Steam stand-in and keeps the entries for display.
using Steamworks;
using UnityEngine;

public class ESL_LeaderboardUI : MonoBehaviour
{
    public LeaderboardEntry_t[] leaderboardEntries = new LeaderboardEntry_t[0];

    public void FetchLeaderboardWithID(string leaderboardID, int rangeStart, int rangeEnd)
    {
        SteamLeaderboard_t leaderboard = SteamUserStats.FindLeaderboard(leaderboardID);
        // A board that nothing was uploaded to yet does not exist.
        if (leaderboard.m_SteamLeaderboard == 0)
        {
            leaderboardEntries = new LeaderboardEntry_t[0];
            return;
        }
        leaderboardEntries = SteamUserStats.DownloadLeaderboardEntries(leaderboard, rangeStart, rangeEnd);
    }
}
