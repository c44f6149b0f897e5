// Stand-in for the AdMob service (GoogleMobileAds.Api): banners, interstitials and rewarded videos.
// An ad can be shown once loaded; a shown rewarded video reports its reward. Each call prints one line.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition { Top, Bottom }

    public class AdRequest
    {
        public bool childDirected;

        public override string ToString() { return childDirected ? " (child-directed)" : ""; }

        public class Builder
        {
            bool childDirected;

            public Builder TagForChildDirectedTreatment(bool tagForChildDirectedTreatment)
            {
                childDirected = tagForChildDirectedTreatment;
                return this;
            }

            public AdRequest Build() { return new AdRequest { childDirected = childDirected }; }
        }
    }

    public class BannerView
    {
        readonly string adUnitId;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        public void LoadAd(AdRequest request) { Debug.Log("AdMob banner loaded at " + position + ": " + adUnitId + request); }

        public void Show() { Debug.Log("AdMob banner shown"); }

        public void Hide() { Debug.Log("AdMob banner hidden"); }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            Debug.Log("AdMob interstitial loaded: " + adUnitId + request);
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("AdMob interstitial shown");
        }

        public void Destroy()
        {
            loaded = false;
            Debug.Log("AdMob interstitial destroyed");
        }
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class RewardedAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<Reward> OnUserEarnedReward;

        public RewardedAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            // Marks the ad loaded at once and never fails. The Google Mobile Ads SDK loads over
            // the network and finishes later.
            loaded = true;
            Debug.Log("AdMob rewarded video loaded: " + adUnitId + request);
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("AdMob rewarded video shown");
            // Reports the reward as soon as the ad is shown, unlike AdMob, which does so only once
            // the user has watched the video.
            OnUserEarnedReward?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
        }
    }
}
