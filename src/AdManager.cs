/*
 * Shows Google Mobile Ads banners and a rotating set of five interstitial slots. It reads
 * connection and server state from the Database component on the same object. Interstitials are
 * triggered by two counters: interstitialcounter is checked every LateUpdate, and TaxiAdLogic
 * advances its own counter. Each show attempt goes through showIntersitialAd and advances
 * interOrder. When an ad closes, HandleInterstitialClosed reloads slot interOrder. Banners follow
 * processBannerAd's sequence: destroy, request, wait ten seconds, then show.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using System;

public class AdManager : MonoBehaviour {


    
    /// <summary>
    /// Slot index for the next show; it moves up only after a successful Show, and the closed
    /// handler resets it to 0 once it exceeds 4.
    /// </summary>
    public byte interOrder;
    public byte interstitialcounter;
    public InterstitialAd[] interads = new InterstitialAd[5];
    Database data;

    String[] interIdAndroid = { "YOUR_ANDROID_INTERSTITIAL_ID_1", "YOUR_ANDROID_INTERSTITIAL_ID_2", "YOUR_ANDROID_INTERSTITIAL_ID_3", "YOUR_ANDROID_INTERSTITIAL_ID_4", "YOUR_ANDROID_INTERSTITIAL_ID_5" };
    String[] interIdIOS =    { "YOUR_IOS_INTERSTITIAL_ID_1", "YOUR_IOS_INTERSTITIAL_ID_2", "YOUR_IOS_INTERSTITIAL_ID_3", "YOUR_IOS_INTERSTITIAL_ID_4", "YOUR_IOS_INTERSTITIAL_ID_5" };

    public byte[] adnum = new byte[5];
    /// <summary>
    /// The counter must exceed this, so it must reach 3, before LateUpdate tries a show.
    /// </summary>
    byte showRange = 2;

    String bannerAdNdroid = "YOUR_ANDROID_BANNER_ID";
    
    byte taxiCount;
    BannerView bannerAd;

        /// <summary>
        /// Selects the branch in showIntersitialAd: 1 gates on getIsOnline(), 2 gates on
        /// data.startedServer; Awake sets 1.
        /// </summary>
        public byte checkPlatform;
    void Awake()
    {
        checkPlatform = 1;
        
    }
    // Use this for initialization
    void Start () {

        // Every ad method except the coroutine wrappers dereferences data, so none should run
        // before Start.
        data = gameObject.GetComponent<Database>();

    }
    void LateUpdate()
    {
        // Example: a counter of 3 is greater than 2, so a show is attempted. The counter then
        // returns to 0 whether or not an ad was actually loaded.
        if (interstitialcounter > showRange)
        {
            showIntersitialAd();

            interstitialcounter = 0;
        }
    }
    public void showBannerAd()
    {
        if (checkPlatform == 1)
        {

            if (!data.getIsOnline())
            {
                return;
            }
            // bannerAd exists only after requestBannerAd ran while online.
            bannerAd.Show();
        }
    }
    public void requestBannerAd()
    {
        if (!data.getIsOnline()) { return ; }
        // Uses the Android banner ID at the top of the screen; processBannerAd calls
        // DestroyBannerAd first so the previous view is released.
        bannerAd = new BannerView(bannerAdNdroid, AdSize.Banner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().Build();
        bannerAd.LoadAd(request);
    }

    public void showIntersitialAd() {

       if (checkPlatform == 1)
        {
            // In this branch an ad is attempted only when getIsOnline() returns false.
            if (data.getIsOnline())
            {
                return;
            }

            // If the slot is not loaded, interOrder stays put, so the next call retries the same
            // slot.
            if (interads[interOrder].IsLoaded())
            {
                interads[interOrder].Show();
                interOrder++;
            }
            return;
        }
        else if (checkPlatform == 2)
        {
            if (data.startedServer)
            {
                return;
            }

            if (interads[interOrder].IsLoaded())
            {
                interads[interOrder].Show();
                interOrder++;
            }
           
            return;
        }
        

    }
    /// <summary>
    /// This loads slot order anew, destroying the ad it replaces. adnum flips from 0 to 1 on the
    /// first request for that index; every new ad gets the closed handler.
    /// </summary>
    public void requestInterstitialAD(byte order)
    {

        if (interads[order] != null) {
           // The old ad in this slot is destroyed before the reference is overwritten.
           interads[order].Destroy();
        }
        // Only the Android ID list is indexed, so order must be 0–4.
        interads[order] = new InterstitialAd(interIdAndroid[order]);
        AdRequest request = new AdRequest.Builder().Build();
        interads[order].LoadAd(request);

        if (adnum[order] == 0) {
           adnum[order]=1;

        }
        // The handler is attached to each new instance, once per load.
        interads[order].OnAdClosed += HandleInterstitialClosed;
    }

    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        // interOrder has already moved past the shown slot. Example: showing slot 1 sets it to 2,
        // and closing then reloads slot 2. After slot 4 it is 5, wraps to 0, and slot 0 reloads.
        if (interOrder > 4) { interOrder = 0; }
        requestInterstitialAD(interOrder);
    }

    public void ShowTimeLeftToShowAD()
    {
        StartCoroutine(showAdTimer());
    }
    IEnumerator showAdTimer() {
        // WaitForSeconds uses scaled game time.
        yield return new WaitForSeconds(3f);
        showIntersitialAd();
    }

    public IEnumerator processBannerAd()
    {
        DestroyBannerAd();
        requestBannerAd();
        // This must be run via StartCoroutine. The ten-second wait gives the load time before
        // Show.
        yield return new WaitForSeconds(10);
        showBannerAd();
    }

public void DestroyBannerAd()
{
        // The null check makes repeated calls harmless. Setting the field to null lets
        // showBannerAd's caller path detect that no banner exists.
        if (bannerAd != null)
        {
            bannerAd.Hide();
            bannerAd.Destroy();
            bannerAd = null;
        }
}
public void TaxiAdLogic() {

    taxiCount++;
    // The byte count shows an interstitial on every third call (3 > 2) and then resets.
    if (taxiCount > 2)
    {
        showIntersitialAd();
        taxiCount = 0;
    }
}
}
