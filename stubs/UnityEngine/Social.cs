// Stand-in for UnityEngine.Social: a local user whose sign-in succeeds unless a test makes it fail.
using System;

namespace UnityEngine
{
    public static class Social
    {
        // Test only: sign-in fails while set.
        public static bool SignInFails;
        public static LocalUser localUser { get; } = new LocalUser();

        public static void ShowAchievementsUI() { Debug.Log("social show achievements"); }
        public static void ShowLeaderboardUI() { Debug.Log("social show leaderboard"); }
        internal static void HostReset() { localUser.authenticated = false; SignInFails = false; }

        public sealed class LocalUser
        {
            public bool authenticated { get; internal set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = authenticated || !SignInFails;
                Debug.Log("social sign in: " + (authenticated ? "ok" : "failed"));
                callback?.Invoke(authenticated);
            }
        }
    }
}
