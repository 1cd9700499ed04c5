// Stand-in for the Google Mobile Ads plugin: interstitial and rewarded video ads load, show, reward and close at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class Reward : EventArgs
    {
    }

    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        /// <summary>
        /// Loads at once and cannot fail; the plugin loads over the network and may fail.
        /// </summary>
        public void LoadAd(AdRequest request) => loaded = true;
        public void Destroy() => loaded = false;

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            EngineHost.Print("[GoogleMobileAds] interstitial shown (" + adUnitId + ")");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;
        private string adUnitId;
        private bool loaded;

        public static RewardBasedVideoAd Instance => instance ?? (instance = new RewardBasedVideoAd());

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = true;
        }

        public bool IsLoaded() => loaded;

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            EngineHost.Print("[GoogleMobileAds] rewarded video shown (" + adUnitId + ")");
            // Reward and close fire synchronously inside Show; the plugin raises them later, once
            // the user has watched.
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
