// Stand-in for the publisher's cross-promotion and tracking plugin: prints each call.
using UnityEngine;

namespace Percent
{
    public static class CrossPromotion
    {
        public static void showAds() { Debug.Log("cross promotion show ads"); }
        public static void reportShowInterstitial() { Debug.Log("cross promotion report interstitial"); }
        public static bool isInterstitialShowable() { Debug.Log("cross promotion interstitial showable: true"); return true; }
    }

    public static class Config
    {
        public static int GAME_ID;
    }

    public static class UUIDLoader
    {
        public static bool hasUUID() { Debug.Log("uuid loader has uuid: false"); return false; }
        public static string tryGetUUID() { Debug.Log("uuid loader get uuid: none"); return ""; }
    }
}

namespace Percent.Event
{
    public class PercentTracker : MonoBehaviour
    {
        public void triggerSeeAdsReward() { Debug.Log("tracker see ads reward"); }
        public void triggerSeeAdsInterstitial() { Debug.Log("tracker see ads interstitial"); }
        public void triggerInAppPurchase(string productId) { Debug.Log("tracker in-app purchase " + productId); }
    }
}
