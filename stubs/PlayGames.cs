// Stand-in for Google Play Games sign-in and leaderboards, which can't be had here: a local user
// that signs in, scores kept per leaderboard in memory, and the board shown as a log line.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static void Activate() { Social.Active = instance; }

        public ILocalUser localUser { get { return this; } }
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board] = score;
            Debug.Log("PlayGames: score " + score + " reported to " + board);
            callback(true);
        }

        public void ShowLeaderboardUI(string board)
        {
            long score;
            Debug.Log("PlayGames: leaderboard " + board + (scores.TryGetValue(board, out score) ? ", your score " + score : ", no score yet"));
        }
    }
}
