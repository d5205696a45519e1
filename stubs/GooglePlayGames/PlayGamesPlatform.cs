// Stand-in for Google Play Games: records each report and answers success.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
    public sealed class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        // Every report so far: "score BOARD 12" or "progress ACHIEVEMENT 100".
        public static readonly List<string> Reports = new List<string>();

        public static void Activate() { Debug.Log("play games activate"); }
        public void ReportScore(long score, string board, Action<bool> callback) { Report("score " + board + " " + score, callback); }
        public void ReportProgress(string id, double progress, Action<bool> callback) { Report("progress " + id + " " + progress, callback); }
        internal static void HostReset() { Reports.Clear(); }

        static void Report(string report, Action<bool> callback)
        {
            Reports.Add(report);
            Debug.Log("play games report " + report);
            callback?.Invoke(true);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public sealed class PlayGamesClientConfiguration
    {
        public sealed class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}
