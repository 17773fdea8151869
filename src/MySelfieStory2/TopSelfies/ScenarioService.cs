/*
 * Activates tops once their follower-growth threshold is met. The scenario is loaded once from a
 * Resources asset through RemoteConfigService and cached statically. UpdateTops maps the selfie to
 * its top id through ConfigService. It then asks DataService to activate each scenario item with
 * that id whose threshold is reached.
 */
using RalmeNex.RemoteConfig;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.TopSelfies
{
    public class ScenarioService
    {
        #region static variables

        private const string TOP_SCENARIO_ASSET_PATH = "TopSelfiesScenario";

        #endregion

        #region private variables

        private static TopSelfiesScenario topsScenario = null;

        #endregion

        #region properties

        private static TopSelfiesScenario TopsScenario
        {
            get
            {
                if (topsScenario == null)
                {
                    TopSelfiesScenarioAsset asset = Resources.Load<TopSelfiesScenarioAsset>(TOP_SCENARIO_ASSET_PATH);
                    topsScenario = RemoteConfigService.GetJsonObject(asset.name, asset.scenarioConfig);
                }
                return topsScenario;
            }
        }

        #endregion

        #region methods        

        public static void UpdateTops(string selfieId, float followersGrowth)
        {
            int topId = ConfigService.GetTopForSelfie(selfieId);
            foreach (TopSelfiesScenario.ScenarioItem top in TopsScenario.tops)
            {
                // The threshold is inclusive. For example, a necessaryFollowersGrowth of 0.5
                // activates at a growth of 0.5 but not at 0.49. Several matching items call
                // TryActivateTop once each.
                if (top.topId == topId && top.necessaryFollowersGrowth <= followersGrowth)
                {
                    DataService.TryActivateTop(top.topId);
                }
            }
        }

        #endregion
    }
}
