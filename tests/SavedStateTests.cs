/*
 * Checks that state saved in one game session survives into a new one, by capturing the first Play
 * session's Prefs and building a second session from them.
 */
using UnityEngine;
using Xunit;

public class SavedStateTests
{
    [Fact]
    public void P1_SavedStateLastsBetweenRuns()
    {
        string prefs;
        using (Play first = new Play())
        {
            prefs = first.Prefs;
            first.StartGame();
            // Sound and music are turned off through UI clicks rather than direct calls, and the
            // second session expects both to read false.
            first.Do("click PauseButton", "click SoundOffButton", "click MusicOffButton");
            PlayerInfo.Instance.SetBestScore(42);
            PlayerInfo.Instance.BuyRemoveADS();
            PlayerInfo.Instance.SetBarSize();
        }
        using (Play second = new Play(prefs))
        {
            PlayerInfo info = PlayerInfo.Instance;
            Assert.Equal(42, (int)info.BESTSCORE);
            Assert.False(info.isSoundOn);
            Assert.False(info.isMusicOn);
            Assert.True((bool)info.isRemoveAds);
            Assert.True(info.isAchievementBarSize);
            Assert.Equal(2, PlayerPrefs.GetInt("connectTime"));
        }
    }
}
