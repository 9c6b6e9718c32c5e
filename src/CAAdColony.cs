/*
 * Wraps an appnext Interstitial as an AdNetwork. initialize builds it from appKey, hooks its
 * callbacks and starts a load. The load and error callbacks set a single availability flag and
 * report to ConsoliAds.Instance, and showAd and IsAdAvailable read that flag. Each showAd call
 * requests the next load, and closing an ad is reported as shown.
 */
using UnityEngine;
using appnext;

internal class CAAdColony:AdNetwork
{
    
    //// INTERSTITIAL ////
    private Interstitial interstitial;
    /// <summary>
    /// Only onAdLoaded sets this to true; an error or a successful show clears it.
    /// </summary>
    private bool isAvailableAppnext = false;

    public CAAdColony():base()
    {
        
    }
    
    public override void initialize (string gameObjectName, string uniqueDeviceID)
    {
        
        try
        {
            // Handlers are attached before the first load request so that its result reaches
            // onAdLoaded or onFailAd.
            interstitial = new Interstitial(this.appKey);
            interstitial.onAdClosedDelegate += onAdClosed;
            interstitial.onAdLoadedDelegate += onAdLoaded;
            interstitial.onAdErrorDelegate += onFailAd;
            interstitial.loadAd();
        }
        catch (System.Exception e)
        {
            // Failures are only logged, so interstitial can stay null; later calls then throw
            // inside their own try blocks and return false.
            log(e.ToString());
        }
    }

    // Utility method for logging
    public void log(string msg)
    {
        Debug.Log(msg);
    }

    public void onAdLoaded(appnext.Ad ad)
    {
        try
        {
            isAvailableAppnext = true;
            ConsoliAds.Instance.onAdRequested(type);
            log("onAdLoaded AppNext");
        }
        catch (System.Exception e)
        {
            this.log(e.ToString());
        }
    }

    public void onFailAd(appnext.Ad ad, string error)
    {
        try
        {
            isAvailableAppnext = false;
            ConsoliAds.Instance.onAdRequestFailed(type);
            log("onAdError AppNext");
        }
        catch (System.Exception e)
        {
            this.log(e.ToString());
        }
    }

    public override bool showAd(int sceneID)
    {
        try
        {
            if(isAvailableAppnext == true)
            {
                interstitial.showAd();
                // Clearing the flag stops a second showAd from reusing this ad until a fresh
                // onAdLoaded arrives.
                isAvailableAppnext = false;
                interstitial.loadAd();
                log("ShowingAd AppNext");
                return true;
            }
            else
            {
                log("Ad Failed to Show AppNext");
                // Even when nothing is ready, a load is requested so a later call can succeed.
                interstitial.loadAd();
            }

            return false;
        }
        catch (System.Exception e)
        {
            log(e.ToString());
            return false;
        }
    }

    public override bool IsAdAvailable(int sceneID)
    {
        log("IsAdAvailable AppNext");
        return this.isAvailableAppnext;
    }

    ///interstitial APIs///
    private void onAdClosed(appnext.Ad ad)
    {
        try
        {
            this.log("onAdClosed AppNext");
            // Closing is reported as a shown video, separate from the request result callbacks.
            ConsoliAds.Instance.onVideoAdShown(type);
        }
        catch (System.Exception e)
        {
            this.log(e.ToString());
        }
    }

}
