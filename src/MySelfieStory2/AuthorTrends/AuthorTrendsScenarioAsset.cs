/*
 * Unity asset wrapping the trends scenario so it can be loaded from Resources.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.AuthorTrends
{
    public class AuthorTrendsScenarioAsset : ScriptableObject
    {
        public AuthorTrendsScenario scenarioConfig;
    }
}
