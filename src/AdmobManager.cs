using UnityEngine;
using GoogleMobileAds.Api;

public class AdmobManager : MonoBehaviour
{
    public static AdmobManager instance;

    public string bannerId;
    public string interstitialId;

    private BannerView banner;
    private InterstitialAd interstitial;

    void Awake()
    {
        // The first instance wins; a later copy destroys its object and returns before
        // DontDestroyOnLoad.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(this);
    }

    public void CargarInterstitial()
    {
        // Destroys the old ad first, so only one interstitial exists.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(interstitialId);
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void MostrarInterstitial()
    {
        // Does nothing while no ad is loaded.
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void CargarBanner()
    {
        if (banner != null)
        {
            banner.Destroy();
        }
        banner = new BannerView(bannerId, AdSize.Banner, AdPosition.Bottom);
        banner.LoadAd(new AdRequest.Builder().Build());
    }

    public void QuitarBanner()
    {
        if (banner != null)
        {
            banner.Destroy();
            // Cleared so a second call does nothing.
            banner = null;
        }
    }
}
