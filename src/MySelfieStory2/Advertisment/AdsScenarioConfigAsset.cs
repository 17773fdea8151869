using UnityEngine;

namespace RalmeNex.MySelfieStory2.Advertisment
{
    /// <summary>
    /// Asset "AdsScenario" in Resources; Remote Config can replace its config.
    /// </summary>
    public class AdsScenarioConfigAsset : ScriptableObject
    {
        public AdsScenarioConfig config;
    }
}
