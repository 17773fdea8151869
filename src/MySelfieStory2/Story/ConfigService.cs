/*
 * Supplies the story booster settings. StoryConfig is read once from a Resources asset, passed
 * with the asset's name to RemoteConfigService.GetJsonObject, and cached statically. The getters
 * read that cached object.
 */
using RalmeNex.MySelfieStory2.FollowerBoosters;
using RalmeNex.RemoteConfig;
using System;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.Story
{
    [Serializable]
    public class StoryConfig
    {
        public int durationHours;
        public FollowerBoosterId boosterId;
    }

    public class ConfigService : MonoBehaviour
    {
        private const string STORY_CONFIG_ASSET_PATH = "StoryConfig";

        private static StoryConfig storyConfig;
        public static StoryConfig StoryConfig
        {
            get
            {
                // The cache is only filled when the returned object is non-null. A null result is
                // looked up again on the next read.
                if(storyConfig == null)
                {
                    StoryConfigAsset storyConfigAsset = Resources.Load<StoryConfigAsset>(STORY_CONFIG_ASSET_PATH);
                    storyConfig = RemoteConfigService.GetJsonObject(storyConfigAsset.name, storyConfigAsset.config);
                }

                return storyConfig;
            }
        }

        public static FollowerBoosterId GetFollowersBoosterId()
        {
            return StoryConfig.boosterId;
        }

        public static int GetDurationSeconds()
        {
            // Converts hours to seconds, for example 24 hours gives 86400.
            return StoryConfig.durationHours * 3600;
        }

        public static int GetDurationHours()
        {
            return StoryConfig.durationHours;
        }
    }

}
