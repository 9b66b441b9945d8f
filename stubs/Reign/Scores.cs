// Stand-in for the Reign plug-in's sign-in, leaderboard and achievement service, written for this
// project from what its scripts call. Not the plug-in's code: no phone service is reached; each call
// prints what the phone would show, on one line, and answers through its callback.
using System;
using System.Collections.Generic;

namespace Reign
{
    public enum LeaderboardSortOrders { LargerIsBetter, SmallerIsBetter }
    public enum LeaderbaordScoreFormats { LargeNumber }
    public enum ScoreAPIs { GooglePlay_OR_GameCircle }

    public class LeaderboardDesc
    {
        public string ID;
        public string Desc;
        public LeaderboardSortOrders SortOrder;
        public LeaderbaordScoreFormats ScoreFormat;
        public int ScoreFormat_DecimalPlaces;
        public string Android_GooglePlay_ID;
        public string Android_GameCircle_ID;
    }

    public class AchievementDesc
    {
        public string ID;
        public string Name;
        public string Desc;
        public int PercentCompletedAtValue;
        public bool IsIncremental;
        public string Android_GooglePlay_ID;
    }

    public class ScoreDesc
    {
        public LeaderboardDesc[] LeaderboardDescs;
        public AchievementDesc[] AchievementDescs;
        public ScoreAPIs Android_ScoreAPI;
        public bool Android_GooglePlay_DisableUsernameRetrieval;
    }

    public class Achievement { }

    public static class ScoreManager
    {
        private static ScoreDesc desc;
        private static readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        private static readonly Dictionary<string, float> achievements = new Dictionary<string, float>();

        public static bool IsAuthenticated { get; private set; }

        /// <summary>
        /// For tests: forgets the sign-in, the descriptor and what was kept, as on a new phone.
        /// </summary>
        public static void Reset()
        {
            IsAuthenticated = false;
            desc = null;
            scores.Clear();
            achievements.Clear();
        }

        public static void Init(ScoreDesc desc, Action<bool, string> callback)
        {
            if (desc == null || desc.LeaderboardDescs == null || desc.LeaderboardDescs.Length == 0)
            {
                callback(false, "[scores] Init failed: no leaderboard described");
                return;
            }
            ScoreManager.desc = desc;
            callback(true, null);
        }

        public static void Authenticate(Action<bool, string> callback)
        {
            IsAuthenticated = true;
            Console.WriteLine("[scores] signed in");
            callback(true, null);
        }

        /// <summary>
        /// Keeps the best score by the board's SortOrder.
        /// </summary>
        public static void ReportScore(string leaderboardID, long score, Action<bool, string> callback)
        {
            LeaderboardDesc board = Board(leaderboardID);
            if (!IsAuthenticated || board == null)
            {
                callback(false, "[scores] score not reported: not signed in or no board " + leaderboardID);
                return;
            }
            bool larger = board.SortOrder == LeaderboardSortOrders.LargerIsBetter;
            if (!scores.TryGetValue(leaderboardID, out long best) || (larger ? score > best : score < best))
                scores[leaderboardID] = score;
            Console.WriteLine("[scores] " + board.Desc + ": reported " + score + ", best " + scores[leaderboardID]);
            callback(true, null);
        }

        public static void ReportAchievement(string achievementID, float percentComplete, Action<bool, string> callback)
        {
            if (desc == null || Array.Find(desc.AchievementDescs, a => a.ID == achievementID) == null)
            {
                callback(false, "[scores] no achievement " + achievementID);
                return;
            }
            achievements[achievementID] = percentComplete;
            Console.WriteLine("[scores] achievement " + achievementID + ": " + percentComplete + "%");
            callback(true, null);
        }

        public static void ShowNativeScoresPage(string leaderboardID, Action<bool, string> callback)
        {
            LeaderboardDesc board = Board(leaderboardID);
            if (board == null)
            {
                callback(false, "[scores] no board " + leaderboardID);
                return;
            }
            long best;
            Console.WriteLine("[scores page] " + board.Desc + ": " + (scores.TryGetValue(leaderboardID, out best) ? best.ToString() : "no score"));
            callback(true, null);
        }

        public static void ShowNativeAchievementsPage(Action<bool, string> callback)
        {
            if (desc == null)
            {
                callback(false, "[scores] not initialised");
                return;
            }
            List<string> lines = new List<string>();
            foreach (AchievementDesc achievement in desc.AchievementDescs)
            {
                float percent;
                achievements.TryGetValue(achievement.ID, out percent);
                lines.Add(achievement.Name + (percent >= 100f ? " (done)" : " (not yet)"));
            }
            Console.WriteLine("[achievements page] " + string.Join("; ", lines));
            callback(true, null);
        }

        private static LeaderboardDesc Board(string leaderboardID)
        {
            return desc == null ? null : Array.Find(desc.LeaderboardDescs, b => b.ID == leaderboardID);
        }
    }
}
