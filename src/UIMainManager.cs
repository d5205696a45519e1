/*
 * Runs the main menu. Awake parks the character, title and buttons off-screen or at zero scale,
 * and Start tweens them in with DOTween. StartGame reverses those tweens while scene 2 loads in
 * the background, and lets that scene activate only once the exit animation has had time to
 * finish. Purchase and reward-ad results come back through IapManager and PlayerInfo flags, which
 * decide whether the no-ads button shows and whether the bonus play is granted.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using TheNextFlow.UnityPlugins;

public class UIMainManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awakened menu is the one returned by Instance.
    /// </summary>
    static private UIMainManager sInstance;

    public RectTransform hiddenButtonTrans;
    public RectTransform characterTrans;
    public RectTransform titleTrans;
    public RectTransform buttonsTrans;
    public RectTransform noAdsTrans;
    public RectTransform restoreTrans;
    
    public RectTransform bbtanObjs;
    public RectTransform faceRateObjs;

    public FFTanTitle fftanTitle;
    public GameObject touchBlock;

    public RectTransform[] gameStartUXList;

    public GameObject loading;
    public GameObject loading2;
    public GameObject ratingObj;

    public Sprite hiddenButtonSpriteNoADS;

    /// <summary>
    /// Holds the load of scene 2 from StartGame until StartGameCoroutine lets it activate.
    /// </summary>
    private AsyncOperation ac;

    //광고 보상 변경
    public Image playImage;
    public Sprite getBonusPlaySprite;
    public Sprite normalPlaySprite;

    public Button bonusButton;
    public Image bonusImage;

    public static UIMainManager Instance
    {
        get { return sInstance; }
        private set { ;}
    }

    public void Awake()
    {
        // Assigned first so other managers called later in Awake can already reach this instance.
        sInstance = this;
        PlayerInfo.Instance.hiddenOn = false;

        Time.timeScale = 1.0f;

        if (touchBlock != null)
            touchBlock.SetActive(false);

        // Off-screen start positions that Start's tweens move back in, for example the character
        // goes from x -1500 to -9.
        characterTrans.anchoredPosition3D = new Vector3(-1500, 0, 0);
        titleTrans.anchoredPosition3D = new Vector3(1500, 0, 0);
        hiddenButtonTrans.anchoredPosition3D = new Vector3(1500, -45, 0);
        noAdsTrans.anchoredPosition3D = new Vector3(-55, 600, 0);
        restoreTrans.anchoredPosition3D = new Vector3(100, 600, 0);

        bbtanObjs.localScale = Vector3.zero;
        faceRateObjs.localScale = Vector3.zero;
        buttonsTrans.localScale = Vector3.zero;

        ParticleManager.Instance.ParticleAllInActive();
        if (loading)
            loading.SetActive(false);

        AudioManager.Instance.PlaySFX("intro");
        AudioManager.Instance.BGMStop();

        Application.targetFrameRate = 60;

        ADSManager.Instance.LineBannerOff();
        NoAdsButtonInActive();
        if (loading2)
            loading2.SetActive(false);

        if (ratingObj)
            ratingObj.SetActive(false);

        // The popup is marked as watched before it is shown, so it appears at most once per
        // player.
        if (PlayerInfo.Instance.isOnLate)
        {
            if (PlayerInfo.Instance.isWatchedRatePopup == false)
            {
                PlayerInfo.Instance.WatchRatePopup();
                ratingObj.SetActive(true);
            }
        }
    }

    public void NoAdsButtonInActive()
    {
        // When ads have been removed, the no-ads button is hidden and the bonus button gets its
        // alternate sprite.
        if (PlayerInfo.Instance.isRemoveAds)
        {
            noAdsTrans.gameObject.SetActive(false);

            if (hiddenButtonSpriteNoADS && bonusButton)
                bonusButton.image.sprite = hiddenButtonSpriteNoADS;
        }
    }

    public void RateNo()
    {
        if (ratingObj)
            ratingObj.SetActive(false);
    }
        

    // Start is called before the first frame update
    void Start()
    {
        characterTrans.DOAnchorPosX(-9, 1.2f).SetEase(Ease.OutBack);
        titleTrans.DOAnchorPosX(0, 1.2f).SetEase(Ease.OutBack);
        hiddenButtonTrans.DOAnchorPosX(0, 1.2f).SetEase(Ease.OutBack);
        buttonsTrans.DOScale(1, 0.6f).SetDelay(0.6f).SetEase(Ease.OutBack);
        noAdsTrans.DOAnchorPosY(-55, 1.2f).SetEase(Ease.OutBack);
        restoreTrans.DOAnchorPosY(-100, 1.2f).SetEase(Ease.OutBack);

        bbtanObjs.DOScale(1, 0.8f).SetDelay(0.8f).SetEase(Ease.OutBack);
        faceRateObjs.DOScale(1, 0.8f).SetDelay(0.8f).SetEase(Ease.OutBack);
        // Waits one frame before the cross-promotion call.
        StartCoroutine(StartNextCorou());

        // Lets the purchase flow show and hide the loading2 overlay without holding a reference to
        // this menu.
        IapManager.Instance.loadingBlockOn = LoadBlockOn;
        IapManager.Instance.loadingBlockOff = LoadBlockOff;
    }

    IEnumerator StartNextCorou()
    {
        yield return null;
        Percent.CrossPromotion.showAds();
    }

    public void StartGame()
    {
        ButtonClickSFX();
        int lenght = gameStartUXList.Length;
        if (loading)
            loading.SetActive(true);
        // Each element's slide starts 0.15 s after the previous one, except the last, which shares
        // the delay of the one before it. With four elements the delays are 0, 0.15, 0.3 and 0.3
        // s.
        for (int i = 0; i < lenght; i++)
        {
            if ((lenght - 1) == i)
            {
                gameStartUXList[i].DOAnchorPosX(-1500, 0.7f).SetDelay((i - 1) * 0.15f).SetEase(Ease.InBack);   
            }
            else
            {
                gameStartUXList[i].DOAnchorPosX(-1500, 0.7f).SetDelay((i) * 0.15f).SetEase(Ease.InBack);
            }
        }

        // DOKill stops any entrance tween still running, so it cannot fight the exit tween.
        hiddenButtonTrans.DOKill();
        hiddenButtonTrans.DOAnchorPosX(-1500, 0.7f).SetEase(Ease.InBack);
        noAdsTrans.DOKill();
        noAdsTrans.DOAnchorPosY(600, 0.5f).SetDelay(0.3f).SetEase(Ease.InBack);
        restoreTrans.DOKill();
        restoreTrans.DOAnchorPosY(600, 0.5f).SetDelay(0.4f).SetEase(Ease.InBack);

        bbtanObjs.DOKill();
        bbtanObjs.DOScale(0, 0.5f).SetDelay(0.2f).SetEase(Ease.InBack);
        faceRateObjs.DOKill();
        faceRateObjs.DOScale(0, 0.5f).SetDelay(0.2f).SetEase(Ease.InBack);
        // The wait covers every staggered slide plus its 0.7 s duration; with four elements that
        // is 4 × 0.15 + 0.7 = 1.3 s.
        StartCoroutine(StartGameCoroutine(lenght * 0.15f + 0.7f));

        ac = SceneManager.LoadSceneAsync(2);
        // Lets the scene load while the menu animates out, but holds it back so it does not switch
        // in before the wait ends.
        ac.allowSceneActivation = false;

        // Blocks further taps so StartGame cannot run again while the scene is loading.
        TouchBlockOn();

    }

    IEnumerator StartGameCoroutine(float waitSec)
    {
        // Realtime wait, so the switch still happens if timeScale is changed before it ends.
        yield return new WaitForSecondsRealtime(waitSec);
        ac.allowSceneActivation = true;
    }

    public void OpenFaceBookURL()
    {
        Application.OpenURL("https://www.facebook.com/examplegamestudio");
    }

    public void OpenRate()
    {
        Application.OpenURL("market://details?id=com.example.fftan");
    }

    public void OpenBBTan()
    {
        Application.OpenURL("market://details?id=com.example.bbtan");

    }

    public void TouchBlockOn()
    {
        if (touchBlock != null)
            touchBlock.SetActive(true);
    }

    public void TouchBlockOff()
    {
        if (touchBlock != null)
            touchBlock.SetActive(false);
    }

    public void LoadBlockOn()
    {
        if (loading2)
            loading2.SetActive(true);
    }

    public void LoadBlockOff()
    {
        if (loading2)
            loading2.SetActive(false);
    }


    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The first callback does nothing and leaves the menu open; the second quits the
            // application.
            MobileNativePopups.OpenAlertDialog(string.Empty, "Do you have a Girlfriend?", "NO", "YES", () => {
                return;
            }, () =>
            {
                Application.Quit();
            });
        }
    }

    

    public void ButtonClickSFX()
    {
        AudioManager.Instance.PlaySFX("button");
    }

    public void ShowHiddenPlay()
    {
        // Players without ads get the bonus at once. Otherwise it needs a reward video, which is
        // tried only when the network is reachable; with no network, nothing happens.
        if (PlayerInfo.Instance.isRemoveAds)
        {
            PlayerInfo.Instance.hiddenOn = true;
            GetBonusItem();
        }
        else if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // Touch is blocked while the video plays; nothing in this method turns the block off
            // again.
            TouchBlockOn();
            ADSManager.Instance.ShowRewardVideo();
        }
    }

    public void NOADSBuy()
    {
        IapManager.Instance.BuyNoADS();
    }

    public void RestoreButton()
    {
        IapManager.Instance.MakeAndroidRestore();
        
    }

    IEnumerator RestoreCoroutine()
    {
        yield return new WaitForSeconds(0.8f);
        LoadBlockOff();
    }

    public void GetBonusItem()
    {
        // Dims and disables the bonus button so the bonus cannot be claimed twice, then marks the
        // play button as boosted.
        if (bonusImage)
            bonusImage.color = new Color(1, 1, 1, 0.5f);

        if (bonusButton)
            bonusButton.enabled = false;

        if (getBonusPlaySprite && playImage)
        {
            playImage.sprite = getBonusPlaySprite;
        }

        StartCoroutine(playButtonImageColorChange());
        SocialPlatformManager.Instance.CheckHiddenButton();
    }

    IEnumerator playButtonImageColorChange()
    {
        // Swaps the play sprite every 0.2 s, a 0.4 s blink cycle. The loop never ends by itself
        // and runs until the coroutine is stopped or the object is destroyed.
        while (true)
        {
            if (playImage)
                playImage.sprite = getBonusPlaySprite;

            yield return new WaitForSeconds(0.2f);

            if (playImage)
                playImage.sprite = normalPlaySprite;

            yield return new WaitForSeconds(0.2f);
        }
    }
}
