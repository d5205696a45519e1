/*
 * xUnit checks of the game's rules, each run inside its own Play, which the using block disposes;
 * a test starts a game, then drives it with Do and Wait through touches, scripted hits ("hit A
 * B"), trigger enters and exits, and waits. Results are read from the game's singletons
 * (GameManager, PlayerInfo, ObjectPoolManager, SocialPlatformManager), from objects found by name,
 * and from the achievement reports that PlayGamesPlatform collects. Sounds and particles are
 * checked against the lines the UnityEngine stubs print, so any text matched in Out must follow
 * their formats. Expected positions assume the stub screen of 720 by 1280 and a camera of
 * orthographic size 5.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Only children whose activeSelf is true are kept, so the list holds the pooled objects of
    /// that pool that are now in play.
    /// </summary>
    static List<Transform> Active(string pool)
    {
        Transform t = ObjectPoolManager.Instance.objectPoolTable[pool].transform;
        return Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.gameObject.activeSelf).ToList();
    }

    /// <summary>
    /// The newest damage number is taken to be the last child under DamagePosition, so a call made
    /// right after a hit reads the text from that hit.
    /// </summary>
    static Text LastDamage(Play p)
    {
        Transform t = p.Find("DamagePosition").transform;
        return t.GetChild(t.childCount - 1).GetComponent<Text>();
    }

    /// <summary>
    /// Each report that contains the id is counted, so if the same achievement is reported again
    /// the count rises.
    /// </summary>
    static int Reported(string id)
    {
        return PlayGamesPlatform.Reports.Count(r => r.Contains(id));
    }

    [Fact]
    public void G1_GameStart()
    {
        using (Play p = new Play())
        {
            // The first Out drops what was printed before StartGame, so the second read holds only
            // the lines StartGame printed.
            p.Out();
            p.StartGame();
            string o = p.Out();
            GameObject ball = p.Find("BallNormal");
            Ball_Normal b = ball.GetComponent<Ball_Normal>();
            GameManager gm = GameManager.Instance;
            Assert.Equal(Vector3.zero, ball.transform.position);
            Assert.Equal(new Ball[] { b }, gm.ballSet);
            Assert.Contains(b, gm.normalBallSet);
            Assert.Contains(ball, gm.myObjectSet);
            Assert.Equal(1, gm.ballCount);
            Assert.Equal("0", p.Get<Text>("Score").text);
            Assert.Contains("banner show", o);
            // The music line follows the stub AudioSource.Play format: audio, the source name,
            // play, then the clip name.
            Assert.Contains("audio _BGMSource play charles_bg", o);
        }
    }

    [Fact]
    public void G1_NoBannerWithNoAdsNoMusicWhenOff()
    {
        using (Play p = new Play())
        {
            // Both settings are changed before StartGame, so neither the banner nor the music is
            // expected in what start-up prints.
            PlayerInfo.Instance.BuyRemoveADS();
            PlayerInfo.Instance.MusicOff();
            p.Out();
            p.StartGame();
            string o = p.Out();
            Assert.DoesNotContain("banner show", o);
            Assert.DoesNotContain("_BGMSource play", o);
        }
    }

    [Fact]
    public void G2_BarFollowsTouch()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            Transform bar = p.Find("BrickBar").transform;
            // At size 5 one pixel is 5/640 = 0.0078125 world units, so x 540 maps to (540 − 360) ×
            // 0.0078125 = 1.40625; the bar keeps y −3.4 whatever the touch's y.
            p.Do("touch down 540 300", "wait 0.5");
            Assert.Equal(1.40625f, bar.position.x, 0.001f);
            Assert.Equal(-3.4f, bar.position.y, 0.001f);
            // A touch at −300 would map to −5.15625, which is past the view, so the bar stops at
            // the left edge, −360 × 0.0078125 = −2.8125; a touch at 1000 stops at +2.8125 the same
            // way.
            p.Do("touch drag -300 300", "wait 0.5");
            Assert.Equal(-2.8125f, bar.position.x, 0.001f);
            p.Do("touch drag 1000 300", "wait 0.5");
            Assert.Equal(2.8125f, bar.position.x, 0.001f);
            // After the touch is lifted, a drag with no new touch down leaves the bar where it
            // was.
            p.Do("touch up 1000 300", "touch drag 360 300", "wait 0.5");
            Assert.Equal(2.8125f, bar.position.x, 0.001f);
        }
    }

    [Fact]
    public void G2_BarBackAtSixteenPercentAfterZoomAndWideBarReportedOnce()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            Transform bar = p.Find("BrickBar").transform;
            bar.position = Vector3.zero;
            // The bar is first moved to the origin so the y checked after the break must come from
            // the break; a count of 1 makes this one hit break the block.
            p.Get<Block>("Block1").SetBlock(1);
            p.Do("hit BallNormal Block1", "wait 0.3");
            // The expected y is 16 % of the screen height, converted with the camera as the break
            // has zoomed it at that moment.
            Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(0, 1280 * 0.16f, 0)).y, bar.position.y, 0.001f);
            p.Wait(0.5f);
            Assert.Equal(-3.4f, bar.position.y, 0.001f);
            // A scale of 4 is not enough for SUPER_BIG_BAR, but 4.1 is; the count stays at one
            // through the following half second of frames.
            bar.localScale = Vector3.one * 4;
            p.Wait(0.1f);
            Assert.Equal(0, Reported("SUPER_BIG_BAR"));
            bar.localScale = Vector3.one * 4.1f;
            p.Wait(0.5f);
            Assert.Equal(1, Reported("SUPER_BIG_BAR"));
            Assert.True(PlayerInfo.Instance.isAchievementBarSize);
        }
    }

    [Fact]
    public void G3_BounceOnTheBar()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            GameObject ball = p.Find("BallNormal");
            // Seen from a ball at x 1, the bounce sets speed 5 along (1, 2): 5/√5 ≈ 2.23607 across
            // and 10/√5 ≈ 4.47214 up, with gravity switched off.
            ball.transform.position = new Vector3(1, -2.4f, 0);
            p.Do("hit BallNormal BrickBar");
            Rigidbody2D rb = ball.GetComponent<Rigidbody2D>();
            Assert.Equal(2.23607f, rb.velocity.x, 0.001f);
            Assert.Equal(4.47214f, rb.velocity.y, 0.001f);
            Assert.Equal(0f, rb.gravityScale);
        }
    }

    [Fact]
    public void G3_BelowIgnoredPowerUpAppliedShrunkGrowsBack()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            GameObject ball = p.Find("BallNormal");
            Rigidbody2D rb = ball.GetComponent<Rigidbody2D>();
            // A ball below the bar (y −4, under the bar's −3.4) gets no bounce: the hit leaves it
            // at rest, falling with gravity scale 0.4.
            ball.transform.position = new Vector3(0, -4, 0);
            p.Do("hit BallNormal BrickBar");
            Assert.Equal(Vector2.zero, rb.velocity);
            Assert.Equal(0.4f, rb.gravityScale);
            Play.Take("ItemNormalUp", 0, -3);
            p.Do("hit ItemNormalUp BrickBar");
            // Taking the power item does not power a ball drawn from the pool afterwards; that
            // ball is powered only by its own bar bounce, which also grows it from half size back
            // to scale 1 within half a second.
            Ball_Normal fresh = Play.Take("BallNormal", 0, 0).GetComponent<Ball_Normal>();
            fresh.transform.localScale = Vector3.one * 0.5f;
            Assert.False(fresh.isPowerUp);
            p.Do("hit BallNormal#2 BrickBar", "wait 0.5");
            Assert.True(fresh.isPowerUp);
            Assert.Equal(2, fresh.damage);
            Assert.Equal(1f, fresh.transform.localScale.x, 0.001f);
        }
    }

    [Fact]
    public void G3_GrowBallGainsDamageAndSize()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            Ball_Grow g = Play.Take("BallGrow", 0, 0).GetComponent<Ball_Grow>();
            Assert.Equal(1, g.damage);
            // Each bar bounce adds 3 damage and multiplies the size by 1.5, both capped: damage
            // goes 1 to 4, 7, 10, 13; size goes 1.5, 2.25, 3.375, then 5.0625 is held at 4, and
            // the fifth bounce changes nothing.
            int[] damage = { 4, 7, 10, 13, 13 };
            float[] size = { 1.5f, 2.25f, 3.375f, 4f, 4f };
            for (int i = 0; i < 5; i++)
            {
                p.Do("hit BallGrow BrickBar", "wait 0.4");
                Assert.Equal(damage[i], g.damage);
                Assert.Equal(size[i], g.transform.localScale.x, 0.001f);
            }
        }
    }

    [Fact]
    public void G4_BallHitsBlock()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            p.Out();
            p.Do("hit BallNormal Block1");
            // The starting block holds 5 (G5_BlockBreaks breaks it in five hits), so one normal
            // hit leaves 4 in the Count text and shows a yellow −1.
            Assert.Equal(4, p.Get<Block>("Block1").blockCount);
            Assert.Equal("4", p.Get<Text>("Count").text);
            Assert.Equal("-1", LastDamage(p).text);
            Assert.Equal(Color.yellow, LastDamage(p).color);
            Assert.Contains("play one shot ball", p.Out());
        }
    }

    [Fact]
    public void G4_DamageNumberByTypeMissileAndNonBallHits()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            Block block = p.Get<Block>("Block1");
            // With 100 the block outlives every hit here. The four hits that count remove 1, 4, 1
            // and 1: BallSS (red number), the grown ball after one bar bounce (green −4), the
            // missile (yellow number plus an 8-particle explosion), and last a wall, which still
            // removes one but adds no damage text.
            block.SetBlock(100);
            Play.Take("BallSS", 0, 0);
            p.Do("hit BallSS Block1");
            Assert.Equal(Color.red, LastDamage(p).color);
            Play.Take("BallGrow", 0, 0);
            p.Do("hit BallGrow BrickBar", "hit BallGrow Block1");
            Assert.Equal("-4", LastDamage(p).text);
            Assert.Equal(Color.green, LastDamage(p).color);
            Play.Take("BallMissile", 0, 1);
            p.Out();
            p.Do("hit BallMissile Block1");
            Assert.Contains("particles MissileExplosion(Clone) emit 8 at (0, 1.2, 0)", p.Out());
            Assert.Equal(Color.yellow, LastDamage(p).color);
            Assert.Null(p.Find("BallMissile"));
            Play.Take("BallMissile", 0, 1);
            // A missile that hits a wall is removed, and no explosion is printed.
            p.Do("hit BallMissile LeftWall");
            Assert.Null(p.Find("BallMissile"));
            Assert.DoesNotContain("MissileExplosion", p.Out());
            int texts = p.Find("DamagePosition").transform.childCount;
            p.Do("hit LeftWall Block1");
            Assert.Equal(100 - 1 - 4 - 1 - 1, block.blockCount);
            Assert.Equal(texts, p.Find("DamagePosition").transform.childCount);
        }
    }

    [Fact]
    public void G4_SmiteAddsThirtyPercentOfTheRestAtLeastOne()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            Block block = p.Get<Block>("Block1");
            block.SetBlock(100);
            // The Smite effect was played under an object that is gone: it is loaded again.
            GameObject holder = new GameObject("Holder");
            ParticleManager.Instance.ParticlePlay("Smite", Vector3.zero, Quaternion.identity, Vector3.one, holder.transform);
            UnityEngine.Object.Destroy(holder);
            p.Wait(0.1f);
            Play.Take("BallSmite", 0, 0);
            p.Out();
            p.Do("hit BallSmite Block1");
            string o = p.Out();
            // After the ball's own 1 the rest is 99, and 30 % of 99 is 29.7, cut to 29, so 70
            // remain and the last number reads −29. At a count of 3 the rest is 2, and 30 % of 2
            // is 0.6, raised to the minimum of 1, which leaves 1.
            Assert.Equal(70, block.blockCount);
            Assert.Equal("-29", LastDamage(p).text);
            Assert.Equal(Color.red, LastDamage(p).color);
            Assert.Contains("particles Smite(Clone) emit 15", o);
            Assert.Contains("play one shot bomb", o);
            Assert.Null(p.Find("BallSmite"));
            block.SetBlock(3);
            Play.Take("BallSmite", 0, 0);
            p.Do("hit BallSmite Block1");
            Assert.Equal(1, block.blockCount);
        }
    }

    [Fact]
    public void G4_PoisonAndLeechHitAgainOverTime()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            Block block = p.Get<Block>("Block1");
            block.SetBlock(300);
            // The poison and leech balls are built by hand from a body, a circle collider and
            // their ball script, not taken from a pool.
            GameObject poison = new GameObject("Poison");
            poison.AddComponent<Rigidbody2D>();
            poison.AddComponent<CircleCollider2D>();
            poison.AddComponent<Ball_Poison>();
            GameObject leech = new GameObject("Leech");
            leech.AddComponent<Rigidbody2D>();
            leech.AddComponent<CircleCollider2D>();
            leech.AddComponent<Ball_Leech>();
            p.Do("hit Poison Block1", "hit Leech Block1");
            Assert.Equal(300 - 1 - 3 - 1 - 1, block.blockCount);
            p.Wait(11f);
            // Over 11 s both balls hit the block again; the expected total is written as the sum
            // of its hits, and by the end the leech has left play.
            Assert.Equal(300 - 2 - 34 * 3 - 7, block.blockCount);
            Assert.False(leech.activeSelf);
            // Back in play when the block it left breaks, it stays.
            leech.SetActive(true);
            // A count of 1 lets the normal ball break the block, which score 1 confirms.
            block.SetBlock(1);
            p.Do("hit BallNormal Block1", "wait 1");
            Assert.Equal(1, GameManager.Instance.SCORE);
            Assert.True(leech.activeSelf);
        }
    }

    [Fact]
    public void G5_BlockBreaks()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            Camera cam = Camera.main;
            // Five single hits break the starting block of 5.
            p.Do("hit BallNormal Block1", "hit BallNormal Block1", "hit BallNormal Block1", "hit BallNormal Block1", "hit BallNormal Block1");
            Assert.Equal(1, GameManager.Instance.SCORE);
            p.Wait(0.3f);
            // 0.3 s after the break the camera has zoomed out to 6.92, and the walls follow it:
            // the right wall is 0.24 beyond the view's edge, 6.92 × 0.5625 (720/1280) + 0.24 =
            // 4.1325, and the top wall is 0.18 inside the top edge.
            Assert.Equal(6.92f, cam.orthographicSize, 0.001f);
            Assert.Equal(cam.orthographicSize * 0.5625f + 0.24f, p.Find("RightWall").transform.position.x, 0.001f);
            Assert.Equal(cam.transform.position.y + cam.orthographicSize - 0.18f, p.Find("TopWall").transform.position.y, 0.001f);
            p.Out();
            // By 0.8 s the zoom is back at 5, and the break effect has emitted 50 particles.
            p.Wait(0.5f);
            Assert.Contains("particles BlockBreak(Clone) emit 50", p.Out());
            Assert.Equal(5f, cam.orthographicSize, 0.001f);
            Assert.Equal("1", p.Get<Text>("Score").text);
            Transform die = p.Find("DieBlock").transform;
            Assert.Equal(new Vector3(0, -0.7f, 0), die.position);
            Assert.Equal(0.625f, die.localScale.x, 0.001f);
            Transform ball = p.Find("BallNormal").transform;
            Assert.Equal(new Vector3(0, -1.875f, 0), ball.position);
            Assert.Equal(0.625f, ball.localScale.x, 0.001f);
            Assert.Equal(5, GameManager.Instance.ballSet.Count);
            // None of these five item pools has an active item after this first break.
            Assert.Empty(new[] { "ItemFloor", "ItemSubBar", "ItemMissile", "ItemNormalUp", "ItemSlow" }.SelectMany(Active));
            Block now = p.Get<Block>("Block2");
            Assert.Equal(new Vector3(0, 2.85f, 0), now.transform.position);
            Assert.Equal(1f, now.transform.localScale.x, 0.001f);
            // The new Block1 waits above with 30 hits and a spawner of 12 normal balls, and the
            // left wall is back at −(5 × 0.5625 + 0.24) = −3.0525.
            Block next = p.Get<Block>("Block1");
            Assert.Equal(30, next.blockCount);
            Assert.Equal(12, next.ballSpawner.spawnNormalBallCount);
            Assert.Equal(7.9875f, next.transform.position.y, 0.001f);
            Assert.Equal(1.6f, next.transform.localScale.x, 0.001f);
            Assert.Equal(-3.0525f, p.Find("LeftWall").transform.position.x, 0.001f);
        }
    }

    [Fact]
    public void G5_ScoreAchievementsOverTenFiftyHundred()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            // check adds to the score, clears the reports, runs the check and returns the fourth
            // '_'-separated part of each report. Running it at scores 10, 11, 50, 51, 100 and 101
            // shows that each threshold needs a score above it, and that every check reports again
            // all thresholds passed so far.
            Func<int, string> check = add =>
            {
                GameManager.Instance.AddScore(add);
                PlayGamesPlatform.Reports.Clear();
                SocialPlatformManager.Instance.CheckScoreAchievement();
                return string.Join(",", PlayGamesPlatform.Reports.Select(r => r.Split('_')[3]));
            };
            Assert.Equal("", check(10));
            Assert.Equal("10", check(1));
            Assert.Equal("10", check(39));
            Assert.Equal("10,50", check(1));
            Assert.Equal("10,50", check(49));
            Assert.Equal("10,50,100", check(1));
        }
    }

    [Fact]
    public void G5_ItemBarOnNarrowBarPowerUpOnEvenStageBallCap()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            // At stage 24 with the bar at scale 0.3, the break drops one ItemBar plus exactly one
            // of the five other items; the next block gets 25 × 15 = 375 hits and a spawner of 50
            // normal balls.
            GameManager.Instance.stageCount = 24;
            p.Find("BrickBar").transform.localScale = Vector3.one * 0.3f;
            p.Get<Block>("Block1").SetBlock(1);
            p.Do("hit BallNormal Block1", "wait 0.6");
            Assert.Single(Active("ItemBar"));
            Assert.Single(new[] { "ItemFloor", "ItemSubBar", "ItemMissile", "ItemNormalUp", "ItemSlow" }.SelectMany(Active));
            Block next = p.Get<Block>("Block1");
            Assert.Equal(25 * 15, next.blockCount);
            Assert.Equal(50, next.ballSpawner.spawnNormalBallCount);
        }
    }

    [Fact]
    public void G6_PickUpBarSizeUp()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            // The pick-up plays getItem, hides the item and shows a banner with text and sprite.
            // After 0.7 s the bar has reached 1.92 and the banner is fully visible; it is near
            // half alpha at 1.5 s and gone by 1.9 s.
            GameObject item = Play.Take("ItemBar", 0, -3);
            p.Out();
            p.Do("hit ItemBar BrickBar");
            Assert.Contains("play one shot getItem", p.Out());
            Assert.False(item.activeSelf);
            GetItemCam banner = p.Get<GetItemCam>("GetItemCam");
            Assert.Equal("bar size up", banner.myText.text);
            Assert.Equal("item_size", banner.myImage.sprite.name);
            p.Wait(0.7f);
            Assert.Equal(1.92f, p.Find("BrickBar").transform.localScale.x, 0.001f);
            Assert.Equal(1f, banner.cg.alpha);
            p.Wait(0.8f);
            Assert.Equal(0.5f, banner.cg.alpha, 0.05f);
            p.Wait(0.4f);
            Assert.Null(p.Find("GetItemCam"));
        }
    }

    [Fact]
    public void G6_BarSizeFactorByWidth()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            Transform bar = p.Find("BrickBar").transform;
            // How much the bar grows depends on its width before the pick-up: 0.7 × 2.24 = 1.568,
            // 0.5 × 2.56 = 1.28, 0.3 × 3.2 = 0.96.
            float[] from = { 0.7f, 0.5f, 0.3f };
            float[] factor = { 2.24f, 2.56f, 3.2f };
            for (int i = 0; i < 3; i++)
            {
                bar.localScale = Vector3.one * from[i];
                Play.Take("ItemBar", 0, -3);
                p.Do("hit ItemBar BrickBar", "wait 0.7");
                Assert.Equal(from[i] * factor[i], bar.localScale.x, 0.001f);
            }
        }
    }

    [Fact]
    public void G6_MissileVolleysWidenAndFiveMissilesReported()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            Play.Take("ItemMissile", 0, -3);
            // The first pick-up fires one missile at once from (0, −3.2) at (0, 5); 0.7 s later
            // two are active.
            p.Do("hit ItemMissile BrickBar");
            Assert.Equal("missile", p.Get<GetItemCam>("GetItemCam").myText.text);
            GameObject m = p.Find("BallMissile");
            Assert.Equal(new Vector3(0, -3.2f, 0), m.transform.position);
            Assert.Equal(new Vector2(0, 5), m.GetComponent<Rigidbody2D>().velocity);
            p.Wait(0.7f);
            Assert.Equal(2, Active("BallMissile").Count);
            // xs rounds the x of each active missile to 0.01, keeps each value once and sorts
            // them, so the spread of a volley can be compared.
            Func<double[]> xs = () => Active("BallMissile").Select(t => Math.Round(t.position.x, 2)).Distinct().OrderBy(x => x).ToArray();
            // Each further pick-up raises the level by one. At level 3 a volley spreads over
            // −0.35, 0 and 0.35; by level 9 it covers the five positions 0.28 apart, and
            // SUPER_FAST_MISSILE is reported once from level 9 on.
            for (int level = 2; level <= 10; level++)
            {
                Play.Take("ItemMissile", 0, -3);
                p.Do("hit ItemMissile BrickBar", "wait 0.7");
                if (level == 3)
                {
                    Assert.Equal(new[] { -0.35, 0, 0.35 }, xs());
                }
                if (level == 9)
                {
                    Assert.Empty(new[] { -0.56, -0.28, 0, 0.28, 0.56 }.Except(xs()));
                }
                Assert.Equal(level < 9 ? 0 : 1, Reported("SUPER_FAST_MISSILE"));
            }
            Assert.True(PlayerInfo.Instance.isAchievementfastMissile);
            // Enabled again, the component fires from level one: one missile a volley.
            Item_MissileComponent missiles = p.Get<Item_MissileComponent>("BrickBar");
            missiles.enabled = false;
            missiles.enabled = true;
            // Missiles still flying are switched off first, so the single one seen after 0.6 s
            // comes from the re-enabled component.
            Active("BallMissile").ForEach(t => t.gameObject.SetActive(false));
            p.Wait(0.6f);
            Assert.Single(Active("BallMissile"));
        }
    }

    [Fact]
    public void G6_FloorBarAndSweepingSubBar()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            // The floor bar exists only after its item is taken; it then sits at (0, −3.86) with
            // scale 1.5.
            Assert.Null(p.Find("BrickFloorBar"));
            Play.Take("ItemFloor", 0, -3);
            Play.Take("ItemSubBar", 0, -3);
            p.Do("hit ItemFloor BrickBar", "hit ItemSubBar BrickBar");
            Transform floor = p.Find("BrickFloorBar").transform;
            Assert.Equal(new Vector3(0, -3.86f, 0), floor.position);
            Assert.Equal(1.5f, floor.localScale.x);
            Assert.Equal("floor bar", p.Get<GetItemCam>("GetItemCam").myText.text);
            // GetItemCam#2 is the second banner, the one from the second pick-up.
            Assert.Equal("sub bar", p.Get<GetItemCam>("GetItemCam#2").myText.text);
            Transform sub = p.Find("BrickSmallBar").transform;
            // The sub bar starts at the left edge, −2.8125, and moves 1.875 units a second: it is
            // at the centre at 1.5 s, at the right edge at 3 s, and back at the left edge 3 s
            // later, with y kept at −1.5.
            Assert.Equal(-2.8125f, sub.position.x, 0.1f);
            p.Wait(1.5f);
            Assert.Equal(0f, sub.position.x, 0.1f);
            Assert.Equal(-1.5f, sub.position.y, 0.001f);
            p.Wait(1.5f);
            Assert.Equal(2.8125f, sub.position.x, 0.1f);
            p.Wait(3f);
            Assert.Equal(-2.8125f, sub.position.x, 0.1f);
        }
    }

    [Fact]
    public void G6_PowerBallTenSecondsSlowFieldFiveFromLastPickUp()
    {
        using (Play p = new Play())
        {
            p.StartGame();
            Ball_Normal b = p.Get<Ball_Normal>("BallNormal");
            Play.Take("ItemNormalUp", 0, -3);
            Play.Take("ItemSlow", 0, -3);
            // A second slow item taken 4 s later restarts the field's five seconds, so the field
            // is still there at 8.9 s and gone at 9.1 s. The power-up counts from its own pick-up,
            // ends between 9.1 and 10.1 s, and then damage falls back to 1.
            p.Do("hit ItemNormalUp BrickBar", "hit ItemSlow BrickBar");
            Assert.Equal("power ball", p.Get<GetItemCam>("GetItemCam").myText.text);
            Assert.Equal("Slow", p.Get<GetItemCam>("GetItemCam#2").myText.text);
            Assert.Equal(2, b.damage);
            Assert.NotNull(p.Find("SlowField"));
            p.Wait(4f);
            Play.Take("ItemSlow", 0, -3);
            p.Do("hit ItemSlow BrickBar", "wait 4.9");
            Assert.NotNull(p.Find("SlowField"));
            p.Wait(0.2f);
            Assert.Null(p.Find("SlowField"));
            Assert.True(b.isPowerUp);
            p.Wait(1f);
            Assert.False(b.isPowerUp);
            Assert.Equal(1, b.damage);
        }
    }

    /// <summary>Starts a game, takes a slow item with the bar and puts the ball just above the bar.</summary>
    static Rigidbody2D SlowFieldAndBallAboveTheBar(Play p)
    {
        p.StartGame();
        Play.Take("ItemSlow", 0, -3);
        p.Do("hit ItemSlow BrickBar");
        GameObject ball = p.Find("BallNormal");
        ball.transform.position = new Vector3(0, -2.4f, 0);
        return ball.GetComponent<Rigidbody2D>();
    }

    [Fact]
    public void G7_SlowField()
    {
        using (Play p = new Play())
        {
            Rigidbody2D rb = SlowFieldAndBallAboveTheBar(p);
            // The straight-up bounce at 5 is cut to a quarter, 1.25, inside the field and restored
            // on exit.
            p.Do("hit BallNormal BrickBar", "enter BallNormal SlowField");
            Assert.Equal(new Vector2(0, 1.25f), rb.velocity);
            p.Do("exit BallNormal SlowField");
            Assert.Equal(new Vector2(0, 5), rb.velocity);
            // An item is scaled by 0.4 instead: velocity −2 becomes −0.8 and gravity 0.4 becomes
            // 0.16, and both come back on exit.
            Rigidbody2D item = Play.Take("ItemFloor", 0, 0).GetComponent<Rigidbody2D>();
            item.velocity = new Vector2(0, -2);
            p.Do("enter ItemFloor SlowField");
            Assert.Equal(new Vector2(0, -0.8f), item.velocity);
            Assert.Equal(0.16f, item.gravityScale, 0.0001f);
            p.Do("exit ItemFloor SlowField");
            Assert.Equal(new Vector2(0, -2), item.velocity);
            Assert.Equal(0.4f, item.gravityScale, 0.0001f);
            // When the field ends five seconds after its pick-up with the ball still inside, the
            // ball gets its full speed back even though no exit was scripted.
            p.Do("enter BallNormal SlowField", "wait 5.1");
            Assert.Null(p.Find("SlowField"));
            Assert.Equal(new Vector2(0, 5), rb.velocity);
        }
    }

    [Fact]
    public void G7_FiredInsideTheFieldAtQuarterSpeed()
    {
        using (Play p = new Play())
        {
            Rigidbody2D rb = SlowFieldAndBallAboveTheBar(p);
            // Entering before the bounce sets gravity 0.1, and a bounce made inside the field
            // already starts at a quarter of 5.
            p.Do("enter BallNormal SlowField");
            Assert.Equal(0.1f, rb.gravityScale, 0.0001f);
            p.Do("hit BallNormal BrickBar");
            Assert.Equal(new Vector2(0, 1.25f), rb.velocity);
            p.Do("exit BallNormal SlowField");
            Assert.Equal(new Vector2(0, 5), rb.velocity);
        }
    }
}
