/*
 * Event data that passes a custom native template ad to handlers.
 */
namespace GoogleMobileAds.Api
{
    using System;

    public class CustomNativeEventArgs : EventArgs
    {
        public CustomNativeTemplateAd nativeAd { get; set; }
    }
}
