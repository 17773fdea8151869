/*
 * Provides lookups over the timeline scenario, which holds two lists: photos and photos of you.
 * The scenario is loaded once from a Resources asset through RemoteConfigService.GetJsonObject and
 * cached statically. Every lookup is a linear scan that returns the first match, or null when
 * there is none. The list getters hand out the cached lists themselves, so a caller that modifies
 * one changes what every later lookup sees.
 */
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.RemoteConfig;
using System.Collections.Generic;
using UnityEngine;
using static RalmeNex.MySelfieStory2.Timeline.TimelineScenario;

namespace RalmeNex.MySelfieStory2.Timeline
{
    public class ConfigService
    {
        //Resources paths
        private const string TIMELINE_SCENARIO_ASSET_PATH = "TimelineScenario";

        //Cache
        private static TimelineScenario timelineScenario;
        private static TimelineScenario TimelineScenario
        {
            get
            {
                if (timelineScenario == null)
                {
                    TimelineScenarioAsset timelineScenarioConfigAsset = Resources.Load<TimelineScenarioAsset>(TIMELINE_SCENARIO_ASSET_PATH);
                    // The asset's name and its embedded scenario go to GetJsonObject. A non-null
                    // result stays cached for the rest of the run.
                    timelineScenario = RemoteConfigService.GetJsonObject(timelineScenarioConfigAsset.name, timelineScenarioConfigAsset.timelineScenario);
                }

                return timelineScenario;
            }
        }

        public static List<PhotoConfig> GetTimelinePhotos()
        {
            // Returns the cached list instance, not a copy.
            return TimelineScenario.photos;
        }

        public static List<PhotoOfYouConfig> GetTimelinePhotosOfYou()
        {
            return TimelineScenario.photosOfYou;
        }

        public static PhotoConfig GetTimelinePhotoConfig(int id)
        {
            // Scans in list order and returns the first config with this id, so later entries with
            // the same id are unreachable.
            foreach (PhotoConfig photoConfig in TimelineScenario.photos)
            {
                if (photoConfig.id == id)
                {
                    return photoConfig;
                }
            }

            // Null means the id is not in the scenario, and callers that dereference the result
            // must avoid this case.
            return null;
        }

        public static PhotoOfYouConfig GetTimelinePhotoOfYouConfig(int id)
        {
            foreach (PhotoOfYouConfig photoConfig in TimelineScenario.photosOfYou)
            {
                if (photoConfig.id == id)
                {
                    return photoConfig;
                }
            }

            return null;
        }

        /// <summary>
        /// Overload keyed by selfie id. It finds the first photo that shows that selfie.
        /// </summary>
        public static PhotoConfig GetTimelinePhotoConfig(string selfieId)
        {
            foreach (PhotoConfig photoConfig in TimelineScenario.photos)
            {
                if (photoConfig.selfieId == selfieId)
                {
                    return photoConfig;
                }
            }

            return null;
        }

        public static PhotoOfYouConfig GetTimelinePhotoOfYouConfig(string selfieId)
        {
            foreach (PhotoOfYouConfig photoConfig in TimelineScenario.photosOfYou)
            {
                if (photoConfig.selfieId == selfieId)
                {
                    return photoConfig;
                }
            }

            return null;
        }

        /// <summary>
        /// Collects every photo whose threshold is at or below the count, in list order. For
        /// example, thresholds 0, 100 and 500 with 100 followers give the ids of the first two.
        /// </summary>
        public static List<int> GetAvailablePhotoIds(int followersCount)
        {
            List<int> ids = new List<int>();
            foreach (PhotoConfig photoConfig in TimelineScenario.photos)
            {
                if (photoConfig.followersCount <= followersCount)
                {
                    ids.Add(photoConfig.id);
                }
            }

            return ids;
        }

        /// <summary>
        /// Same scan as GetTimelinePhotoConfig(int), but it returns only the selfie id, or null
        /// when the id is unknown.
        /// </summary>
        public static string GetPhotoContentId(int id)
        {
            foreach (PhotoConfig photoConfig in TimelineScenario.photos)
            {
                if (photoConfig.id == id)
                {
                    return photoConfig.selfieId;
                }
            }

            return null;
        }

        /// <summary>
        /// Photo-of-you counterpart of GetPhotoContentId.
        /// </summary>
        public static string GetPhotoOfYouContentId(int id)
        {
            foreach (PhotoOfYouConfig photoConfig in TimelineScenario.photosOfYou)
            {
                if (photoConfig.id == id)
                {
                    return photoConfig.selfieId;
                }
            }

            return null;
        }
    }
}
