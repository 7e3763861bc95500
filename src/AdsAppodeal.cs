/*
 * Wraps the Appodeal SDK for interstitial, banner and rewarded video ads, and is also its own
 * listener for the SDK's callbacks. A show request starts a coroutine that creates a shared
 * response object, then asks the SDK to show the ad. The SDK's close and finish callbacks mark
 * that object, and the coroutine polls it at the end of each frame, handing the result to the
 * caller once the ad has closed. Initialize must run before any show, because it both starts the
 * SDK and registers this instance for the callbacks that end each wait.
 */
using System.Collections;
using System.Collections.Generic;
using AppodealAds.Unity.Api;
using UnityEngine;
using AppodealAds.Unity.Common;

public class AdsAppodeal : MonoBehaviour, AdsImplementation, IInterstitialAdListener, IBannerAdListener, IRewardedVideoAdListener
{
    /// <summary>
    /// Response of the show currently waiting; the SDK callbacks write into it and do nothing while
    /// it is null.
    /// </summary>
    private ResponseAds m_responseAds;
    /// <summary>
    /// One cached yield instruction reused by every polling loop, so waiting does not allocate a
    /// new object each frame.
    /// </summary>
    private WaitForEndOfFrame m_waitForEndFrameCoroutine = new WaitForEndOfFrame();

    /// <summary>
    /// Queried before each interstitial show, here and by AdsManager; every query writes a log
    /// line.
    /// </summary>
    public bool InterstitialIsReady
    {
        get
        {
            bool isReady = Appodeal.isLoaded(Appodeal.INTERSTITIAL);
            Debug.Log("APPODEAL: Interstitial is ready: " + isReady);
            return isReady;
        }
    }
    public bool RewardIsReady
    {
        get
        {
            bool isReady = Appodeal.isLoaded(Appodeal.REWARDED_VIDEO);
            Debug.Log("APPODEAL: reward is ready: " + isReady);
            return isReady;
        }
    }
    public bool BannerIsReady
    {
        get { return Appodeal.isLoaded(Appodeal.BANNER); }
    }
    /// <summary>
    /// Read from the loaded game data on each access; Initialize passes it to the SDK.
    /// </summary>
    public string AppID
    {
        get { return Singleton<DataLoader>.Instance.GarlevanData.APPODEAL_ADS_APP_ID_ANDROID; }
    }

    /// <summary>
    /// Called by AdsManager when the application regains focus, so the SDK is told the app has
    /// resumed.
    /// </summary>
    public void HasFocus()
    {
        Appodeal.onResume();
    }

    public void Initialize()
    {
        // Testing mode and verbose logging follow whether this is a debug build; release builds
        // set the log level to none.
        Appodeal.setTesting(Debug.isDebugBuild);
        Appodeal.setLogLevel(Debug.isDebugBuild ? Appodeal.LogLevel.Debug : Appodeal.LogLevel.None);
        Appodeal.setSmartBanners(true);
        // The three ad types are OR-ed into one bit mask, so all of them are initialized in a
        // single call.
        Appodeal.initialize(AppID, Appodeal.INTERSTITIAL | Appodeal.BANNER | Appodeal.REWARDED_VIDEO);
        // This instance listens for all three types; without these registrations the close
        // callbacks would not reach it and a show coroutine would wait forever.
        Appodeal.setInterstitialCallbacks(this);
        Appodeal.setBannerCallbacks(this);
        Appodeal.setRewardedVideoCallbacks(this);
    }

    public void ShowInterstitial(System.Action<bool> callback)
    {
        Debug.Log("APPODEAL Ads: Show Interstitial");
        // When nothing is loaded, the callback is answered at once with false and no coroutine is
        // started.
        if (InterstitialIsReady)
        {
            // StartCoroutine runs the body up to its first yield before returning, which is what
            // puts the response object in place before show is called.
            StartCoroutine(WaitAdsResponseCoroutine(callback));
            Appodeal.show(Appodeal.INTERSTITIAL);
        }
        else
            if (callback != null)
                callback(false);
    }

    public void ShowReward(System.Action<bool> callback)
    {
        Debug.Log("APPODEAL Ads: Show reward");
        if (RewardIsReady)
        {
            StartCoroutine(WaitAdsResponseCoroutine(callback));
            Appodeal.show(Appodeal.REWARDED_VIDEO);
        }
        else
            if (callback != null)
                callback(false);
    }


