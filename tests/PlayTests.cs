/*
 * Plays the game scene through the Play harness. Each test starts a game, feeds collision, touch
 * and click commands, and checks how balls and items leave play, how pause and audio settings
 * behave, and what game over reports and shows. It also covers retry, home and the social sign-in
 * flow. Play.Take pulls extra balls and items from ObjectPoolManager's pools, and GameManager's
 * ballSet and myObjectSet are then checked for removals. The X tests attach single helper
 * components to new objects and measure their effect over timed waits, while the singletons,
 * PlayerPrefs and Time.timeScale they touch are shared between runs.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayTests
{
    /// <summary>
    /// Reads the velocity of the Ball component's rigidbody, used to tell a ball at rest from one
    /// that was launched.
    /// </summary>
    static Vector2 Velocity(GameObject ball)
    {
        return ball.GetComponent<Ball>().rigidbody2D.velocity;
    }

    [Fact]
    public void G8_BallsOutOfPlay()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            // An item registered with GameManager and a second ball from the pool give the bottom
            // wall more than one thing to remove.
            GameObject item = Play.Take("ItemBar", 0, 2);
            GameManager.Instance.AddGameObjectSet(item);
            GameObject first = p.Find("BallNormal");
            Play.Take("BallNormal", 0, 1);
            // The bottom wall takes the item and the first ball out of play and out of
            // myObjectSet. With one ball left in ballSet, there is no game over yet.
            p.Do("hit BallNormal#2 BrickBar", "enter BottomWall ItemBar", "enter BottomWall BallNormal");
            Assert.False(item.activeSelf);
            Assert.False(first.activeSelf);
            Assert.DoesNotContain(item, GameManager.Instance.myObjectSet);
            Assert.DoesNotContain(first, GameManager.Instance.myObjectSet);
            Assert.Single(GameManager.Instance.ballSet);
            Assert.Null(p.Find("GameOverPanel"));
            p.Out();
            // The last ball leaving empties ballSet, which opens the game over panel and plays its
            // sound.
            p.Do("enter BottomWall BallNormal");
            Assert.Empty(GameManager.Instance.ballSet);
            Assert.NotNull(p.Find("GameOverPanel"));
            Assert.Contains("play one shot gameOver", p.Out());
        }
    }

    [Fact]
    public void G8_StoppedFiredBallFadesAndGoes()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            GameObject unfired = p.Find("BallNormal");
            GameObject slow = Play.Take("BallNormal", -1, 1);
            GameObject moving = Play.Take("BallNormal", 1, 1);
            p.Do("hit BallNormal#2 BrickBar", "hit BallNormal#3 BrickBar");
            // Speed 1 is the threshold. Within 3.1 s the ball at 0.99 fades to alpha 0 and is
            // deactivated, while the one at exactly 1 keeps going, as does the ball that was never
            // hit.
            slow.GetComponent<Ball>().rigidbody2D.velocity = new Vector2(0.99f, 0);
            moving.GetComponent<Ball>().rigidbody2D.velocity = new Vector2(1, 0);
            p.Wait(3.1f);
            Assert.False(slow.activeSelf);
            Assert.Equal(0f, slow.GetComponent<Ball_Normal>().spriteRenderer.color.a, 3);
            Assert.True(moving.activeSelf);
            Assert.True(unfired.activeSelf);
        }
    }

    [Fact]
    public void G8_BallShrunkBelowTwoTenthsGoes()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            GameObject kept = p.Find("BallNormal");
            GameObject small = Play.Take("BallNormal", 0, 1);
            p.Do("hit BallNormal#2 BrickBar");
            // Scale 0.2 is the smallest kept. Within 0.8 s the ball at 0.19 is deactivated and
            // dropped from myObjectSet, while the one at 0.2 stays and no game over follows.
            kept.transform.localScale = Vector3.one * 0.2f;
            small.transform.localScale = Vector3.one * 0.19f;
            p.Wait(0.8f);
            Assert.False(small.activeSelf);
            Assert.DoesNotContain(small, GameManager.Instance.myObjectSet);
            Assert.True(kept.activeSelf);
            Assert.Null(p.Find("GameOverPanel"));
        }
    }

    [Fact]
    public void G8_LevelBouncingBallIsRefired()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            GameObject ball = p.Find("BallNormal");
            // Eight TopWall hits and seven LeftWall hits leave the resting ball alone. The next
            // LeftWall hit relaunches it at speed 5 with an upward component.
            for (int i = 0; i < 8; i++)
            {
                p.Do("hit BallNormal TopWall");
            }
            for (int i = 0; i < 7; i++)
            {
                p.Do("hit BallNormal LeftWall");
            }
            Assert.Equal(Vector2.zero, Velocity(ball));
            p.Do("hit BallNormal LeftWall");
            Assert.Equal(5f, Velocity(ball).magnitude, 3);
            Assert.True(Velocity(ball).y > 0);
            // The ball is stopped again and its height alternates before each hit: (i + 1) % 2 *
            // 0.3 gives 0.3, 0, 0.3 and so on. Across these eight LeftWall hits it is never
            // relaunched.
            ball.GetComponent<Ball>().rigidbody2D.velocity = Vector2.zero;
            for (int i = 0; i < 8; i++)
            {
                ball.transform.position = new Vector3(0, (i + 1) % 2 * 0.3f, 0);
                p.Do("hit BallNormal LeftWall");
            }
            Assert.Equal(Vector2.zero, Velocity(ball));
        }
    }

    [Fact]
    public void G8_StuckBallIsPushedOffAfterThreeTenths()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            GameObject ball = p.Find("BallNormal");
            // Twenty-nine contacts with LeftWall, one of them a hit at index 14, leave the ball
            // still. Two more stays then push it off along +x at speed 1.
            for (int i = 0; i < 29; i++)
            {
                p.Do(i == 14 ? "hit BallNormal LeftWall" : "stay BallNormal LeftWall");
            }
            Assert.Equal(Vector2.zero, Velocity(ball));
            p.Do("stay BallNormal LeftWall", "stay BallNormal LeftWall");
            Assert.Equal(new Vector2(1, 0), Velocity(ball));
        }
    }

    [Fact]
    public void G9_Pause()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            // Pause sets timeScale to 0, so Time.time does not advance over a 1 s Wait.
            p.Do("click PauseButton");
            Assert.NotNull(p.Find("PausePopup"));
            Assert.Equal(0f, Time.timeScale);
            float t = Time.time;
            p.Wait(1);
            Assert.Equal(t, Time.time);
            // Five hits while paused change nothing: Block1 still reads 5 and the score stays 0.
            p.Do("hit BallNormal Block1", "hit BallNormal Block1", "hit BallNormal Block1", "hit BallNormal Block1", "hit BallNormal Block1");
            Assert.Equal("5", p.Find("Block1").GetComponentInChildren<Text>().text);
            Assert.Equal(0, GameManager.Instance.SCORE);
            p.Do("click ResumeButton");
            Assert.Null(p.Find("PausePopup"));
            Assert.Equal(1f, Time.timeScale);
            p.Wait(1);
            Assert.True(Time.time > t + 0.9f);
            // After resume, the same five hits break Block1 for a score of 1.
            p.Do("hit BallNormal Block1", "hit BallNormal Block1", "hit BallNormal Block1", "hit BallNormal Block1", "hit BallNormal Block1");
            Assert.Equal(1, GameManager.Instance.SCORE);
        }
    }

    [Fact]
    public void G10_SoundAndMusicToggles()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            p.Do("click PauseButton");
            p.Out();
            // Both are turned off and the game is paused again. Music stops, and even the button
            // clicks make no one-shot sound.
            p.Do("click SoundOffButton", "click MusicOffButton", "click ResumeButton", "click PauseButton");
            string o = p.Out();
            Assert.Contains("audio _BGMSource stop", o);
            Assert.DoesNotContain("one shot", o);
            // Both keys default to 1 here, so a sum of 0 shows that both were written as 0.
            Assert.Equal(0, PlayerPrefs.GetInt("sound", 1) + PlayerPrefs.GetInt("music", 1));
            Assert.NotNull(p.Find("SoundOnButton"));
            Assert.NotNull(p.Find("MusicOnButton"));
            Assert.Null(p.Find("SoundOffButton"));
            Assert.Null(p.Find("MusicOffButton"));
            // Turning both back on restarts the game track and the click sound and writes 1 to
            // each key. The next pause shows the Off buttons again.
            p.Do("click SoundOnButton", "click MusicOnButton", "click ResumeButton");
            o = p.Out();
            Assert.Contains("audio _BGMSource play charles_bg", o);
            Assert.Contains("play one shot button", o);
            Assert.Equal(2, PlayerPrefs.GetInt("sound") + PlayerPrefs.GetInt("music"));
            p.Do("click PauseButton");
            Assert.NotNull(p.Find("SoundOffButton"));
            Assert.NotNull(p.Find("MusicOffButton"));
            Assert.Null(p.Find("SoundOnButton"));
            Assert.Null(p.Find("MusicOnButton"));
        }
    }

    [Fact]
    public void G10_SavedOffSettingsApplyAtGameStart()
    {
        string prefs;
        // The first run writes the off settings to its prefs file, and the second run reopens that
        // path.
        using (Play first = new Play())
        {
            prefs = first.Prefs;
            first.StartGame();
            first.Do("click PauseButton", "click SoundOffButton", "click MusicOffButton");
        }
        using (Play p = new Play(prefs))
        {
            // In the new launch the game starts silent: no click sound on pause, no music playing,
            // and both toggles shown in their off state.
            p.Wait(0.1f);
            p.StartGame();
            p.Out();
            p.Do("click PauseButton");
            Assert.DoesNotContain("one shot", p.Out());
            Assert.False(AudioManager.Instance.bgmSource.isPlaying);
            Assert.NotNull(p.Find("SoundOnButton"));
            Assert.NotNull(p.Find("MusicOnButton"));
        }
    }

    [Fact]
    public void G11_GameOver()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            // Five hits break Block1 for a score of 1 before the only ball drops out.
            for (int i = 0; i < 5; i++)
            {
                p.Do("hit BallNormal Block1");
            }
            p.Out();
            p.Do("enter BottomWall BallNormal");
            string o = p.Out();
            // The trailing newline requires the interstitial entry to end the line there, rather
            // than matching a longer line that starts the same way.
            foreach (string s in new[] { "interstitial show\n", "play one shot gameOver", "audio _BGMSource stop", "banner hide" })
            {
                Assert.Contains(s, o);
            }
            Assert.Contains("score LEADERBOARD_ID_PLACEHOLDER 1", PlayGamesPlatform.Reports);
            Assert.Equal(1, PlayerPrefs.GetInt("bestscore"));
            Assert.NotNull(p.Find("GameOverPanel"));
            // Time keeps running for about 0.25 s after game over and is stopped by 0.35 s.
            p.Wait(0.25f);
            Assert.Equal(1f, Time.timeScale);
            p.Wait(0.1f);
            Assert.Equal(0f, Time.timeScale);
            // The score label counts up from 0: it still reads 0 at 1.65 s and 1 by 2.05 s. By
            // then the best score, the YouBreak slide and the retry button scale have also
            // settled.
            p.Wait(1.3f);
            Assert.Equal("0", p.Get<Text>("ScoreText").text);
            p.Wait(0.4f);
            Assert.Equal("1", p.Get<Text>("ScoreText").text);
            Assert.Equal("1", p.Get<Text>("BestScoreText").text);
            Assert.Equal(0f, p.Find("YouBreak").transform.localPosition.x, 2);
            Assert.Equal(1f, p.Find("RetryButton").transform.localScale.x, 2);
        }
    }

    [Fact]
    public void G11_GiveUpWithNoAdsKeepsHigherBest()
    {
        using (Play p = new Play())
        {
            // No-ads and a stored best of 40 are set before the game starts.
            PlayerInfo.Instance.BuyRemoveADS();
            PlayerInfo.Instance.SetBestScore(40);
            p.StartGame();
            p.Do("click PauseButton");
            p.Out();
            // Giving up with no-ads skips the interstitial and every banner line, reports a score
            // of 0 and leaves the best at 40.
            p.Do("click GiveUpButton");
            string o = p.Out();
            Assert.Contains("play one shot gameOver", o);
            Assert.DoesNotContain("interstitial show\n", o);
            Assert.DoesNotContain("banner", o);
            Assert.Contains("score LEADERBOARD_ID_PLACEHOLDER 0", PlayGamesPlatform.Reports);
            Assert.Equal(40, PlayerPrefs.GetInt("bestscore"));
            // The best score label counts up rather than jumping: it reads between 15 and 25 at
            // 1.5 s and 40 by 2.1 s.
            p.Wait(1.5f);
            Assert.InRange(int.Parse(p.Get<Text>("BestScoreText").text), 15, 25);
            p.Wait(0.6f);
            Assert.Equal("40", p.Get<Text>("BestScoreText").text);
            Assert.Equal("0", p.Get<Text>("ScoreText").text);
        }
    }

    [Fact]
    public void G12_RetryAndHome()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            // The old GameManager is kept to prove that retry builds a new one.
            GameManager old = GameManager.Instance;
            p.Do("click PauseButton", "click GiveUpButton");
            p.Wait(1.5f);
            p.Out();
            // Retry reloads the game with no second game over output, a reset score, timeScale 1
            // and a new ball.
            p.Do("click RetryButton");
            p.Wait(0.1f);
            AssertNoSecondGameOver(p.Out());
            Assert.NotSame(old, GameManager.Instance);
            Assert.Null(p.Find("GameOverPanel"));
            Assert.Equal("0", p.Get<Text>("Score").text);
            Assert.Equal(1f, Time.timeScale);
            Assert.NotNull(p.Find("BallNormal"));
            p.Do("click PauseButton", "click GiveUpButton");
            p.Wait(1.5f);
            p.Out();
            // A second GiveUp click on the open game over panel adds nothing. Home then returns to
            // the menu, and exactly two score reports exist, one per game over.
            p.Do("click GiveUpButton", "click HomeButton");
            p.Wait(0.1f);
            AssertNoSecondGameOver(p.Out());
            Assert.Equal(2, PlayGamesPlatform.Reports.Count(r => r.StartsWith("score")));
            Assert.NotNull(p.Find("StartButton"));
            Assert.Null(p.Find("GameManager"));
        }
    }

    /// <summary>
    /// Checks that a drained output holds neither an interstitial line nor any gameOver sound,
    /// meaning no game over ran again.
    /// </summary>
    static void AssertNoSecondGameOver(string o)
    {
        Assert.DoesNotContain("interstitial show\n", o);
        Assert.DoesNotContain("gameOver", o);
    }

    [Fact]
    public void G12_HomeDuringPlayOpensNoGameOver()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            p.Do("click PauseButton");
            p.Out();
            // Home from pause leaves the game without a game over and restores timeScale to 1.
            p.Do("click PauseHomeButton");
            p.Wait(0.1f);
            string o = p.Out();
            Assert.NotNull(p.Find("StartButton"));
            Assert.DoesNotContain("gameOver", o);
            Assert.DoesNotContain("interstitial show\n", o);
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void G13_LeaderboardAndAchievementsUIs()
    {
        using (Play p = new Play())
        {
            p.Wait(0.1f);
            p.Out();
            // In the menu, once signed in, the achievements button opens the achievements UI.
            p.Do("click AchievementsButton");
            Assert.Contains("social show achievements", p.Out());
            p.StartGame();
            // The ball dropping out ends the game, and the 1.5 s wait lets the game over panel
            // with its leaderboard button come up.
            p.Do("enter BottomWall BallNormal");
            p.Wait(1.5f);
            p.Out();
            p.Do("click LeaderboardButton");
            Assert.Contains("social show leaderboard", p.Out());
        }
    }

    [Fact]
    public void G13_NotSignedInAsksSignInFirst()
    {
        using (Play p = new Play())
        {
            // While sign-in fails, the button only attempts sign-in. Once sign-in succeeds, that
            // same click still opens nothing; only the next click shows the UI.
            Social.SignInFails = true;
            p.Wait(0.1f);
            p.Out();
            p.Do("click AchievementsButton");
            Assert.Contains("social sign in: failed", p.Out());
            Social.SignInFails = false;
            p.Do("click AchievementsButton");
            string o = p.Out();
            Assert.Contains("social sign in: ok", o);
            Assert.DoesNotContain("social show", o);
            p.Do("click AchievementsButton");
            Assert.Contains("social show achievements", p.Out());
        }
        using (Play p = new Play())
        {
            // With sign-in failing, game over adds no score report and the leaderboard button only
            // retries sign-in.
            Social.SignInFails = true;
            p.StartGame();
            p.Do("enter BottomWall BallNormal");
            Assert.Empty(PlayGamesPlatform.Reports);
            p.Wait(1.5f);
            p.Out();
            p.Do("click LeaderboardButton");
            string o = p.Out();
            Assert.Contains("social sign in: failed", o);
            Assert.DoesNotContain("social show", o);
        }
    }

    [Fact]
    public void X1_BrickBarMirror()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            // The mirror is built by hand and pointed at the live bar.
            BrickBarMirror mirror = new GameObject("Mirror").AddComponent<BrickBarMirror>();
            Transform bar = p.Find("BrickBar").transform;
            mirror.originalBar = bar;
            Play.Take("ItemBar", 0, -3);
            // Hitting ItemBar and touching right of centre moves the bar past x 1 within 0.7 s.
            // The mirror sits at -x on the same y, with an x scale of 1.92.
            p.Do("hit BrickBar ItemBar", "touch down 504 300");
            p.Wait(0.7f);
            Assert.True(bar.position.x > 1);
            Assert.Equal(-bar.position.x, mirror.transform.position.x, 3);
            Assert.Equal(bar.position.y, mirror.transform.position.y, 3);
            Assert.Equal(1.92f, mirror.transform.localScale.x, 2);
            // InActiveInvoke(1) hides the mirror about one second later: still active at 0.9 s and
            // inactive by 1.1 s.
            mirror.InActiveInvoke(1);
            p.Wait(0.9f);
            Assert.True(mirror.gameObject.activeSelf);
            p.Wait(0.2f);
            Assert.False(mirror.gameObject.activeSelf);
        }
    }

    [Fact]
    public void X1_MirrorTakenAgainRestartsItsTime()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            BrickBarMirror mirror = new GameObject("Mirror").AddComponent<BrickBarMirror>();
            mirror.InActiveInvoke(1);
            p.Wait(0.6f);
            // Calling again at 0.6 s restarts the countdown. The mirror is still active at 1.2 s,
            // past the first deadline of 1.0 s, and gone by 1.7 s, after the new one at 1.6 s.
            mirror.InActiveInvoke(1);
            p.Wait(0.6f);
            Assert.True(mirror.gameObject.activeSelf);
            p.Wait(0.5f);
            Assert.False(mirror.gameObject.activeSelf);
        }
    }

    static ScrollTouch Scroll(GameObject target, TOUCHTYPE type, bool smooth, bool reverse)
    {
        // The object stays inactive until every field is set, because Unity runs Awake and
        // OnEnable on activation, so they see the configured target and flags.
        GameObject g = new GameObject("Scroll");
        g.SetActive(false);
        ScrollTouch s = g.AddComponent<ScrollTouch>();
        s.targetObject = target;
        s.touchType = type;
        s.isSmooth = smooth;
        s.isReverse = reverse;
        s.spaceWorld = true;
        g.SetActive(true);
        return s;
    }

    [Fact]
    public void X2_ScrollTouch()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            GameObject target = new GameObject("Target");
            ScrollTouch s = Scroll(target, TOUCHTYPE.HORIZON, true, false);
            s.moveY = s.moveZ = false;
            // A 144 px drag (360 to 504) moves the target 1.125 units along x, which is 128 px per
            // unit; the 60 px vertical part is ignored.
            p.Do("touch down 360 640", "touch drag 504 700");
            Assert.Equal(new Vector3(1.125f, 0, 0), target.transform.position);
            p.Wait(0.5f);
            Assert.Equal(1.125f, target.transform.position.x, 3);
            // Releasing a smooth scroll lets it coast: x lands between 15 and 30 after 0.5 s. The
            // next 0.5 s adds at least 0.5 but no more than the first half second's travel, so it
            // is slowing.
            p.Do("touch up 504 700");
            p.Wait(0.5f);
            float x = target.transform.position.x;
            Assert.InRange(x, 15f, 30f);
            p.Wait(0.5f);
            Assert.InRange(target.transform.position.x - x, 0.5f, x - 1.125f);
        }
    }

    [Fact]
    public void X2_ReversedVerticalScrollStopsOnReleaseWhenNotSmooth()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            GameObject target = new GameObject("Target");
            Scroll(target, TOUCHTYPE.VERTICAL, false, true);
            // A 256 px upward drag at 128 px per unit is 2 units, reversed to -2 and applied to
            // every axis since none is switched off. Without smoothing, the target does not move
            // after release.
            p.Do("touch down 360 640", "touch drag 400 768", "touch drag 400 896", "touch up 400 896");
            Assert.Equal(new Vector3(-2, -2, -2), target.transform.position);
            p.Wait(0.5f);
            Assert.Equal(new Vector3(-2, -2, -2), target.transform.position);
        }
    }

    [Fact]
    public void X3_RestoreKeepsItsObjectInactive()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            GameObject g = new GameObject("Restore");
            // Adding Restore deactivates its object at once, and a later reactivation is undone
            // immediately and stays undone.
            g.AddComponent<Restore>();
            Assert.False(g.activeSelf);
            g.SetActive(true);
            Assert.False(g.activeSelf);
            p.Wait(0.1f);
            Assert.False(g.activeSelf);
        }
    }

    [Fact]
    public void X4_BallColorDamageMatchesItsColour()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            // Each re-enable picks a colour and a damage value together. damage / 5 - 1 gives the
            // colour index, so damage 5 is red at index 0 and 35 is violet at index 6.
            GameObject g = Scenes.Ball<Ball_Color>("BallColor", null);
            Ball_Color ball = g.GetComponent<Ball_Color>();
            Color[] colours = { Color.red, new Color(1, 0.5f, 0, 1), Color.yellow, Color.green, Color.cyan, Color.blue, new Color(0.5f, 0, 1, 1) };
            int[] counts = new int[7];
            for (int i = 0; i < 200; i++)
            {
                g.SetActive(false);
                g.SetActive(true);
                int k = ball.damage / 5 - 1;
                Assert.Equal(colours[k], g.GetComponentInChildren<SpriteRenderer>().color);
                counts[k]++;
            }
            // Over 200 picks, red must outnumber violet and at least two colours must appear.
            Assert.True(counts[0] > counts[6]);
            Assert.True(counts.Count(c => c > 0) > 1);
            Block block = p.Get<Block>("Block1");
            // At 300 the block survives one hit, which removes exactly the ball's damage.
            block.SetBlock(300);
            p.Do("hit BallColor Block1");
            Assert.Equal(300 - ball.damage, block.blockCount);
        }
    }

    [Fact]
    public void X5_BrickBarScreenPosKeepsItsScreenHeight()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            GameObject g = new GameObject("Held");
            g.transform.position = new Vector3(1, -2, 0);
            // The component holds its object at the same screen height while the camera's size
            // changes.
            g.AddComponent<BrickBarScreenPos>().cp = p.Get<CameraPosition>("Main Camera");
            p.Wait(0.1f);
            float y = Camera.main.WorldToScreenPoint(g.transform.position).y;
            // ResizeCamera has to move the size off 5 so that a fixed world y would drift. The
            // object's world y then changes while its screen y agrees to one decimal place.
            p.Get<CameraPosition>("Main Camera").ResizeCamera();
            p.Wait(0.1f);
            Assert.NotEqual(5f, Camera.main.orthographicSize);
            Assert.NotEqual(-2f, g.transform.position.y, 2);
            Assert.Equal(y, Camera.main.WorldToScreenPoint(g.transform.position).y, 1);
        }
    }
}
