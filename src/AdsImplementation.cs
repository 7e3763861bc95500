/*
 * Contract for an ad provider: readiness checks, setup, interstitial and reward ads that report a
 * bool result, banner control and a focus hook.
 */
using System;
using UnityEngine;

public interface AdsImplementation
{
    string AppID { get; }
    bool InterstitialIsReady { get; }
    bool RewardIsReady { get; }
    bool BannerIsReady { get; }

    void Initialize();
    void ShowInterstitial(Action<bool> callback);
    void ShowReward(Action<bool> callback);
    void ShowBanner();
    void HideBanner();
    void HasFocus();
}
