// Stands in for the SDK wrapper's GooglePlayGameController (Google Play games services): sign-in
// gives the local user; achievements and leaderboard scores are kept in memory.
using System;
using System.Collections.Generic;

namespace zalsatra
{
    public class GooglePlayGameController
    {
        public delegate void LoginDelegate(string id);

        bool loggedIn;
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        /// <summary>The id the local user signs in with.</summary>
        public static string LocalPlayerId
        {
            get { return "local_" + Environment.UserName; }
        }

        public void init()
        {
        }

        public void login(LoginDelegate cb)
        {
            loggedIn = true;
            cb(LocalPlayerId);
        }

        public void logout()
        {
            loggedIn = false;
        }

        public bool isLoggedIn()
        {
            return loggedIn;
        }

        /// <summary>Progress is kept per achievement id; a higher value replaces a lower one.</summary>
        public void unlockAchievement(string id, double progress)
        {
            double old;
            if (!achievements.TryGetValue(id, out old) || progress > old)
            {
                achievements[id] = progress;
            }
        }

        /// <summary>The best score is kept per leaderboard id.</summary>
        public void submitLeaderboardScore(string id, long score)
        {
            long old;
            if (!scores.TryGetValue(id, out old) || score > old)
            {
                scores[id] = score;
            }
        }

        /// <summary>Nothing is drawn: the kept achievements are written to the console.</summary>
        public void showAchievements()
        {
            foreach (var kv in achievements)
            {
                Console.WriteLine("achievement " + kv.Key + ": " + kv.Value);
            }
        }

        /// <summary>Nothing is drawn: the kept score of the board is written to the console.</summary>
        public void showLeaderboard(string id)
        {
            long score;
            Console.WriteLine("leaderboard " + id + ": " + (scores.TryGetValue(id, out score) ? score.ToString() : "no score"));
        }
    }
}
