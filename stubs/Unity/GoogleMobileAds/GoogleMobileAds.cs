// Stand-in for the Google Mobile Ads plug-in: prints what it is asked; an interstitial loads at once and
// Show raises opening, then closed.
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

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class InterstitialAd
    {
        readonly string unit;
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed;
        /// <summary>
        /// OnAdFailedToLoad is never raised here, while the real plug-in raises it when loading an
        /// ad fails.
        /// </summary>
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public InterstitialAd(string adUnitId) { unit = adUnitId; }
        public void LoadAd(AdRequest request)
        {
            Debug.Log("[Ads] interstitial loaded: " + unit);
            loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }
        public bool IsLoaded() => loaded;
        public void Show()
        {
            Debug.Log("[Ads] interstitial shown: " + unit);
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            loaded = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
        public void Destroy() => loaded = false;
    }
}
