// Stand-in for the Google Play Games plug-in: no Play Games service here. Sign-in succeeds unless a
// test's own call sets StandInSignInSucceeds; scores and achievements are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>Saved games are not used; the namespace is imported.</summary>
    public interface ISavedGameClient
    {
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static bool StandInSignInSucceeds = true;
        static PlayGamesPlatform instance;
        readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        internal static void ResetStandIn()
        {
            instance = null;
            StandInSignInSucceeds = true;
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = instance = instance ?? new PlayGamesPlatform();
            return instance;
        }

        public ILocalUser localUser => this;

        public void Authenticate(Action<bool> callback)
        {
            Host.Print("Play Games: sign-in " + (StandInSignInSucceeds ? "succeeded" : "failed"));
            // The callback runs before Authenticate returns and no sign-in UI appears, where the
            // real plug-in answers later.
            callback(StandInSignInSucceeds);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            // Keeps only the highest score per board, in memory, where the real client sends every
            // score to the server, which ranks it by the board's own order, including boards where
            // lower is better.
            scores[board] = Math.Max(score, scores.TryGetValue(board, out var best) ? best : long.MinValue);
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            achievements[achievementID] = progress;
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            Host.Print("Play Games: leaderboard " + string.Join(", ", scores.Select(s => s.Key + "=" + s.Value)));
        }

        public void ShowAchievementsUI()
        {
            Host.Print("Play Games: achievements " + string.Join(", ", achievements.Select(a => a.Key + "=" + a.Value)));
        }
    }
}
