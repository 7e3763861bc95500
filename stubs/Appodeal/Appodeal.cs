// Stand-in for the Appodeal ad network SDK (an ad service). Not Appodeal: after initialize the asked
// ad types count as loaded and the listeners hear it; an interstitial is shown then closed, a
// rewarded video is shown, finished and closed; banner show and hide are reported on the console.
using System;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded(bool isPrecache);
        void onInterstitialFailedToLoad();
        void onInterstitialShown();
        void onInterstitialClosed();
        void onInterstitialClicked();
    }

    public interface IRewardedVideoAdListener
    {
        void onRewardedVideoLoaded();
        void onRewardedVideoFailedToLoad();
        void onRewardedVideoShown();
        void onRewardedVideoFinished(int amount, string name);
        void onRewardedVideoClosed(bool finished);
    }

    public interface IAppodealAdsClient
    {
        void initialize(string appKey, int adTypes);
        bool isLoaded(int adTypes);
        bool show(int adTypes);
        void hide(int adTypes);
        void setInterstitialCallbacks(IInterstitialAdListener listener);
        void setBannerCallbacks(IBannerAdListener listener);
        void setRewardedVideoCallbacks(IRewardedVideoAdListener listener);
    }
}

namespace AppodealAds.Unity.Android
{
    public class AndroidAppodealClient : IAppodealAdsClient
    {
        private int m_loaded;
        private IInterstitialAdListener m_interstitial;
        private IBannerAdListener m_banner;
        private IRewardedVideoAdListener m_rewarded;

        public void initialize(string appKey, int adTypes)
        {
            Console.WriteLine("[Appodeal] initialize " + appKey);
            m_loaded |= adTypes;
        }

        public bool isLoaded(int adTypes) { return (m_loaded & adTypes) != 0; }

        public void setInterstitialCallbacks(IInterstitialAdListener listener)
        {
            m_interstitial = listener;
            if (isLoaded(Api.Appodeal.INTERSTITIAL)) listener.onInterstitialLoaded(false);
        }

        public void setBannerCallbacks(IBannerAdListener listener)
        {
            m_banner = listener;
            if (isLoaded(Api.Appodeal.BANNER)) listener.onBannerLoaded(false);
        }

        public void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            m_rewarded = listener;
            if (isLoaded(Api.Appodeal.REWARDED_VIDEO)) listener.onRewardedVideoLoaded();
        }

        public bool show(int adTypes)
        {
            if (!isLoaded(adTypes)) return false;
            if ((adTypes & Api.Appodeal.INTERSTITIAL) != 0)
            {
                Console.WriteLine("[Appodeal] interstitial shown");
                m_interstitial?.onInterstitialShown();
                m_interstitial?.onInterstitialClosed();
            }
            else if ((adTypes & Api.Appodeal.REWARDED_VIDEO) != 0)
            {
                Console.WriteLine("[Appodeal] rewarded video shown");
                m_rewarded?.onRewardedVideoShown();
                m_rewarded?.onRewardedVideoFinished(1, "reward");
                m_rewarded?.onRewardedVideoClosed(true);
            }
            else
            {
                Console.WriteLine("[Appodeal] banner shown");
                m_banner?.onBannerShown();
            }
            return true;
        }

        /// <summary>
        /// adTypes is ignored and no listener is told.
        /// </summary>
        public void hide(int adTypes) { Console.WriteLine("[Appodeal] banner hidden"); }
    }
}

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public enum LogLevel { None, Debug }

        public const int INTERSTITIAL = 1;
        public const int BANNER = 2;
        public const int BANNER_BOTTOM = 4;
        public const int REWARDED_VIDEO = 8;

        private static IAppodealAdsClient s_client;

        private static IAppodealAdsClient Client
        {
            get { return s_client ?? (s_client = AppodealAdsClientFactory.GetAppodealAdsClient()); }
        }

        public static void initialize(string appKey, int adTypes) { Client.initialize(appKey, adTypes); }
        public static bool isLoaded(int adTypes) { return Client.isLoaded(adTypes); }
        /// <summary>
        /// BANNER_BOTTOM is turned into BANNER here, so a bottom banner shows only if BANNER was
        /// initialized, and no placement is passed on.
        /// </summary>
        public static bool show(int adTypes) { return Client.show(adTypes == BANNER_BOTTOM ? BANNER : adTypes); }
        public static void hide(int adTypes) { Client.hide(adTypes); }
        public static void onResume() { }
        /// <summary>
        /// setTesting, setSmartBanners and setLogLevel ignore their argument here, while the
        /// Appodeal plugin passes these settings on to its native SDK.
        /// </summary>
        public static void setTesting(bool testing) { }
        public static void setSmartBanners(bool smartBanners) { }
        public static void setLogLevel(LogLevel level) { }
        public static void setInterstitialCallbacks(IInterstitialAdListener listener) { Client.setInterstitialCallbacks(listener); }
        public static void setBannerCallbacks(IBannerAdListener listener) { Client.setBannerCallbacks(listener); }
        public static void setRewardedVideoCallbacks(IRewardedVideoAdListener listener) { Client.setRewardedVideoCallbacks(listener); }
    }
}
