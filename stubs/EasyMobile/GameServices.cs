// Stand-in for the EasyMobile plug-in's GameServices: a local player, signed in (SignOut and Init
// sign it out and in again), and leaderboards kept in memory: ReportScore keeps the local player's
// best score on the named leaderboard; LoadScores answers from the kept scores, best first;
// LoadUsers answers a profile for each id (the local player's for its id, else one named after the id).
// Callbacks are answered at once.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace EasyMobile
{
    public static class GameServices
    {
        class UserProfile : IUserProfile
        {
            public string userName { get; set; }
            public string id { get; set; }
        }

        class Score : IScore
        {
            public string userID { get; set; }
            public long value;
        }

        static readonly UserProfile localUser = new UserProfile { userName = "LocalPlayer", id = "local" };
        static bool signedIn = true;
        static readonly Dictionary<string, List<Score>> leaderboards = new Dictionary<string, List<Score>>();

        public static IUserProfile LocalUser
        {
            get { return localUser; }
        }

        public static bool IsInitialized()
        {
            return signedIn;
        }

        public static void Init()
        {
            signedIn = true;
            Debug.Log("Game services: " + localUser.userName + " signed in");
        }

        public static void SignOut()
        {
            signedIn = false;
            Debug.Log("Game services: " + localUser.userName + " signed out");
        }

        /// <summary>Keeps the score as the local player's on that leaderboard when it beats the kept one.</summary>
        public static void ReportScore(long score, string leaderboardName)
        {
            List<Score> scores;
            if (!leaderboards.TryGetValue(leaderboardName, out scores))
                leaderboards[leaderboardName] = scores = new List<Score>();
            Score mine = scores.Find(s => s.userID == localUser.id);
            if (mine == null)
                scores.Add(new Score { userID = localUser.id, value = score });
            else if (score > mine.value)
                mine.value = score;
            Debug.Log("Game services: score " + score + " reported to " + leaderboardName);
        }

        /// <summary>
        /// Up to scoreCount kept scores of the leaderboard, best first, from rank fromRank (1 is the
        /// best); an empty array when there are none there.
        /// </summary>
        public static void LoadScores(string leaderboardName, int fromRank, int scoreCount, TimeScope timeScope, UserScope userScope, Action<string, IScore[]> callback)
        {
            List<Score> scores;
            List<IScore> page = new List<IScore>();
            if (leaderboards.TryGetValue(leaderboardName, out scores))
            {
                List<Score> ranked = new List<Score>(scores);
                ranked.Sort((a, b) => b.value.CompareTo(a.value));
                for (int i = Math.Max(fromRank, 1) - 1; i < ranked.Count && page.Count < scoreCount; i++)
                    page.Add(ranked[i]);
            }
            callback(leaderboardName, page.ToArray());
        }

        public static void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
        {
            IUserProfile[] users = new IUserProfile[userIds.Length];
            for (int i = 0; i < userIds.Length; i++)
                users[i] = userIds[i] == localUser.id ? (IUserProfile)localUser : new UserProfile { userName = userIds[i], id = userIds[i] };
            callback(users);
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Game services: leaderboards shown");
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Game services: achievements shown");
        }
    }
}
