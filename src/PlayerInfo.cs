/*
 * Keeps player settings, best score, achievement flags and ad-removal status as a scene-persistent
 * singleton, reading each from ObscuredPrefs once in Awake and writing back through setter methods
 * that update the stored value and the in-memory copy together. A launch counter capped at six
 * decides whether the late-session flag and rate-popup state are loaded.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 플레이어 정보 관리하는 매니저
/// </summary>
public class PlayerInfo : MonoBehaviour
{
    static PlayerInfo sInstance;

    const string SCOREKEY = "score";
    const string BESTSCOREKEY = "bestscore";
    const string SOUNDKEY = "sound";
    const string MUSICKEY = "music";
    const string CONNECTTIME = "connectTime";
    const string WATCHEDRATEPOPUP = "watchedRatePopup";
    const string HIDDENON = "isHiddenOn";
    const string REMOVEADS = "removeAds";

    // 바 사이즈 업적 달성 여부
    public bool isAchievementBarSize;
    // 빠른 미사일 업적 달성 여부
    public bool isAchievementfastMissile;

    /// <summary>
    /// This flag is neither loaded from nor saved to prefs in this class.
    /// </summary>
    public bool hiddenOn;

    // 베스트 스코어
    public ObscuredInt BESTSCORE { get; private set; }

    // 음악 설정 Load
    public bool isMusicOn { get; private set; }

    // 효과음 설정 Load
    public bool isSoundOn { get; private set; }

    public bool isOnLate { get; private set; }

    public bool isWatchedRatePopup { get; private set; }

    public ObscuredBool isRemoveAds { get; private set; }

    public static PlayerInfo Instance { get { return sInstance; } private set { } }

    private void Awake()
    {
        // The first instance survives scene loads; any later copy destroys itself and returns
        // before loading, so prefs are read only once.
        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        // Runs before the CONNECTTIME read below, so the launch that brings the count from 5 to 6
        // already sets isOnLate.
        Check5Time();

        // PlayerPrefs에서 베스트 스코어 불러옴, default는 0
        BESTSCORE = ObscuredPrefs.GetInt(BESTSCOREKEY, 0);

        // PlayerPrefs에서 Sound, Music On/Off 불러옴, default는 true
        isMusicOn = ObscuredPrefs.GetBool(MUSICKEY, true);

        isSoundOn = ObscuredPrefs.GetBool(SOUNDKEY, true);

        // PlayerPrefs에서 광고제거 구매 여부 불러옴
        isRemoveAds = ObscuredPrefs.GetBool(REMOVEADS, false);

        // Achievement flags use literal keys rather than the constants above.
        isAchievementBarSize = ObscuredPrefs.GetBool("BARSIZE", false);

        isAchievementfastMissile = ObscuredPrefs.GetBool("FASTMISSILE", false);

		// Below six launches, isOnLate and isWatchedRatePopup stay false whatever is stored.
		if (ObscuredPrefs.GetInt(CONNECTTIME, 0) >= 6)
		{
            isOnLate = true;

            isWatchedRatePopup = ObscuredPrefs.GetBool(WATCHEDRATEPOPUP, false);
		}
    }

	public void WatchRatePopup()
	{
        ObscuredPrefs.SetBool(WATCHEDRATEPOPUP, true);
        isWatchedRatePopup = true;
    }

    public void SetBarSize()
	{
        ObscuredPrefs.SetBool("BARSIZE", true);
        isAchievementBarSize = true;
	}

    public void SetFastMissile()
	{
        ObscuredPrefs.SetBool("FASTMISSILE", true);
        isAchievementfastMissile = true;
	}

	/// <summary>
	/// 만약 현재 스코어가 베스트 스코어보다 높으면 갱신하는 함수
	/// </summary>
	/// <param name="nowScore">현재 스코어</param>
	public void SetBestScore(int nowScore)
    {
        // 만약 현재 스코어값이 높으면
        if (nowScore > BESTSCORE)
        {
            // 갱신
            BESTSCORE = nowScore;
            // Only a strictly higher score is written; an equal score leaves prefs untouched.
            ObscuredPrefs.SetInt(BESTSCOREKEY, BESTSCORE);
        }
    }

    public void Check5Time()
	{
        int connectTime = ObscuredPrefs.GetInt(CONNECTTIME, 0);

		// The counter stops at six, e.g. a stored 6 stays 6, so it no longer grows on later
		// launches.
		if (connectTime < 6)
		{
            ObscuredPrefs.SetInt(CONNECTTIME, ++connectTime);
		}
	}

    public void BuyRemoveADS()
    {
        isRemoveAds = true;
        ObscuredPrefs.SetBool(REMOVEADS, isRemoveAds);
    }

    /// <summary>
    /// Each toggle sets the property first, then persists it under its key.
    /// </summary>
    public void SoundOn()
    {
        isSoundOn = true;
        ObscuredPrefs.SetBool(SOUNDKEY, isSoundOn);
    }
    public void SoundOff()
    {
        isSoundOn = false;
        ObscuredPrefs.SetBool(SOUNDKEY, isSoundOn);
    }

    public void MusicOn()
    {
        isMusicOn = true;
        ObscuredPrefs.SetBool(MUSICKEY, isMusicOn);
    }
    public void MusicOff()
    {
        isMusicOn = false;
        ObscuredPrefs.SetBool(MUSICKEY, isMusicOn);
    }
}
