namespace GoogleMobileAds.Api {
    using System;

    using GoogleMobileAds.Common;

    /// <summary>
    /// This class is used to initialize the Mobile Ads SDK, allowing your app to display ads.
    /// </summary>
    public class MobileAds {
        /// <summary>
        /// The singleton client instance.
        /// </summary>
        private static readonly IMobileAdsClient client = GetMobileAdsClient();

        /// <summary>
        /// Looks up the factory by name in Assembly-CSharp and calls its static non-public
        /// MobileAdsInstance method. Renaming the type or method, moving it, or making the method
        /// public breaks this lookup. Runs once, when the static client field is initialised.
        /// </summary>
        private static IMobileAdsClient GetMobileAdsClient() {
            // Instantiate through reflection to avoid compiler errors when loading script in the
            // editor.
            Type clientFactory = Type.GetType(
                    "GoogleMobileAds.GoogleMobileAdsClientFactory,Assembly-CSharp");
            System.Reflection.MethodInfo clientInstanceMethod = clientFactory.GetMethod(
                "MobileAdsInstance",
                System.Reflection.BindingFlags.Static |
                System.Reflection.BindingFlags.NonPublic);
            return (IMobileAdsClient)clientInstanceMethod.Invoke(null, null);
        }

        /// <summary>
        /// Initializes the Google Mobile Ads SDK.
        /// </summary>
        /// <param name="appId"> The App ID for your app. </param>
        public static void Initialize(string appId) {
            // Forwards to the platform client built above.
            client.Initialize(appId);
        }
    }
}
