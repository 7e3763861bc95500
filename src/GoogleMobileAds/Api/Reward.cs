/*
 * Event data for a reward that holds its type and numeric amount.
 */
namespace GoogleMobileAds.Api
{
    using System;

    public class Reward : EventArgs
    {
        public string Type { get; set; }

        public double Amount { get; set; }
    }
}
