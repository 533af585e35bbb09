// Stands in for Steamworks.NET (SteamAPI, SteamUserStats and their leaderboard types): the Steam client's
// stats, achievements and leaderboards are kept in memory for one local user, until EngineHost.Reset().
// The real leaderboard calls are asynchronous (a SteamAPICall_t and a callback); here
// FindOrCreateLeaderboard, FindLeaderboard, UploadLeaderboardScore and DownloadLeaderboardEntries
// answer at once.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public struct SteamLeaderboard_t
    {
        // 0 is no leaderboard.
        public ulong m_SteamLeaderboard;
    }

    public struct LeaderboardEntry_t
    {
        public int m_nScore;
    }

    public enum ELeaderboardSortMethod
    {
        k_ELeaderboardSortMethodAscending = 1,
        k_ELeaderboardSortMethodDescending = 2
    }

    public enum ELeaderboardDisplayType
    {
        k_ELeaderboardDisplayTypeNumeric = 1,
        k_ELeaderboardDisplayTypeTimeSeconds = 2
    }

    public enum ELeaderboardUploadScoreMethod
    {
        k_ELeaderboardUploadScoreMethodKeepBest = 1
    }

    public static class SteamAPI
    {
        // Starts the client; what was earned before is kept.
        public static bool Init()
        {
            return true;
        }
    }

    public static class SteamUserStats
    {
        private class Leaderboard
        {
            public string name;
            public ELeaderboardSortMethod sortMethod;
            public bool hasScore;
            public int score;
        }

        // Set values are what Get reads; StoreStats copies them to the stored ones (the server's).
        private static Dictionary<string, bool> achievements = new Dictionary<string, bool>();
        private static Dictionary<string, int> stats = new Dictionary<string, int>();
        private static Dictionary<string, bool> storedAchievements = new Dictionary<string, bool>();
        private static Dictionary<string, int> storedStats = new Dictionary<string, int>();
        // A handle is the index in this list plus one.
        private static List<Leaderboard> leaderboards = new List<Leaderboard>();

        internal static void Clear()
        {
            achievements.Clear();
            stats.Clear();
            storedAchievements.Clear();
            storedStats.Clear();
            leaderboards.Clear();
        }

        // Reads the stored values back, dropping what was set but not stored.
        public static bool RequestCurrentStats()
        {
            achievements = new Dictionary<string, bool>(storedAchievements);
            stats = new Dictionary<string, int>(storedStats);
            return true;
        }

        // Resets the stats (and achievements too if asked) and stores that at once, as Steam does.
        public static bool ResetAllStats(bool bAchievementsToo)
        {
            stats.Clear();
            storedStats.Clear();
            if (bAchievementsToo)
            {
                achievements.Clear();
                storedAchievements.Clear();
            }
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            achievements[pchName] = true;
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            achievements.TryGetValue(pchName, out pbAchieved);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            stats[pchName] = nData;
            return true;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            stats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool StoreStats()
        {
            storedAchievements = new Dictionary<string, bool>(achievements);
            storedStats = new Dictionary<string, int>(stats);
            return true;
        }

        public static SteamLeaderboard_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
        {
            SteamLeaderboard_t found = FindLeaderboard(pchLeaderboardName);
            if (found.m_SteamLeaderboard != 0)
            {
                return found;
            }
            leaderboards.Add(new Leaderboard { name = pchLeaderboardName, sortMethod = eLeaderboardSortMethod });
            return new SteamLeaderboard_t { m_SteamLeaderboard = (ulong)leaderboards.Count };
        }

        public static SteamLeaderboard_t FindLeaderboard(string pchLeaderboardName)
        {
            int index = leaderboards.FindIndex(board => board.name == pchLeaderboardName);
            return new SteamLeaderboard_t { m_SteamLeaderboard = (ulong)(index + 1) };
        }

        // KeepBest keeps the better of the old and new score by the board's sort method.
        public static bool UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore)
        {
            Leaderboard board = leaderboards[(int)hSteamLeaderboard.m_SteamLeaderboard - 1];
            if (board.hasScore)
            {
                nScore = board.sortMethod == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending
                    ? Math.Min(board.score, nScore)
                    : Math.Max(board.score, nScore);
            }
            board.score = nScore;
            board.hasScore = true;
            return true;
        }

        // Ranks are 1-based. With one local user a board holds at most one entry, at rank 1.
        public static LeaderboardEntry_t[] DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, int nRangeStart, int nRangeEnd)
        {
            Leaderboard board = leaderboards[(int)hSteamLeaderboard.m_SteamLeaderboard - 1];
            if (!board.hasScore || nRangeStart > 1 || nRangeEnd < 1)
            {
                return new LeaderboardEntry_t[0];
            }
            return new LeaderboardEntry_t[] { new LeaderboardEntry_t { m_nScore = board.score } };
        }
    }
}
