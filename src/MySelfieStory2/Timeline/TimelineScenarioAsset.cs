/*
 * ScriptableObject that holds the built-in timeline scenario. The timeline config service loads
 * this asset from Resources and passes its name and the scenario to
 * RemoteConfigService.GetJsonObject.
 */
using UnityEngine;
using RalmeNex.Shop;
using RalmeNex.MySelfieStory2.Shop;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.MySelfieStory2.Wallet;

namespace RalmeNex.MySelfieStory2.Timeline
{
    public class TimelineScenarioAsset : ScriptableObject
    {
        private readonly float[] rates = {0.5f, 0.51f, 0.51f, 0.52f, 0.52f, 0.53f, 0.54f, 0.55f, 0.58f, 0.6f, 0.63f, 0.65f, 0.68f, 0.7f, 0.73f, 0.8f, 0.83f, 0.85f, 0.9f, 0.95f, 1f, 1.05f, 1.1f, 1.2f, 1.3f, 1.4f, 1.5f, 1.6f, 1.7f, 1.85f, 2f, 2.15f, 2.3f, 2.5f, 2.75f, 3f, 3.25f, 3.5f, 4f, 4.25f, 4.5f, 5f, 5.5f, 6f, 6.5f, 7.5f, 8f, 9f, 9.5f, 10f, 11f, 13f, 14f, 15f, 17f, 19f, 20f, 23f, 25f, 28f, 30f, 33f, 38f, 40f, 45f, 50f, 55f, 60f, 65f, 75f, 80f, 90f, 100f, 110f, 120f, 130f, 150f, 160f, 180f, 200f, 220f, 250f, 275f, 300f, 325f, 350f, 400f, 450f, 500f, 550f, 600f, 650f, 700f, 800f, 900f, 1000f, 1100f, 1200f, 1300f, 1400f, 1500f, 1700f, 2000f, 2300f, 2500f, 2600f, 3000f, 3200f, 3500f, 3800f, 4000f, 4500f, 5000f, 5500f, 6000f, 7000f, 8000f, 8500f, 9000f, 10000f};


        /// <summary>
        /// Serialized default scenario. The config service caches whatever GetJsonObject returns
        /// for it, and every photo lookup reads that cached result rather than this field.
        /// </summary>
        public TimelineScenario timelineScenario;
    }
}
