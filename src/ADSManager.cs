using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class ADSManager : MonoBehaviour
{

    string uniqueUserId = "FFTAN";

    public GoogleAnalyticsV3 analytics;

    public UnityEngine.Events.UnityEvent onReward;
    Percent.Event.PercentTracker tracker;


    private static ADSManager sInstance;
    public static ADSManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject obj = new GameObject("_ADSManager");
                sInstance = obj.AddComponent<ADSManager>();
                DontDestroyOnLoad(obj);
            }
            return sInstance;
        }
        private set { }
    }


    bool created = false;
    // Use this for initialization
    void Awake()
    {

        if (sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(gameObject);
            tracker = gameObject.AddComponent<Percent.Event.PercentTracker>();
        }
        else
            Destroy(gameObject);
    }

    public const string SuperSonicIOS = "YOUR_SUPERSONIC_IOS_APP_KEY";
    public const string SuperSonicAndroid = "YOUR_SUPERSONIC_ANDROID_APP_KEY";

    InterstitialAd interstitial;
    public const string admobIOS = "YOUR_ADMOB_INTERSTITIAL_IOS_UNIT_ID";
    public const string admobAndroid = "YOUR_ADMOB_INTERSTITIAL_ANDROID_UNIT_ID";

    BannerView bannerView;
    public const string admobbannerIOS = "YOUR_ADMOB_BANNER_IOS_UNIT_ID";
    public const string admobbannerAndroid = "YOUR_ADMOB_BANNER_ANDROID_UNIT_ID";

    bool isRewardRespawn;
    public const bool RESPAWN_REWARD = true;
    public const bool COIN_REWARD = false;


    void Start()
    {
        if (analytics != null)
        {
            analytics.StartSession();
        }
        Supersonic.Agent.start();
        RequestInterstitial();

        SupersonicEvents.onRewardedVideoInitSuccessEvent += RewardedVideoInitSuccessEvent;
        SupersonicEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
        SupersonicEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
        SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        SupersonicEvents.onVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
        SupersonicEvents.onVideoStartEvent += VideoStartEvent;
        SupersonicEvents.onVideoEndEvent += VideoEndEvent;

        Supersonic.Agent.initRewardedVideo(SuperSonicAndroid, uniqueUserId);
        LineBannerCreate();

    }

    void LineBannerCreate()
    {
        if (PlayerInfo.Instance.isRemoveAds == false)
        {
            bannerView = new BannerView(admobbannerAndroid, AdSize.Banner, AdPosition.Top);
            AdRequest.Builder builder = new AdRequest.Builder();
            AdRequest request = builder.Build();
            bannerView.LoadAd(request);
            bannerView.Hide();
        }
    }

    public void LineBannerOn()
    {
        if (PlayerInfo.Instance.isRemoveAds == true)
            return;
        if (bannerView != null)
        {
            bannerView.Show();
        }
    }

    public void LineBannerOff()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

   void OnLevelWasLoaded()
    {
    }

    void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
           Supersonic.Agent.onPause();
        }
        else
        {
            Supersonic.Agent.onResume();
        }
    }

    public void ShowRewardVideo()
    {
        if (PlayerInfo.Instance.isRemoveAds == true)
            return;
        Debug.Log("Call rewardVideo");
        if (Supersonic.Agent.isRewardedVideoAvailable())
            Supersonic.Agent.showRewardedVideo();
        else
        {
            Supersonic.Agent.initRewardedVideo(SuperSonicAndroid, uniqueUserId);
            Supersonic.Agent.showRewardedVideo();
        }
    }


	bool isSeeVideoToTheEnd = false;
	void RewardedVideoAdRewardedEvent(SupersonicPlacement placement){
		isSeeVideoToTheEnd = true;
		Debug.Log("ready reward");
	}

    void RewardedVideoAdClosedEvent()
    {
        Debug.Log("video close");
		if (isSeeVideoToTheEnd) {
            Debug.Log("onReward call");
            isSeeVideoToTheEnd = false;

            Time.timeScale = 1f;
            PlayerInfo.Instance.hiddenOn = true;
            UIMainManager.Instance.GetBonusItem();
            tracker.triggerSeeAdsReward();
		}
        UIMainManager.Instance.TouchBlockOff();

	}

    void RewardedVideoInitSuccessEvent()
    {
        Debug.Log("RewardedVideoInitSuccessEvent");
    }

    void RewardedVideoInitFailEvent(SupersonicError error)
    {
        Debug.Log("InterstitialLoadFailedEvent, code: " + error.getCode() + ", description : " + error.getDescription());
        UIMainManager.Instance.TouchBlockOff();
    }

    void RewardedVideoAdOpenedEvent()
    {
        Debug.Log("RewardedVideoAdOpenedEvent");
    }

    //Notifies the presence or absence of available ads.
    void VideoAvailabilityChangedEvent(bool available)
    {

    }

    //Invoked when the video ad starts playing.
    void VideoStartEvent()
    {
        Debug.Log("VideoStartEvent");
    }

    //The video ad stopped playing.
    void VideoEndEvent()
    {
        Debug.Log("VideoEndEvent");
    }


    public void RequestInterstitial()
    {
#if UNITY_ANDROID
        string adAdmobUnitId = admobAndroid;
#elif UNITY_IPHONE
					string adAdmobUnitId = admobIOS;		
					#else
					string adAdmobUnitId = admobAndroid;
#endif
        this.interstitial = new InterstitialAd(adAdmobUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);
        this.interstitial.OnAdClosed += HandleAdClosed;
    }

    void HandleAdClosed(object sender, System.EventArgs args)
    {
        tracker.triggerSeeAdsInterstitial();
        Percent.CrossPromotion.reportShowInterstitial();
    }

    int currentAdmobShowCount = 1;
    public void ShowInterstitial()
    {
        if (this.interstitial.IsLoaded() && Percent.CrossPromotion.isInterstitialShowable() && PlayerInfo.Instance.isRemoveAds == false)
        {
            if (interstitial.IsLoaded())
            {
                this.interstitial.Show();
                Debug.Log("show admob interstitial success");
                RequestInterstitial();

            }
            else
            {
                RequestInterstitial();
                this.interstitial.Show();
                Debug.Log("show admob interstitial success!!!!");
            }
        }

    }

    void OnApplicationQuit()
    {
        if (analytics != null)
        {
            analytics.StopSession();
        }
    }

}