    /// <summary>
    /// Resolves one show by waiting, frame by frame, until a close callback sets closed, then
    /// passing Success to the callback. If no close callback ever arrives, the loop never ends and
    /// the callback is never called.
    /// </summary>
    private IEnumerator WaitAdsResponseCoroutine(System.Action<bool> callback)
    {
        // This is created before Appodeal.show is called, so a close callback that fires at once
        // still finds an object to mark. Each coroutine keeps its own, so it reads its own result.
        ResponseAds response = m_responseAds = new ResponseAds();
        while (!response.closed)
        {
            yield return m_waitForEndFrameCoroutine;
        }
        if (callback != null)
        {
            Debug.Log("APPODEAL Ads: Ads Response Success: " + response.Success);
            // Example: a rewarded video closed early ends with closed true and finished false, so
            // false is passed.
            callback(response.Success);
        }

        // Cleared so that late SDK callbacks with no pending show are ignored by the null checks;
        // a later show's object is left in place.
        if (m_responseAds == response)
            m_responseAds = null;
    }

    public void ShowBanner()
    {
        Debug.Log("APPODEAL Ads: Show Banner!");
        // Shown anchored at the bottom of the screen; hiding uses the general banner type.
        Appodeal.show(Appodeal.BANNER_BOTTOM);
    }
    public void HideBanner()
    {
        Debug.Log("APPODEAL Ads: Hide Banner!");
        Appodeal.hide(Appodeal.BANNER);
    }

    #region INTERSTITIAL_CALLBACKS

    public void onInterstitialLoaded(bool isPrecache)
    {
        Debug.Log("APPODEAL Ads: Interstitial Loaded!");
    }
    public void onInterstitialFailedToLoad()
    {
        Debug.Log("APPODEAL Ads: Interstitial Failed To Load!");
    }
    public void onInterstitialShown()
    {
        Debug.Log("APPODEAL Ads: Interstitial Shown!");
    }
    /// <summary>
    /// An interstitial has no reward step, so closing also counts as finishing and the show reports
    /// success.
    /// </summary>
    public void onInterstitialClosed()
    {
        Debug.Log("APPODEAL Ads: Interstitial Closed!");
        if (m_responseAds != null)
        {
            m_responseAds.closed = true;
            m_responseAds.finished = true;
        }
    }
    public void onInterstitialClicked()
    {
        Debug.Log("APPODEAL Ads: Interstitial Clicked!");
    }
    #endregion
    #region BANNER_CALLBACKS

    public void onBannerLoaded(bool isPrecache)
    {
        Debug.Log("APPODEAL Ads: Banner loaded!");
    }
    public void onBannerFailedToLoad()
    {
        Debug.Log("APPODEAL Ads: Banner failed to load!");
    }
    public void onBannerShown()
    {
        Debug.Log("APPODEAL Ads: Banner shown!");
    }
    public void onBannerClicked()
    {
        Debug.Log("APPODEAL Ads: Banner clicked!");
    }
    #endregion
    #region REWARDED_VIDEO_CALLBACKS

    public void onRewardedVideoLoaded()
    {
        Debug.Log("APPODEAL Ads: reward loaded!");
    }
    public void onRewardedVideoFailedToLoad()
    {
        Debug.Log("APPODEAL Ads: reward fialed to load!");
    }
    public void onRewardedVideoShown()
    {
        Debug.Log("APPODEAL Ads: reward shown!");
    }
    /// <summary>
    /// Marks the reward as earned but does not end the wait; that still needs the close callback.
    /// </summary>
    public void onRewardedVideoFinished(int amount, string name)
    {
        Debug.Log("APPODEAL Ads: reward finished!");
        if (m_responseAds != null)
        {
            m_responseAds.finished = true;
        }
    }
    /// <summary>
    /// Overwrites finished with the SDK's flag, so a close reporting false after
    /// onRewardedVideoFinished still yields a failed result.
    /// </summary>
    public void onRewardedVideoClosed(bool finished)
    {
        Debug.Log("APPODEAL Ads: reward closed! " + finished);
        if (m_responseAds != null)
        {
            m_responseAds.closed = true;
            m_responseAds.finished = finished;
        }
      
    }

    #endregion
    /// <summary>
    /// Result of a single show; Success is true only when the ad was closed and also counted as
    /// finished.
    /// </summary>
    private class ResponseAds
    {
        public bool closed;
        public bool finished;
        public bool Success
        {
            get
            {
                return closed && finished;
            }
        }
    }
}
