/*
 * Wraps Google Play Games sign-in, achievements and the leaderboard in one instance that persists
 * across scenes. Start activates the platform and signs in. The public methods report fixed
 * achievements or scores, and do nothing while signed out, or open the Play Games UI.
 */
using UnityEngine;
using System.Text;
using GooglePlayGames.BasicApi;

public class SocialPlatformManager : MonoBehaviour
{

    /// <summary>
    /// Assigned by the first instance to run Awake; other code reaches the manager through it.
    /// </summary>
    public static SocialPlatformManager Instance { get; set; }

    public const string ACHIEVEMENT_SCORE_10 = "fftan_score10";
    public const string ACHIEVEMENT_SCORE_50 = "fftan_score50";
    public const string ACHIEVEMENT_SCORE_100 = "fftan_score100";
    public const string ACHIEVEMENT_HIDDEN = "fftan_hiddenstart";
    public const string ACHIEVEMENT_SUPERBIG = "fftan_superbig";
    public const string ACHIEVEMENT_SUPERFAST = "fftan_superfast";


    public const string HIGH_SCORE_LEADER_BOARD = "LEADERBOARD_ID_PLACEHOLDER";

    private int count = 0;
    /// <summary>
    /// Set on the copy that is kept across scenes.
    /// </summary>
    private bool created = false;

    StringBuilder sb = new StringBuilder();

    private void Awake()
    {
        if(Instance == null)
        {
            // DontDestroyOnLoad keeps this manager alive across scene loads.
            DontDestroyOnLoad(this.gameObject);
            created = true;
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }
        
        // The first object to run Awake becomes Instance; later copies destroy themselves.
        Instance = GetComponent<SocialPlatformManager>();
    }

    private void Start()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

        // Activate makes Play Games the active Social platform, so it has to run before the
        // Social.localUser and UI calls that follow.
        GooglePlayGames.PlayGamesPlatform.Activate();

        //Authenticate
        if (!Social.localUser.authenticated)
        {
            // The callback only logs the result; nothing else here waits on sign-in.
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    Debug.Log("GPGS Login yesyes");
                }
                else
                {
                    Debug.Log("GPGS Login nonono");
                }
            });
        }

    }


    public void CheckScoreAchievement()
    {
        float score = GameManager.Instance.SCORE;

        // The thresholds are strict. A score of 10 reports nothing, 11 reports the first, and 101
        // reports all three. The reports are sent again on every call.
        if (score > 10)
        {
            ReportAchievementProgress("ACHIEVEMENT_ID_BREAK_10_PLACEHOLDER", 100);
            Debug.Log("achievement_break_10_bricks");
        }

        if (score > 50)
        {
            ReportAchievementProgress("ACHIEVEMENT_ID_BREAK_50_PLACEHOLDER", 100);
            Debug.Log("achievement_break_50_bricks");
        }

        if (score > 100f)
        {
            ReportAchievementProgress("ACHIEVEMENT_ID_BREAK_100_PLACEHOLDER", 100);
            Debug.Log("achievement_break_100_bricks");
        }
    }

    public void CheckSuperDuperBarSize()
    {
        ReportAchievementProgress("ACHIEVEMENT_ID_SUPER_BIG_BAR_PLACEHOLDER", 100);
        Debug.Log("achievement_super_duper_big_bar");
    }

    public void CheckHiddenButton()
    {
        ReportAchievementProgress("ACHIEVEMENT_ID_HIDDEN_START_PLACEHOLDER", 100);
        Debug.Log("achievement_hidden_start");
    }

    public void CheckSuperDuperFastMisile()
    {
        ReportAchievementProgress("ACHIEVEMENT_ID_SUPER_FAST_MISSILE_PLACEHOLDER", 100);
        Debug.Log("achievement_super_duper_fast_missile");
    }

    /// <summary>
    /// Sign-in callback used by the two Show methods; it only logs the outcome.
    /// </summary>
    private void HandleAuthenticated(bool success)
    {
        if (success)
        {
            Debug.Log("**** Handle Authenticated Success" + success.ToString());
        }
        else
        {
            Debug.Log("**** Handle Authenticated FAILED" + success.ToString());

        }

    }

    //보드 리포트를 할때 double이나 float 형태가 아닌 int형의 요소로만 보내고싶은데,
    //소숫점의 자릿수에 따라서 진위결정
    public void LeaderBoardReport(float score, int demical = 0)
    {
        // demical sets the fixed-point scale. 0 sends the integer part, and 2 turns 3.5 into 350.
        // The cast to long drops any fraction that remains.
        int scoreNum = 1;

        for (int i = 0; i < demical; i++)
        {
            scoreNum *= 10;
        }

        Debug.Log("LeaderBoard Report Score: " + score);
        ReportLeaderBoardScore(HIGH_SCORE_LEADER_BOARD, (long)(score * scoreNum));
    }

    public void LeaderBoardReport(int score, int demical = 0)
    {
        // Same scaling as the float overload, so 42 with demical 1 sends 420.
        int scoreNum = 1;

        for (int i = 0; i < demical; i++)
        {
            scoreNum *= 10;
        }

        Debug.Log("LeaderBoard Report Score: " + score);
        ReportLeaderBoardScore(HIGH_SCORE_LEADER_BOARD, score * scoreNum);
    }

    public void ReportLeaderBoardScore(string leaderboardID, long score)
    {
        // Scores reported while signed out are dropped, not queued.
        if (Social.localUser.authenticated)
        {
            GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(score, leaderboardID, (success) =>
            {
                if (success)
                {
                    Debug.Log("****GoogleplayService Leaderboard Report Success****");
                }
                else
                {
                    Debug.Log("****GoogleplayService Leaderboard Report Failed****");
                }
            });
        }
    }

    public void ReportAchievementProgress(string achievementId, double progress)
    {
        if (Social.localUser.authenticated)
        {
            // Every caller in this class passes 100. The result callback is ignored.
            GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(achievementId, progress, (success) => { });
        }
    }

    private void HandleAchieVEmentReported(bool success)
    {
        if (success)
        {
            Debug.Log("**** HandleAchieVEmentReported Success" + success.ToString());
        }
        else
        {
            Debug.Log("**** HandleAchieVEmentReported FAILED" + success.ToString());

        }
    }

    private void HandleProgressReported(bool success)
    {

    }

    public void ShowAchieVEments()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            // While signed out this only starts sign-in. The achievements UI opens only on a later
            // call made while signed in.
            Social.localUser.Authenticate(HandleAuthenticated);
        }
    }

    public void ShowLeaderBoard()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            // Same pattern for the leaderboard UI.
            Social.localUser.Authenticate(HandleAuthenticated);
        }
    }
}
