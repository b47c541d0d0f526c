/*
 * Manages Google Mobile Ads. A coroutine loads two interstitials and a rewarded video, then keeps
 * re-requesting any interstitial that isn't loaded, and a failed rewarded load is re-requested at
 * once. Gold for a rewarded view is parked in gold by ShowRewardedVideo. It is paid through
 * GameController only in the reward callback, which then clears it and loads the next video.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;

public class AdControl : MonoBehaviour
{
	

	InterstitialAd interstitial;
    InterstitialAd interstitial_15;
    RewardBasedVideoAd rew;
	
    public int gold;
	// Use this for initialization

	void Start ()
    {
		

        rew = RewardBasedVideoAd.Instance;

        rew.OnAdRewarded += Rew_OnAdRewarded;
        rew.OnAdFailedToLoad += Rew_OnAdFailedToLoad;
        StartCoroutine("adsTimer");
    }

    private void Rew_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        RequestRewardedVideo();
    }

    public void ShowRewardedVideo(int g)
    {
        // The amount is stored even when no video is loaded; in that case nothing is shown and no
        // reward callback follows from this call.
        gold = g;
        if (rew.IsLoaded())
        { rew.Show(); }
    }

    private void Rew_OnAdRewarded(object sender, Reward e)
    {
        GameController.instance.AddGold(gold);
        gold = 0;
        RequestRewardedVideo();
    }

    void RequestInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";

        interstitial = new InterstitialAd(adUnitId);

        AdRequest request = new AdRequest.Builder().Build();

        interstitial.LoadAd(request);
    }

    void RequestInterstitial15()
    {
        string adUnitId = "YOUR_INTERSTITIAL_15_AD_UNIT_ID";

        interstitial_15 = new InterstitialAd(adUnitId);

        AdRequest request = new AdRequest.Builder().Build();

        interstitial_15.LoadAd(request);
    }

    void RequestRewardedVideo()
    {
        string id = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";
        AdRequest request = new AdRequest.Builder().Build();
        
        rew.LoadAd(request, id);
    }


	
	public void TryShowAd()
    {
        // The interstitial_15 unit takes priority, and if neither unit is loaded nothing happens.
        if (interstitial_15.IsLoaded())
        {
            interstitial_15.Show();
        }
        else
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }
    
    public bool RewardedLoaded()
    { return rew.IsLoaded(); }

    IEnumerator adsTimer()
    {
        // Realtime waits keep this schedule running while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(2);
        RequestRewardedVideo();
        RequestInterstitial();
        yield return new WaitForSecondsRealtime(5);
        RequestInterstitial15();

        yield return new WaitForSecondsRealtime(5);
        // Each pass polls both units. It waits five seconds after each re-request, and at least
        // one second plus a frame otherwise.
        while(true)
        {
            if(!interstitial_15.IsLoaded())
            {
                RequestInterstitial15();
                yield return new WaitForSecondsRealtime(5);
            }
            if(!interstitial.IsLoaded())
            {
                RequestInterstitial();
                yield return new WaitForSecondsRealtime(5);
            }

            yield return new WaitForSecondsRealtime(1);
            yield return null;
        }
    }
}
