/*
 * Scans every timeline photo and photo-of-you selfie and sorts each into help categories: no
 * likes, no golden like, no hashtags, few hashtags and few comments. One selfie is drawn at random
 * from each non-empty category, and then one of those candidates is drawn at random. Each
 * non-empty category therefore has an equal chance whatever its size. Returns null when no selfie
 * qualifies.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeNex.MySelfieStory2.Hashtags;
using RalmeNex.MySelfieStory2.ProfileStatistic;
using RalmeNex.MySelfieStory2.Timeline;
using RalmeNex.MySelfieStory2.Selfies;
using UnityEngine;


namespace RalmeNex.MySelfieStory2.FlyBonuses
{
    public class HelpersScenario
    {
        /// <summary>
        /// Pairs a selfie id with the reason help is offered; both values are fixed at
        /// construction.
        /// </summary>
        public class FlyBonusHelper
        {
            public enum HelpType
            {
                NoLikes,
                NoGoldenLike,
                NoHashtags,
                FewHashtags,
                FewComments,
            }

            public FlyBonusHelper(string selfieId, HelpType type)
            {
                SelfieId = selfieId;
                HelperType = type;
            }

            public string SelfieId { get; private set; }
            public HelpType HelperType { get; private set; }
        }

        /// <summary>
        /// Inclusive upper bounds: 1 to 3 hashtags counts as few hashtags, and 0 to 3 comments with
        /// a non-zero rating counts as few comments.
        /// </summary>
        private const int FEW_HASHTAGS_COUNT = 3;
        private const int FEW_COMMENTS_COUNT = 3;

        public static FlyBonusHelper GetHelper()
        {
            List<string> flyBonusSuitableSelfies = Timeline.DataService.GetPhotoContentIds();
            flyBonusSuitableSelfies.AddRange(Timeline.DataService.GetPhotoOfYouContentIds());

            List<string> noLikes = new List<string>();
            List<string> noGoldenLike = new List<string>();
            List<string> noHashtags = new List<string>();
            List<string> fewHashtags = new List<string>();
            List<string> fewComments = new List<string>();

            // Computed once before the loop; used to count how many of a selfie's available
            // hashtags the player has unlocked.
            List<int> unlockedPacks = Hashtags.DataService.GetUnlockedHashtagPackIds();
            List<HashtagId> unlockedHashtags = Hashtags.ConfigService.GetHashtags(unlockedPacks);

            foreach (var selfieId in flyBonusSuitableSelfies)
            {
                var selfieData = Selfies.DataService.GetSelfieData(selfieId);
                var rating = Selfies.DataService.GetRatingForSelfieData(selfieData);
                var hashtagsCount = selfieData.hashtags.Count;
                var commentsCount = selfieData.comments.Count;

                // Rating 0 goes to noLikes, 1 or 2 to noGoldenLike; a rating of 3 or more joins
                // neither list.
                if (rating == 0)
                {
                    noLikes.Add(selfieData.id);
                }
                else if (rating < 3)
                {
                    noGoldenLike.Add(selfieData.id);
                }

                // A selfie without hashtags qualifies only if its views growth is also zero.
                if (hashtagsCount == 0)
                {
                    var selfieStat = ProfileStatistic.DataService.GetSelfieStat(selfieData.id);
                    if (selfieStat.viewsGrowth == 0)
                    {
                        noHashtags.Add(selfieData.id);
                    }
                }
                else if (hashtagsCount <= FEW_HASHTAGS_COUNT)
                {
                    // If more available hashtags are unlocked than are already set, more could be
                    // added. Example: 2 set and 4 unlocked available gives 4 > 2, so the selfie is
                    // listed.
                    var availableHashtags = Selfies.ConfigService.GetAvailableHashtagsForSelfie(selfieData.id);
                    var similarHashtagCount = 0;
                    foreach (var availableHashtag in availableHashtags)
                    {
                        if (unlockedHashtags.Contains(availableHashtag))
                        {
                            similarHashtagCount++;
                        }
                    }

                    if (similarHashtagCount > hashtagsCount)
                    {
                        fewHashtags.Add(selfieData.id);
                    }
                }

                // This check is independent of the like and hashtag checks, so one selfie can land
                // in up to three lists; it never joins noLikes and fewComments together because
                // both need rating > 0 here.
                if (rating > 0 && commentsCount <= FEW_COMMENTS_COUNT)
                {
                    fewComments.Add(selfieData.id);
                }
            }

            List<FlyBonusHelper> resultHelpers = new List<FlyBonusHelper>();
            if (noLikes.Count > 0)
            {
                // Random.Range with int arguments excludes the upper bound, so any index from 0 to
                // Count - 1 can be chosen.
                FlyBonusHelper helper = new FlyBonusHelper(noLikes[Random.Range(0, noLikes.Count)],
                    FlyBonusHelper.HelpType.NoLikes);
                resultHelpers.Add(helper);
            }
            if (noGoldenLike.Count > 0)
            {
                FlyBonusHelper helper = new FlyBonusHelper(noGoldenLike[Random.Range(0, noGoldenLike.Count)],
                    FlyBonusHelper.HelpType.NoGoldenLike);
                resultHelpers.Add(helper);
            }
            if (noHashtags.Count > 0)
            {
                FlyBonusHelper helper = new FlyBonusHelper(noHashtags[Random.Range(0, noHashtags.Count)],
                    FlyBonusHelper.HelpType.NoHashtags);
                resultHelpers.Add(helper);
            }
            if (fewHashtags.Count > 0)
            {
                FlyBonusHelper helper = new FlyBonusHelper(fewHashtags[Random.Range(0, fewHashtags.Count)],
                    FlyBonusHelper.HelpType.FewHashtags);
                resultHelpers.Add(helper);
            }
            if (fewComments.Count > 0)
            {
                FlyBonusHelper helper = new FlyBonusHelper(fewComments[Random.Range(0, fewComments.Count)],
                    FlyBonusHelper.HelpType.FewComments);
                resultHelpers.Add(helper);
            }

            // Example of the two-stage pick: a category with ten selfies and one with a single
            // selfie each win half the time.
            if (resultHelpers.Count > 0)
            {
                return resultHelpers[Random.Range(0, resultHelpers.Count)];
            }

            return null;
        }
    }
}
