// Stand-in for the Google Mobile Ads package: banners and interstitials that only log.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class BannerView
    {
        private string adUnitId;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("Ads: banner loaded (" + adUnitId + ")");
        }

        public void Destroy()
        {
            Debug.Log("Ads: banner destroyed");
        }
    }

    public class InterstitialAd
    {
        private string adUnitId;
        private bool loaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            // Loaded at once here; the SDK loads asynchronously, so IsLoaded stays false until it
            // finishes.
            loaded = true;
            Debug.Log("Ads: interstitial loaded (" + adUnitId + ")");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                Debug.Log("Ads: interstitial shown");
            }
        }

        public void Destroy()
        {
            loaded = false;
            Debug.Log("Ads: interstitial destroyed");
        }
    }
}
