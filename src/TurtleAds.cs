using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The game's side of the ad network: a bottom banner and one interstitial kept loaded.
/// </summary>
public class TurtleAds : MonoBehaviour
{
    private string BANNER_AD_UNIT_ID = "YOUR_BANNER_AD_UNIT_ID";
    private string INTERSTITIAL_AD_UNIT_ID = "YOUR_INTERSTITIAL_AD_UNIT_ID";

    private BannerView bannerView;
    private InterstitialAd interstitial;
    private Action interstitialClosedAction;

    void Start()
    {
        bannerView = new BannerView(BANNER_AD_UNIT_ID, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(new AdRequest.Builder().Build());
        bannerView.Show();
        RequestInterstitial();
    }

    public void ShowBanner(bool show)
    {
        if (show)
        {
            bannerView.Show();
        }
        else
        {
            bannerView.Hide();
        }
    }

    /// <summary>
    /// Returns false when no interstitial is loaded; otherwise shows it, and action runs when it
    /// closes.
    /// </summary>
    public bool ShowInterstitial(Action action)
    {
        if (!interstitial.IsLoaded())
        {
            return false;
        }
        interstitialClosedAction = action;
        interstitial.Show();
        return true;
    }

    private void RequestInterstitial()
    {
        interstitial = new InterstitialAd(INTERSTITIAL_AD_UNIT_ID);
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    private void HandleInterstitialClosed(object sender, EventArgs args)
    {
        interstitialClosedAction();
        RequestInterstitial();
    }
}
