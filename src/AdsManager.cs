/*
 * Ad facade for the game: it adds the Appodeal component to its own GameObject in Awake,
 * initializes it in Start, and gates each show behind SDK readiness and internet reachability,
 * plus the RemoveAds purchase for interstitials and banners. Banners follow scene loads, since
 * each loaded scene shows or hides the banner depending on its name. Successful interstitials
 * record their time in PlayerPrefs.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdsManager : Singleton<AdsManager>
{
    /// <summary>
    /// PlayerPrefs key holding the time of the last successful interstitial.
    /// </summary>
    const string m_keyLastSeen = "ads_last_seen";

    private AdsImplementation m_implementation;

    private void Awake()
    {
        // Added in Awake so the implementation exists before Start calls Initialize on it.
        this.m_implementation = this.gameObject.AddComponent<AdsAppodeal>();
    }

    public bool NoAdsIsPurchased
    {
        get { return Singleton<InAppManager>.Instance.IsInAppPurchased(eInAppType.RemoveAds); }
    }

    public DateTime AdsLastSeen
    {
        get {
            // With no stored value, DateTime.MinValue stands for never seen.
            if (!PlayerPrefs.HasKey(m_keyLastSeen))
                return DateTime.MinValue;
            string dateString = PlayerPrefs.GetString(m_keyLastSeen, string.Empty);
            return DateTime.Parse(dateString);
        }
        set { 
            // Stored as text from ToString and read back with DateTime.Parse; Save writes it out
            // at once instead of waiting for quit.
            PlayerPrefs.SetString(m_keyLastSeen, value.ToString());
            PlayerPrefs.Save();
        }
    }

    public bool InternetIsReachable
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }
    public bool InterstitialIsReady
    {
        get
        {
            return m_implementation != null && m_implementation.InterstitialIsReady && InterstitialAdsTimeIsOver;
        }
    }
    public bool RewardIsReady
    {
        get { return m_implementation != null && m_implementation.RewardIsReady; }
    }
    public bool BannerIsReady
    {
        get { return m_implementation != null && m_implementation.BannerIsReady; }
    }
    /// <summary>
    /// Currently returns true, so interstitial readiness depends only on the SDK.
    /// </summary>
    public bool InterstitialAdsTimeIsOver
    {
        get
        {
            return true;
        }
    }
    /// <summary>
    /// False in the loading scene and the main menu named here, true in any other scene.
    /// </summary>
    public bool BannerIsCanShow
    {
        get
        {
            return (!SceneManager.GetActiveScene().name.Equals("0_LoadScene") &&
                        !SceneManager.GetActiveScene().name.Equals("1_MainMenu"));
        }
    }

    private void Start()
    {
        m_implementation.Initialize();
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
    }

    /// <summary>
    /// Unity focus message; only regaining focus is passed on, and losing focus does nothing.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus)
            m_implementation.HasFocus();
    }

    void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Runs after every scene load; a purchased RemoveAds hides the banner even in scenes that
        // allow it.
        if (BannerIsCanShow && !NoAdsIsPurchased)
            ShowBanner();
        else
            HideBanner();
    }

    public void ShowInterstitial(Action<bool> callback = null)
    {
        Debug.Log("VIDEO ADS: show interstitial video!");
        // If any condition fails, the callback is answered at once with false.
        if (InterstitialIsReady && InternetIsReachable && !NoAdsIsPurchased)
        {
            m_implementation.ShowInterstitial((success) => {
                Debug.Log("VIDEO ADS: interstitial shown! success: " + success);
                if (success)
                    AdsLastSeen = DateTime.UtcNow;
                if (callback != null)
                    callback(success);
            });
        }
        else
        {
            Debug.Log("VIDEO ADS: video not available!");
            if (callback != null)
                callback(false);
        }
    }
    public void ShowRewardVideo(Action<bool> callback = null)
    {
        Debug.Log("VIDEO ADS: show reward video!");
        // Unlike interstitials, rewarded videos are still offered after RemoveAds has been bought.
        if (RewardIsReady && InternetIsReachable)
        {
            m_implementation.ShowReward((success) => {
                Debug.Log("VIDEO ADS: reward shown! success: " + success);
                if (callback != null)
                    callback(success);
            });
        }
        else
        {
            Debug.Log("VIDEO ADS: reward video not available!");
            if (callback != null)
                callback(false);
        }
    }

    public void InitBanner(bool purchased)
    {
        // Only ever shows the banner; in a scene that disallows banners, nothing is hidden here.
        if (purchased)
            return;
        if (BannerIsCanShow)
            ShowBanner();
    }

    public void ShowBanner()
    {
        Debug.Log("VIDEO ADS: show banner!");
        // Quietly does nothing when the banner is not loaded or the device is offline.
        if (!BannerIsReady || !InternetIsReachable)
            return;
        if (m_implementation != null)
            m_implementation.ShowBanner();
    }
    public void HideBanner()
    {
        Debug.Log("VIDEO ADS: hide banner!");
        if (m_implementation != null)
            m_implementation.HideBanner();
    }
}
