/*
 * Decides whether an interstitial ad may be shown, through a lazily created single instance that
 * the static members forward to. The configuration comes from a Resources asset, passed with its
 * name to the remote config service. Showing is allowed once the published selfie count reaches
 * the configured threshold and a delay has passed since the last registered impression. The delay
 * is the configured base scaled by a user ratio.
 */
using System;
using RalmeNex.RemoteConfig;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.Advertisment
{
    public class AdsScenario
    {
        public const string configAssetName = "AdsScenario";
        private static AdsScenario instance;

        private long lastAdsShowTime;
        private long interstitialAdsDisplayDelayTicks;
        private AdsScenarioConfig config;

        private AdsScenario()
        {
            var configAsset = Resources.Load<AdsScenarioConfigAsset>(configAssetName);
            config = RemoteConfigService.GetJsonObject(configAsset.name, configAsset.config);
            // Starting the clock at creation makes the first interstitial wait the full delay even
            // before any impression is registered.
            lastAdsShowTime = DateTime.UtcNow.Ticks;
            // Ratio 0 gives exactly the configured base delay.
            UpdateInterstitialDelayWithLessRatio(0);
        }

        private static AdsScenario Instance
        {
            get
            {
                if (instance == null)
                {                    
                    instance = new AdsScenario();   
                }
                return instance;
            }
        }

        public static bool IsInterstitialAdsAvailable
        {
            get { return Instance.IsInterstitialAvailable; }
        }

        /// <summary>
        /// Register new advertisment was shown
        /// </summary>
        public static void RegisterAdsImpression()
        {
            Instance.RegisterAdvertismentImpression();
        }

        /// <summary>
        /// Unlock interstitial ads on published selfies count
        /// </summary>
        public static void SetPublishedSelfiesCount(int count)
        {
            Instance.PublishedSelfiesCount = count;
        }

        /// <summary>
        /// Slow down interstitials ads with user less ratio value
        /// </summary>
        public static void SetLessInterstitialAds(float ratio)
        {
            Instance.UpdateInterstitialDelayWithLessRatio(ratio);
        }

        public bool IsInterstitialAvailable
        {
            get
            {
                // The selfie threshold is checked before the timer, so the timer is never
                // consulted until it is met.
                if (PublishedSelfiesCount < config.startFromPublishedSelfiesCount)
                {
                    return false;
                }
               
                var now = DateTime.UtcNow.Ticks;
                return now >= InterstitialShowTime;
            }
        }

        public int PublishedSelfiesCount { get; private set; }

        private long InterstitialShowTime
        {
            // A negative delay marks interstitials as disabled; long.MaxValue is a time that now
            // never reaches.
            get { return interstitialAdsDisplayDelayTicks < 0 ? long.MaxValue : lastAdsShowTime + interstitialAdsDisplayDelayTicks; }
        }

        public void RegisterAdvertismentImpression()
        {
            lastAdsShowTime = DateTime.UtcNow.Ticks;
        }

        public void UpdateInterstitialDelayWithLessRatio(float ratio)
        {            
            if (ratio >= 1f)
            {
                interstitialAdsDisplayDelayTicks = -1;
            }
            else
            {
                // Example: ratio 0.5 gives less = 2, so a 30 second base becomes 60 seconds; a
                // negative ratio shortens the delay.
                var less = 1f / (1f - ratio);
                var delayTimeInSeconds = less * config.displayDelaySeconds;
                // The delay is rounded to whole seconds before conversion to ticks.
                interstitialAdsDisplayDelayTicks = TimeSpan.TicksPerSecond * Mathf.RoundToInt(delayTimeInSeconds);
            }           
        }
    }
}
