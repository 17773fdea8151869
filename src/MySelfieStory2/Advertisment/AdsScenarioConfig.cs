using System;

namespace RalmeNex.MySelfieStory2.Advertisment
{
    /// <summary>
    /// When interstitials may be shown: from a number of published selfies on, then at most once
    /// per delay.
    /// </summary>
    [Serializable]
    public class AdsScenarioConfig
    {
        public int startFromPublishedSelfiesCount;
        public float displayDelaySeconds;
    }
}
