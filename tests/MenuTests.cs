/*
 * Drives the menu scene through the Play harness and checks what it prints, where its UI objects
 * sit, and which shared singletons it changes. Each test opens a launch, issues clicks, keys and
 * timed waits, and reads positions, sprites and console lines. Out() drains the printed text, so a
 * later Contains or DoesNotContain sees only output since the previous drain. Launch and the Prefs
 * path chain several runs over one settings file to reach behaviour that depends on the launch
 * count. AudioManager.Instance, PlayerInfo.Instance, Time.timeScale and PlayGamesPlatform.Reports
 * are static and read directly, and the harness turns off test parallelization.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Reads the UI anchor position, not the world position. The cast needs a RectTransform, and
    /// Find gives null for an absent object, so use this only on objects the test expects to exist.
    /// </summary>
    static Vector2 Pos(Play p, string name)
    {
        return ((RectTransform)p.Find(name).transform).anchoredPosition;
    }

    static string SpriteOf(Play p, string name)
    {
        return p.Get<Image>(name).sprite.name;
    }

    /// <summary>
    /// Simulates that many app launches over one prefs file. Every run but the last is disposed,
    /// which also asserts it logged no engine errors, and a new Play reopens the same file. With
    /// times 6 the loop runs five times and the caller gets the sixth launch; with times 1 the loop
    /// is skipped. The returned run is still open, so callers wrap it in using.
    /// </summary>
    static Play Launch(int times)
    {
        Play p = new Play();
        for (int i = 1; i < times; i++)
        {
            p.Dispose();
            // p.Prefs is still readable after Dispose, so the new run reuses the file the previous
            // launch wrote.
            p = new Play(p.Prefs);
        }
        return p;
    }

    [Fact]
    public void M1_Intro()
    {
        using (Play p = new Play())
        {
            // Right after construction, before any Wait, the intro sound has already played, the
            // character sits off screen at -1500 and the button group is scaled to zero.
            Assert.Contains("audio _SFXSource play one shot intro", p.Out());
            Assert.True(AudioManager.Instance.bgmOff);
            Assert.False(AudioManager.Instance.bgmSource.isPlaying);
            Assert.Equal(-1500, Pos(p, "Character").x);
            Assert.Equal(0, p.Find("Buttons").transform.localScale.x);
            // Cross promotion is held back for two frames: it is absent after one FrameTime step
            // and present after the second.
            p.Wait(Engine.FrameTime);
            Assert.DoesNotContain("cross promotion show ads", p.Out());
            p.Wait(Engine.FrameTime);
            Assert.Contains("cross promotion show ads", p.Out());
            // Two seconds lets the intro slide-ins settle. The three-argument Assert.Equal
            // compares to three decimal places.
            p.Wait(2);
            Assert.Equal(-9, Pos(p, "Character").x, 3);
            Assert.Equal(0, Pos(p, "Title").x, 3);
            Assert.Equal(0, Pos(p, "HiddenButton").x, 3);
            Assert.Equal(-55, Pos(p, "NoAdsButton").y, 3);
            Assert.Equal(-100, Pos(p, "RestoreButton").y, 3);
            foreach (string name in new[] { "Buttons", "OtherGame", "FaceRate" })
            {
                Assert.Equal(Vector3.one, p.Find(name).transform.localScale);
            }
            // Overlays that only later actions open (loading, touch block, rate popup) must not
            // exist on a first launch.
            foreach (string name in new[] { "Loading", "Loading2", "TouchBlock", "RatePopup" })
            {
                Assert.Null(p.Find(name));
            }
        }
    }

    [Fact]
    public void M1_BackFromPausedGameHidesBannerStopsMusicRunsTime()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            Assert.Contains("banner show", p.Out());
            // Pausing and then going home from inside a game returns to the menu scene.
            p.Do("click PauseButton", "click PauseHomeButton");
            p.Wait(0.1f);
            string shown = p.Out();
            Assert.Contains("scene 1 loaded", shown);
            // Stripping carriage returns lets the test require the music stop line to be followed
            // directly by the banner hide line, whatever the line ending.
            Assert.Contains("audio _BGMSource stop\nbanner hide", shown.Replace("\r", ""));
            // Pausing sets timeScale to 0, as PlayTests.G9_Pause shows, so going home has to
            // restore 1. The character slide checked next then reaches -9 again.
            Assert.Equal(1, Time.timeScale);
            p.Wait(2);
            Assert.Equal(-9, Pos(p, "Character").x, 3);
        }
    }

    [Fact]
    public void M2_StartGame()
    {
        using (Play p = new Play())
        {
            p.Wait(2);
            // Start shows the loading and touch-block overlays at once, before any time passes.
            p.Do("click StartButton");
            Assert.NotNull(p.Find("Loading"));
            Assert.NotNull(p.Find("TouchBlock"));
            // At 1.1 s the menu elements have slid out to -1500 but scene 2 is not loaded yet. It
            // appears between 1.1 and 1.2 s, a boundary that Play.StartGame's 1.3 s wait clears.
            p.Wait(1.1f);
            foreach (string name in new[] { "Character", "Title", "Buttons" })
            {
                Assert.Equal(-1500, Pos(p, name).x, 3);
            }
            Assert.DoesNotContain("scene 2 loaded", p.Out());
            Assert.NotNull(p.Find("Loading"));
            p.Wait(0.1f);
            Assert.Contains("scene 2 loaded", p.Out());
            Assert.NotNull(p.Find("GameManager"));
        }
    }

    [Fact]
    public void M2_SceneWaitIsRealTime()
    {
        using (Play p = new Play())
        {
            p.Do("click StartButton");
            // With scaled time frozen, the load still lands in the same 1.1 to 1.2 s window, so
            // the scene delay is counted in unscaled time.
            Time.timeScale = 0;
            p.Wait(1.1f);
            Assert.DoesNotContain("scene 2 loaded", p.Out());
            p.Wait(0.1f);
            Assert.Contains("scene 2 loaded", p.Out());
        }
    }

    [Fact]
    public void M3_HiddenStart()
    {
        using (Play p = new Play())
        {
            p.Wait(2);
            p.Do("click HiddenButton");
            // An online click requests the rewarded video and sets the bonus state within the same
            // Do call, with no wait in between.
            Assert.Contains("supersonic show rewarded video", p.Out());
            Assert.True(PlayerInfo.Instance.hiddenOn);
            Assert.Equal(new Color(1, 1, 1, 0.5f), p.Get<Image>("HiddenButton").color);
            Assert.False(p.Get<Button>("HiddenButton").enabled);
            Assert.Equal("play_bonus", SpriteOf(p, "StartButton"));
            // The achievement is recorded in PlayGamesPlatform.Reports with progress 100.
            Assert.Contains("progress ACHIEVEMENT_ID_HIDDEN_START_PLACEHOLDER 100", PlayGamesPlatform.Reports);
            Assert.Null(p.Find("TouchBlock"));
            // The start button's sprite blinks: it shows plain play 0.25 s after the click and
            // play_bonus again by 0.45 s.
            p.Wait(0.25f);
            Assert.Equal("play", SpriteOf(p, "StartButton"));
            p.Wait(0.2f);
            Assert.Equal("play_bonus", SpriteOf(p, "StartButton"));
            // The first click disabled the button, so the command runner refuses a second click
            // and prints a no active button line.
            p.Do("click HiddenButton");
            Assert.Contains("no active button HiddenButton", p.Out());
            p.StartGame();
            Assert.Contains("audio _BGMSource play charles_bg_hidden", p.Out());
            // The hidden start spawns four items in a row at y 3 with x = -2 + 1.25 i, giving -2,
            // -0.75, 0.5 and 1.75.
            string[] items = { "ItemFloor", "ItemSubBar", "ItemMissile", "ItemNormalUp" };
            for (int i = 0; i < 4; i++)
            {
                Vector3 at = p.Find(items[i]).transform.position;
                Assert.Equal(-2 + 1.25f * i, at.x, 3);
                Assert.Equal(3, at.y, 3);
            }
        }
    }

    [Fact]
    public void M3_HiddenStartOfflineNothingWithNoAdsAtOnce()
    {
        using (Play p = new Play())
        {
            p.Wait(2);
            // Draining here means the DoesNotContain below covers both clicks.
            p.Out();
            // Offline, the click does nothing: no bonus is granted, the button stays enabled and
            // no touch block is left behind.
            Application.internetReachability = NetworkReachability.NotReachable;
            p.Do("click HiddenButton");
            Assert.False(PlayerInfo.Instance.hiddenOn);
            Assert.True(p.Get<Button>("HiddenButton").enabled);
            Assert.Null(p.Find("TouchBlock"));
            // Owning no-ads skips the video entirely, so the bonus is granted even while still
            // offline.
            PlayerInfo.Instance.BuyRemoveADS();
            p.Do("click HiddenButton");
            Assert.DoesNotContain("rewarded video", p.Out());
            Assert.True(PlayerInfo.Instance.hiddenOn);
            Assert.False(p.Get<Button>("HiddenButton").enabled);
            Assert.Equal("play_bonus", SpriteOf(p, "StartButton"));
            p.StartGame();
            Assert.NotNull(p.Find("ItemNormalUp"));
        }
    }

    [Fact]
    public void M3_HiddenStartLastsOneGame()
    {
        using (Play p = new Play())
        {
            p.Wait(0.1f);
            p.Do("click HiddenButton");
            p.StartGame();
            Assert.NotNull(p.Find("ItemFloor"));
            // Leaving the game through pause and home clears hiddenOn, so the bonus covers only
            // one game.
            p.Do("click PauseButton", "click PauseHomeButton");
            p.Wait(0.1f);
            Assert.False(PlayerInfo.Instance.hiddenOn);
            p.Out();
            p.StartGame();
            // The trailing newline separates the plain track from charles_bg_hidden, whose name
            // begins with the same text.
            Assert.Contains("audio _BGMSource play charles_bg\n", p.Out().Replace("\r", ""));
            Assert.Null(p.Find("ItemFloor"));
        }
    }

    [Fact]
    public void M4_BuyNoAds()
    {
        using (Play p = new Play())
        {
            p.Wait(2);
            bool shown = false;
            // The failed purchase has already removed Loading2 by the time Do returns. The test
            // therefore wraps loadingBlockOn to inspect the scene at the moment the block is
            // turned on. It calls the original first so the block exists when checked.
            System.Action on = IapManager.Instance.loadingBlockOn;
            IapManager.Instance.loadingBlockOn = () => { on(); shown = p.Find("Loading2") != null; };
            p.Do("click NoAdsButton");
            Assert.True(shown);
            // Without TestPayNextPurchase, the purchase ends as UserCancelled and nothing is
            // granted.
            Assert.Contains("iap purchase fftan.noads: failed, UserCancelled", p.Out());
            Assert.Null(p.Find("Loading2"));
            Assert.False((bool)PlayerInfo.Instance.isRemoveAds);
            Assert.NotNull(p.Find("NoAdsButton"));
        }
    }

    [Fact]
    public void M4_PaidPurchaseRemovesAds()
    {
        using (Play p = new Play())
        {
            p.Wait(2);
            // Marks the next store purchase as paid.
            UnityPurchasing.TestPayNextPurchase();
            p.Do("click NoAdsButton");
            Assert.Contains("iap purchase fftan.noads: paid", p.Out());
            // A paid purchase keeps Loading2 up until time advances. Tracking, analytics and the
            // unlock all happen within the following 0.1 s.
            Assert.NotNull(p.Find("Loading2"));
            p.Wait(0.1f);
            string shown = p.Out();
            Assert.Contains("tracker in-app purchase fftan.noads", shown);
            Assert.Contains("analytics event Inapp/Buy/fftan.noads/1", shown);
            Assert.Null(p.Find("Loading2"));
            Assert.True((bool)PlayerInfo.Instance.isRemoveAds);
            // The flag is also persisted through ObscuredPrefs under the key removeAds.
            Assert.True(ObscuredPrefs.GetBool("removeAds", false));
            Assert.Null(p.Find("NoAdsButton"));
            Assert.Equal("hidden_play_no_ads", SpriteOf(p, "HiddenButton"));
        }
    }

    [Fact]
    public void M5_Restore()
    {
        using (Play p = new Play())
        {
            p.Wait(2);
            p.Out();
            // Restore clears the transaction log and shows Loading2 for about one second: it is
            // still up at 0.95 s and gone by 1.05 s.
            p.Do("click RestoreButton");
            Assert.Contains("iap clear transaction log", p.Out());
            Assert.NotNull(p.Find("Loading2"));
            p.Wait(0.95f);
            Assert.NotNull(p.Find("Loading2"));
            p.Wait(0.1f);
            Assert.Null(p.Find("Loading2"));
        }
    }

    [Fact]
    public void M5_OwnedNoAdsRestoredAtLaunch()
    {
        using (Play p = new Play())
        {
            // Ownership is set after construction but before the first Wait, and the restore is
            // handled within that first 0.1 s.
            UnityPurchasing.TestOwn("fftan.noads");
            p.Wait(0.1f);
            string shown = p.Out();
            Assert.Contains("iap restore fftan.noads", shown);
            Assert.Contains("fftan.noads Buy Success", shown);
            // A restored purchase grants the same unlock as a paid one but sends no tracker
            // purchase event.
            Assert.DoesNotContain("tracker in-app purchase", shown);
            Assert.True((bool)PlayerInfo.Instance.isRemoveAds);
            Assert.Null(p.Find("NoAdsButton"));
            Assert.Equal("hidden_play_no_ads", SpriteOf(p, "HiddenButton"));
        }
    }

    [Fact]
    public void M6_Links()
    {
        using (Play p = new Play())
        {
            p.Wait(2);
            // Each link button prints one open url line, and all three are checked from a single
            // drain.
            p.Do("click FacebookButton", "click RateButton", "click OtherGameButton");
            string shown = p.Out();
            Assert.Contains("open url https://www.facebook.com/examplegamestudio", shown);
            Assert.Contains("open url market://details?id=com.example.fftan", shown);
            Assert.Contains("open url market://details?id=com.example.bbtan", shown);
        }
    }

    [Fact]
    public void M7_RatePopup()
    {
        string prefs;
        // Launch(6) reaches the sixth launch, the first one on which the rate popup shows.
        using (Play p = Launch(6))
        {
            Assert.NotNull(p.Find("RatePopup"));
            p.Do("click RateNoButton");
            Assert.Null(p.Find("RatePopup"));
            GameObject late = p.Find("FaceBookLate");
            bool[] seen = new bool[2];
            // Each reactivation of FaceBookLate shows exactly one hint, rate or hidden start, and
            // the Message text must match it. Across 20 tries both hints must appear, so the
            // choice varies between activations.
            for (int i = 0; i < 20; i++)
            {
                late.SetActive(false);
                late.SetActive(true);
                bool rate = p.Find("RateHint") != null;
                Assert.NotEqual(rate, p.Find("HiddenStartHint") != null);
                Assert.Equal(rate ? "Love u\nRate us" : "How to\nHidden Start", p.Get<Text>("Message").text);
                seen[rate ? 1 : 0] = true;
            }
            Assert.All(seen, Assert.True);
            // Captured before Dispose so the next run reopens the same settings file. After the
            // player declines, that next launch shows no popup.
            prefs = p.Prefs;
        }
        using (Play p = new Play(prefs))
        {
            Assert.Null(p.Find("RatePopup"));
        }
    }

    [Fact]
    public void M7_BeforeSixthLaunchNoPopupOnlyHint()
    {
        // On the fifth launch only the hidden start hint shows, never the rate hint.
        using (Play p = Launch(5))
        {
            Assert.Null(p.Find("RatePopup"));
            Assert.Null(p.Find("RateHint"));
            Assert.NotNull(p.Find("HiddenStartHint"));
            Assert.Equal("How to\nHidden Start", p.Get<Text>("Message").text);
        }
    }

    [Fact]
    public void M8_BackKey()
    {
        using (Play p = new Play())
        {
            // Escape opens the quit dialog. NO keeps the app running, while YES sets
            // Engine.HasQuit.
            p.Do("key Escape");
            Assert.Contains("dialog \"\" \"Do you have a Girlfriend?\" [NO] [YES]", p.Out());
            p.Do("dialog NO");
            Assert.False(Engine.HasQuit);
            p.Do("key Escape", "dialog YES");
            Assert.True(Engine.HasQuit);
        }
    }

    [Fact]
    public void M9_TitlePull()
    {
        using (Play p = new Play())
        {
            p.Wait(2);
            // Each click pulls the title 20 further left once its 0.15 s move finishes: click 1
            // gives -20 and click 19 gives -380.
            for (int i = 1; i <= 19; i++)
            {
                p.Do("click Title");
                p.Wait(0.15f);
                Assert.Equal(-20 * i, Pos(p, "Title").x, 3);
            }
            // The title does not spring back on its own. The twentieth click sends it off to
            // -1500, and further clicks leave it there.
            p.Wait(1.1f);
            Assert.Equal(-380, Pos(p, "Title").x, 3);
            p.Do("click Title");
            p.Wait(1.1f);
            Assert.Equal(-1500, Pos(p, "Title").x, 3);
            p.Do("click Title");
            p.Wait(0.2f);
            Assert.Equal(-1500, Pos(p, "Title").x, 3);
        }
    }

    [Fact]
    public void M10_CharacterWink()
    {
        using (Play p = new Play())
        {
            CharacterWink wink = p.Get<CharacterWink>("Character");
            // Scaled time is frozen, yet the wink schedule still runs, so it does not depend on
            // scaled time.
            Time.timeScale = 0;
            // The first wink, on the right eye, comes between 1.95 and 2.05 s. It closes that
            // eye's sprite for 0.1 s and sets the next interval to 1.6.
            p.Wait(1.95f);
            Assert.DoesNotContain("Eye play", p.Out());
            p.Wait(0.1f);
            Assert.Equal("particles RightEye play", p.Out().Trim());
            Assert.Equal("eye_close", SpriteOf(p, "RightEye"));
            Assert.Equal(1.6f, wink.winkIntervalTime, 4);
            p.Wait(0.1f);
            Assert.Equal("eye_open", SpriteOf(p, "RightEye"));
            // The next wink, on the left eye, lands between 3.55 and 3.65 s, about the 1.6
            // interval after the first, and lowers the interval to 1.5.
            p.Wait(1.4f);
            Assert.DoesNotContain("Eye play", p.Out());
            p.Wait(0.1f);
            Assert.Equal("particles LeftEye play", p.Out().Trim());
            Assert.Equal(1.5f, wink.winkIntervalTime, 4);
            // After 15 more seconds of winks, the interval has come down to 0.13. This
            // Assert.Equal has no precision argument, so the float must match exactly.
            p.Wait(15);
            Assert.Equal(0.13f, wink.winkIntervalTime);
        }
    }

    [Fact]
    public void S1_PauseResumeAndQuit()
    {
        using (Play p = new Play())
        {
            p.Wait(0.1f);
            // Pause is checked in the menu and resume in the game scene; both are forwarded to the
            // rewarded-video service.
            p.Do("app pause");
            Assert.Contains("supersonic pause", p.Out());
            p.StartGame();
            p.Do("app resume");
            Assert.Contains("supersonic resume", p.Out());
            // Quitting the engine ends the analytics session.
            Engine.Quit();
            Assert.Contains("analytics stop session", p.Out());
        }
    }
}
