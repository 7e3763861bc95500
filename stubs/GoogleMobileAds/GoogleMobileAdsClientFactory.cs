// Stand-in for the Google Mobile Ads plugin's platform side (an ad service): the client factory
// that MobileAds finds by reflection, and a client that reports Initialize on the console.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Common
{
    public interface IMobileAdsClient
    {
        void Initialize(string appId);
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest { }
    public class CustomNativeTemplateAd { }
}

namespace GoogleMobileAds
{
    public class GoogleMobileAdsClientFactory
    {
        private sealed class Client : IMobileAdsClient
        {
            public void Initialize(string appId) { Console.WriteLine("[GoogleMobileAds] initialize " + appId); }
        }

        internal static IMobileAdsClient MobileAdsInstance() { return new Client(); }
    }
}
