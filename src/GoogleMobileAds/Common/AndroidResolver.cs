/*
 * Declares ad library types: a loader client interface with failure and custom native events,
 * enums for the native ad type and user gender, and Appodeal listener interfaces for permission,
 * banner and non-skippable video callbacks. Only signatures are declared here; implementers supply
 * all behavior.
 */
using System;
using GoogleMobileAds.Api;
using AppodealAds.Unity.Common;

namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        void LoadAd(AdRequest request);
    }
}

namespace GoogleMobileAds.Api
{
    public enum NativeAdType
    {
        CustomTemplate,
    }

    public enum Gender
    {
        /// <summary>
        /// Gender values are fixed at 0 to 2, so stored or passed integers keep their meaning if
        /// members are reordered.
        /// </summary>
        Unknown = 0,
        Male = 1,
        Female = 2
    }
}

namespace AppodealAds.Unity.Common
{
    public interface IPermissionGrantedListener
    {
        void writeExternalStorageResponse(int result);
        void accessCoarseLocationResponse(int result);
    }
    
    public interface IBannerAdListener
    {
        void onBannerLoaded(bool isPrecache);
        void onBannerFailedToLoad();
        void onBannerShown();
        void onBannerClicked();
    }

    public interface INonSkippableVideoAdListener
    {
        void onNonSkippableVideoLoaded();
        void onNonSkippableVideoFailedToLoad();
        void onNonSkippableVideoShown();
        void onNonSkippableVideoFinished();
        void onNonSkippableVideoClosed(bool finished);
    }
}
