/*
 * Abstract base for mediation options: a dictionary of string extras, plus the Android and iOS
 * builder class names that each subclass must supply.
 */
namespace GoogleMobileAds.Api.Mediation
{
    using System.Collections.Generic;

    public abstract class MediationExtras
    {
        protected MediationExtras()
        {
        }

        public Dictionary<string, string> Extras { get; protected set; }

        public abstract string AndroidMediationExtraBuilderClassName { get; }

        public abstract string IOSMediationExtraBuilderClassName { get; }
    }
}
