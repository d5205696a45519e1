// Stand-in for Google Mobile Ads: a banner and an interstitial that print instead of showing.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top }

    public sealed class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public sealed class AdRequest
    {
        public sealed class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public sealed class BannerView
    {
        public bool IsShown { get; private set; }

        /// <summary>
        /// Ignores unit id, size and position, which the SDK uses to place the banner.
        /// </summary>
        public BannerView(string unitId, AdSize size, AdPosition position) { }
        public void LoadAd(AdRequest request) { Debug.Log("banner load"); }
        public void Show() { IsShown = true; Debug.Log("banner show"); }
        public void Hide() { IsShown = false; Debug.Log("banner hide"); }
    }

    public sealed class InterstitialAd
    {
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string unitId) { }
        public void LoadAd(AdRequest request) { loaded = true; Debug.Log("interstitial load"); }
        public bool IsLoaded() { return loaded; }

        // Shows the ad once; the viewer closes it at once.
        public void Show()
        {
            Debug.Log(loaded ? "interstitial show" : "interstitial show: not loaded");
            if (loaded)
            {
                loaded = false;
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
