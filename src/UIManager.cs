/*
 * Drives the in-game and game-over UI and the sound and music toggles through a static instance
 * set in Awake. Awake applies the stored audio settings, which also updates the toggle icons and
 * the audio itself. GameOver runs once per scene instance: it reports and saves the score and
 * places the result widgets off-screen or at zero scale. It then starts a coroutine that fades the
 * backdrop, freezes time, animates the widgets in and counts the scores up. The other methods are
 * button handlers that load scenes, pause, or forward to audio, ads and the leaderboard.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class UIManager : MonoBehaviour
{
    private static UIManager sInstance;
    public static UIManager Instance { get { return sInstance; } private set { } }
    public Text scoreText;
    public GameObject scoreObject;
    public Text scoreSceneScoreText;
    public Image scoreSceneBrickImage;
    public Text scoreSceneBestScoreText;
    public Image scoreBg;
    public RectTransform youBreakTrans;
    public RectTransform blockTrans;
    public RectTransform bricksTrans;
    public RectTransform scoreTrans;
    public RectTransform bestScoreTrans;
    public RectTransform bestScoreTextTrans;
    public RectTransform leaderTrans;
    public RectTransform shareTrans;
    public RectTransform homeTrans;
    public RectTransform creditTrans;
    [Header("INGAME")]
    public Transform damagePosition;
    public Transform getItemPosition;
    public GameObject damageTextSrc;
    public GameObject getItemSrc;
    [Header("Pause")]
    public GameObject soundOn;
    public GameObject soundOff;
    public GameObject musicOn;
    public GameObject musicOff;
    private bool isGameOver;

    private void Awake()
    {
        // The last UIManager to wake replaces any earlier one; the setter is empty, so this is the
        // only place Instance is set.
        sInstance = this;
        if (scoreObject != null)
            scoreObject.SetActive(false);
        // Calling SoundOn or SoundOff here also saves the current setting back to PlayerInfo.
        if(PlayerInfo.Instance.isSoundOn)
            SoundOn();
        else
            SoundOff();

        if (PlayerInfo.Instance.isMusicOn)
            MusicOn();
        else
            MusicOff();

        ADSManager.Instance.LineBannerOn();
    }

    public void AddDamage(int damage, Color color)
    {
        //damageText
        if(damageTextSrc != null)
        {
            GameObject getObj = null;
            // Nothing is shown if there is no DamageText pool or the pool gives no object.
            if(ObjectPoolManager.Instance.objectPoolTable.ContainsKey("DamageText")
                && ObjectPoolManager.Instance.objectPoolTable["DamageText"].TryGetNextObject(Vector3.zero, Quaternion.identity, out getObj))
            {
                // Passing false keeps the pooled object's local position and rotation, so it sits
                // relative to damagePosition.
                getObj.transform.SetParent(damagePosition,false);
                getObj.transform.localScale = Vector3.one;
                DamageText text = getObj.GetComponent<DamageText>();
                if(text != null)
                    text.SetText(damage,color);
            }
        }
    }

    public void GameOver()
    {
        // One game opens its game over once, however the player leaves it.
        if (isGameOver)
            return;
        isGameOver = true;
        ADSManager.Instance.ShowInterstitial();
        AudioManager.Instance.PlaySFX("gameOver");
        AudioManager.Instance.BGMStop();
        // The score is submitted and saved before the count-up starts, so BESTSCORE is read after
        // SetBestScore has run for this game.
        SocialPlatformManager.Instance.LeaderBoardReport(GameManager.Instance.SCORE, 0);
        ADSManager.Instance.LineBannerOff();
        PlayerInfo.Instance.SetBestScore(GameManager.Instance.SCORE);

        if(scoreSceneScoreText != null)
        {
            scoreSceneScoreText.text = "0";
            scoreSceneScoreText.color = new Color(1f, 0.756f, 0.254f);
        }
        if(scoreSceneBestScoreText != null)
            scoreSceneBestScoreText.text = "0";

        if(scoreSceneBrickImage != null)
            scoreSceneBrickImage.color = new Color(1f, 0.756f, 0.254f);

        // Start positions for the intro: text rows 1200 units off to the left or right, other
        // widgets at scale zero, and the backdrop transparent. GameOverCoroutine tweens everything
        // from here.
        youBreakTrans.anchoredPosition3D = new Vector3(-1200, 625, 0);
        blockTrans.localScale = Vector3.zero;
        bricksTrans.anchoredPosition3D = new Vector3(1200,61,0);
        scoreTrans.localScale = Vector3.zero;
        bestScoreTrans.anchoredPosition3D = new Vector3(-1200,-112,0);
        bestScoreTextTrans.anchoredPosition3D = new Vector3(1200, -221, 0);
        leaderTrans.localScale = Vector3.zero;
        shareTrans.localScale = Vector3.zero;
        homeTrans.localScale = Vector3.zero;
        creditTrans.localScale = Vector3.zero;
        scoreBg.color = new Color(0,0,0,0);
        StartCoroutine(GameOverCoroutine());
    }

    private IEnumerator GameOverCoroutine()
    {
        if (scoreObject != null)
            scoreObject.SetActive(true);
        // SetUpdate(true) and WaitForSecondsRealtime use unscaled time, so the fade and every
        // later tween still run once timeScale is 0.
        scoreBg.DOColor(Color.black, 0.3f).SetUpdate(true);
        yield return new WaitForSecondsRealtime(0.3f);
        // Freezing time stops physics and scaled-time coroutines behind the result screen.
        Time.timeScale = 0f;
        AudioManager.Instance.PlaySFX("ending_menu");
        youBreakTrans.DOLocalMoveX(0, 0.6f, false).SetUpdate(true).SetEase(Ease.OutBack);
        blockTrans.DOScale(1, 0.5f).SetDelay(0.3f).SetUpdate(true).SetEase(Ease.OutBack);
        scoreTrans.DOScale(1, 0.5f).SetDelay(0.3f).SetUpdate(true).SetEase(Ease.OutBack);
        bricksTrans.DOLocalMoveX(0, 0.6f, false).SetUpdate(true).SetEase(Ease.OutBack);
        bestScoreTrans.DOLocalMoveX(0, 0.6f, false).SetUpdate(true).SetEase(Ease.OutBack);
        bestScoreTextTrans.DOLocalMoveX(0, 0.5f, false).SetUpdate(true).SetEase(Ease.OutBack);
        leaderTrans.DOScale(1, 0.4f).SetDelay(0.3f).SetUpdate(true).SetEase(Ease.OutBack);
        shareTrans.DOScale(1, 0.4f).SetDelay(0.4f).SetUpdate(true).SetEase(Ease.OutBack);
        homeTrans.DOScale(1, 0.4f).SetDelay(0.5f).SetUpdate(true).SetEase(Ease.OutBack);
        creditTrans.DOScale(1, 0.6f).SetDelay(0.2f).SetUpdate(true).SetEase(Ease.OutBack);
        float totalTime = 0f;
        float intervalTime = 0.8f;

        // Waits out most of the intro tweens before counting starts.
        yield return new WaitForSecondsRealtime(0.8f);

        while (true)
        {
            // Unscaled delta is needed because timeScale is 0 here.
            totalTime += Time.unscaledDeltaTime;
            // Progress runs from 0 to 1 over 0.8 real seconds. At 0.4 s it is 0.5, so a score of
            // 200 shows 100 and the colour is halfway between the two. The clamp makes the last
            // frame show the exact score.
            float value = Mathf.Clamp01(totalTime / intervalTime);
            Color targetcolor = Color.Lerp(new Color(1f, 0.756f, 0.254f), new Color(1f, 0.231f, 0.254f), value);
            if (scoreSceneScoreText != null)
            {
                scoreSceneScoreText.text = ((int)Mathf.Lerp(0f, GameManager.Instance.SCORE, value)).ToString();
                scoreSceneScoreText.color = targetcolor;
            }
            if(scoreSceneBrickImage != null)
            {
                scoreSceneBrickImage.color = targetcolor;
            }
            if (scoreSceneBestScoreText != null)
                scoreSceneBestScoreText.text = ((int)Mathf.Lerp(0f, PlayerInfo.Instance.BESTSCORE, value)).ToString();
            
            // The exit test comes after the update, so the final value is drawn before the loop
            // ends.
            if (totalTime >= intervalTime)
                break;
            yield return null;
        }
    }

    public void SetScore(int score)
    {
        if (scoreText != null)
            scoreText.text = score.ToString();
    }

    /// <summary>
    /// Loads a scene by build index: 2 here, 1 in GoHome.
    /// </summary>
    public void Reset()
    {
        SceneManager.LoadScene(2);
    }

    public void GoHome()
    {
        SceneManager.LoadScene(1);
    }

    public void Pause()
    {
        GameManager.Instance.Pause();
    }

    public void AddItemCam(string itemName)
    {
        if(getItemSrc != null){
            GameObject obj = Instantiate(getItemSrc, getItemPosition);
            obj.transform.localScale = Vector3.one;
            GetItemCam itemCam = obj.GetComponent<GetItemCam>();
            if(itemCam != null)
                itemCam.SetItemCam(itemName);
        }
    }

    /// <summary>
    /// The on and off objects are kept opposite each other, with the on object hidden while sound
    /// is on; either one may be unassigned.
    /// </summary>
    public void SoundOn()
    {
        PlayerInfo.Instance.SoundOn();
        if (soundOn)
            soundOn.SetActive(false);
        if (soundOff)
            soundOff.SetActive(true);
        AudioManager.Instance.SFXStart();
    }

    public void SoundOff()
    {
        PlayerInfo.Instance.SoundOff();
        if (soundOn)
            soundOn.SetActive(true);
        if (soundOff)
            soundOff.SetActive(false);
        AudioManager.Instance.SFXStop();
    }

    public void MusicOn()
    {
        PlayerInfo.Instance.MusicOn();
        if (musicOn)
            musicOn.SetActive(false);
        if (musicOff)
            musicOff.SetActive(true);
        AudioManager.Instance.BGMStart();
        // hiddenOn selects the alternate background track.
        if(PlayerInfo.Instance.hiddenOn)
        {
            Debug.Log(PlayerInfo.Instance.hiddenOn.ToString() + " hiddenbgm");
            AudioManager.Instance.PlayBGM("charles_bg_hidden");
        }
        else
        {
            Debug.Log(PlayerInfo.Instance.hiddenOn.ToString() + " normalbgm");
            AudioManager.Instance.PlayBGM("charles_bg");
        }
    }

    public void MusicOff()
    {
        PlayerInfo.Instance.MusicOff();
        if (musicOn)
            musicOn.SetActive(true);
        if (musicOff)
            musicOff.SetActive(false);
        AudioManager.Instance.BGMStop();
    }

    public void ButtonClickSFX()
    {
        AudioManager.Instance.PlaySFX("button");
    }

    public void ShowLeaderBoard()
    {
        SocialPlatformManager.Instance.ShowLeaderBoard();
    }
}
