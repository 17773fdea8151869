/*
 * Tracks achievement progress by feeding counts from several game data services into Achievement
 * objects grouped by type. Initialize seeds each type from its current total and then subscribes
 * to the matching change events, so it must run once after those services hold data. Calling it
 * again would add a second set of subscriptions and raise the incremental counters a second time.
 * Counts reach achievements in three ways: as absolute values (followers, golden likes), as deltas
 * (comments, hashtags, promotions, trends, 10X boosters, social logins), or as a delta filtered by
 * content id (best photo).
 */
using System;
using System.Collections.Generic;
using RalmeNex;
using RalmeNex.MySelfieStory2.FollowerBoosters;
using RalmeNex.MySelfieStory2.HashtagTrends;
using RalmeNex.MySelfieStory2.ProfileStatistic;
using RalmeNex.MySelfieStory2.Promotions;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.MySelfieStory2.TopSelfies;
using RalmeNex.Social;
using SelfieData = RalmeNex.MySelfieStory2.Selfies.SelfieData;

namespace RalmeNex.MySelfieStory2.Achievements {
    public class AchievementsManager : IAuthDelegate {

        private static AchievementsManager instance;

        /// <summary>
        /// Achievements keyed by type. A type with no configured ids has no key, and updates for
        /// that type are ignored by the lookups below.
        /// </summary>
        private Dictionary<AchievementType, List<Achievement>> achievements = new Dictionary<AchievementType, List<Achievement>> ();

        /// <summary>
        /// Builds one Achievement per configured id and groups them by the type each one reports.
        /// Ids of the same type share one list, kept in configuration order.
        /// </summary>
        private AchievementsManager () {
            List<int> achievementIds = ConfigService.GetAchievementIds ();

            foreach (int id in achievementIds) {
                Achievement achievement = new Achievement (id);

                if (achievements.ContainsKey (achievement.Type)) {
                    achievements [achievement.Type].Add (achievement);
                } else {
                    achievements.Add (achievement.Type, new List<Achievement> { achievement });
                }
            }
        }

        private static AchievementsManager Instance {
            get {
                if (instance == null) {
                    instance = new AchievementsManager ();
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns a fresh flattened list of all achievements, in dictionary enumeration order.
        /// Changing the returned list does not change the grouping, but the Achievement objects
        /// themselves are shared.
        /// </summary>
        public static List<Achievement> AchievementList {
            get {
                List<Achievement> result = new List<Achievement> ();

                foreach (List<Achievement> list in Instance.achievements.Values) {
                    result.AddRange (list);
                }

                return result;
            }
        }

        public static void Initialize () {
            var followers = RalmeNex.MySelfieStory2.ProfileStatistic.DataService.FollowersCount;
            SetFollowers (followers);

            RalmeNex.MySelfieStory2.ProfileStatistic.DataService.SubscribeForFollowersCountUpdated (count => {
                SetFollowers (count);
            });
            
            var goldenLikes = RalmeNex.MySelfieStory2.Selfies.DataService.GetGoldenLikesTotalCount ();
            UpdateGoldenLikes (goldenLikes);
            RalmeNex.MySelfieStory2.Selfies.DataService.SubscribeForSelfieLikesAddedOrUnholded ((likes, selfie) => {
                // Golden likes are set to the absolute total. Each new unheld three-star rating
                // rereads the full count rather than adding one.
                if (!likes.holdded && likes.rating == 3) {
                    UpdateGoldenLikes (RalmeNex.MySelfieStory2.Selfies.DataService.GetGoldenLikesTotalCount ());
                }
            });
            
            var comments = RalmeNex.MySelfieStory2.Selfies.DataService.GetCommentsTotalCount ();
            IncreaseCommentsCount (comments);
            RalmeNex.MySelfieStory2.Selfies.DataService.SubscribeForCommentAddedOrUnholded ((comment, selfie) => {
                // Held comments are skipped, and each event reported as not held adds exactly one.
                if (!comment.holdded) {
                    IncreaseCommentsCount ();
                }
            });
            
            var hashtags = RalmeNex.MySelfieStory2.Selfies.DataService.GetHashtagsTotalCount ();
            IncreaseHashtagsCount (hashtags);
            RalmeNex.MySelfieStory2.Selfies.DataService.SubscribeForHashtagAddedOrUnholded ((ht, selfie) => {
                if (!ht.holdded) {
                    IncreaseHashtagsCount ();
                }
            });
            
            var promotions = RalmeNex.MySelfieStory2.Promotions.DataService.GetPromotions ().Count;
            IncreasePromotionCount (promotions);
            RalmeNex.MySelfieStory2.Promotions.DataService.SubscribeForPromotionActivated ((promo) => {
                IncreasePromotionCount ();
            });

            var trends = RalmeNex.MySelfieStory2.HashtagTrends.DataService.GetExistingTrends ().Count;
            IncreaseTrendsCount (trends);
            RalmeNex.MySelfieStory2.HashtagTrends.DataService.SubscribeForDataAdded ((trend) => {
                IncreaseTrendsCount ();
            });
            
            // Every existing top is replayed through SetBestPhoto, which maps its top id to a
            // selfie id. Only the achievement whose content id matches that selfie is advanced.
            List<TopSelfieData> tops = RalmeNex.MySelfieStory2.TopSelfies.DataService.GetTops ();

            foreach (TopSelfieData top in tops) {
                SetBestPhoto (RalmeNex.MySelfieStory2.TopSelfies.ConfigService.GetSelfieId (top.id));
            }

            RalmeNex.MySelfieStory2.TopSelfies.DataService.SubscribeForDataAdded (top => {
                SetBestPhoto (RalmeNex.MySelfieStory2.TopSelfies.ConfigService.GetSelfieId (top.id));
            });
            
            var boosts = RalmeNex.MySelfieStory2.FollowerBoosters.DataService.GetBoosterActivatedCount (FollowerBoosterId.X10);
            Increase10XCount (boosts);

            // Any booster refresh fires this callback, but only the 10X booster id advances the
            // counter, by one per refresh.
            RalmeNex.MySelfieStory2.FollowerBoosters.DataService.SubscribeForBoosterRefreshed ((boosterData) => {
                if (boosterData.id == (int)FollowerBoosterId.X10) {
                    Increase10XCount ();
                }
            });

            var vk = SocialNetworks.GetSocialNetworkByType (SocialNetworkType.VKontakte);
            var fb = SocialNetworks.GetSocialNetworkByType (SocialNetworkType.Facebook);
            // Counts the networks that already have a user profile, so the social counter starts
            // from the current number of logins. For example, both networks logged in gives 2, and
            // none gives 0, which skips the update.
            var loginCount = 0;
            if (fb.UserProfile != null) {
                loginCount++;
            }
            if (vk.UserProfile != null) {
                loginCount++;
            }
            
            if (loginCount > 0) {
                IncreaseSocialNetworkLogin (loginCount);
            }
            
            // Registration comes after the initial count, so later logins add one each through
            // OnLoggedIn and logouts subtract one through OnLogout.
            vk.RegisterAuthDelegate (Instance);
            fb.RegisterAuthDelegate (Instance);
        }

        public void OnLoggedIn (ISocialNetwork network) {
            IncreaseSocialNetworkLogin ();
        }

        /// <summary>
        /// A logout passes -1, so the social network counter can go back down.
        /// </summary>
        public void OnLogout (ISocialNetwork network) {
            IncreaseSocialNetworkLogin (-1);
        }

        private static void UpdateGoldenLikes (int count = 1) {
            Instance.UpdatedAchievementsCount (AchievementType.GoldenLikes, count);
        }

        private static void SetFollowers (int count) {
            Instance.UpdatedAchievementsCount (AchievementType.Followers, count);
        }

        private static void IncreaseCommentsCount (int count = 1) {
            Instance.IncreaseAchievementsCount (AchievementType.Comments, count);
        }

        private static void IncreaseHashtagsCount (int count = 1) {
            Instance.IncreaseAchievementsCount (AchievementType.Hashtags, count);
        }

        private static void IncreasePromotionCount (int count = 1) {
            Instance.IncreaseAchievementsCount (AchievementType.Promotions, count);
        }

        private static void Increase10XCount (int count = 1) {
            Instance.IncreaseAchievementsCount (AchievementType.Booster10X, count);
        }

        private static void IncreaseTrendsCount (int count = 1) {
            Instance.IncreaseAchievementsCount (AchievementType.Trends, count);
        }

        private static void IncreaseSocialNetworkLogin (int count = 1) {
            Instance.IncreaseAchievementsCount (AchievementType.SocialNetwork, count);
        }

        private static void SetBestPhoto (string selfieId) {
            Instance.IncreaseAchievementsCount (AchievementType.BestPhoto, 1, selfieId);
        }

        /// <summary>
        /// Converts an absolute value into a delta for each achievement. For example, 150 followers
        /// against an achievement count of 100 gives IncreaseCount(50), and a lower value gives a
        /// negative delta.
        /// </summary>
        private void UpdatedAchievementsCount (AchievementType achievementType, int count) {
            if (achievements.ContainsKey (achievementType)) {
                foreach (Achievement achievement in achievements [achievementType]) {
                    achievement.IncreaseCount (count - achievement.Count);
                }
            }
        }

        private void IncreaseAchievementsCount (AchievementType achievementType, int count) {
            if (achievements.ContainsKey (achievementType)) {
                foreach (Achievement achievement in achievements [achievementType]) {
                    achievement.IncreaseCount (count);
                }
            }
        }

        /// <summary>
        /// Only achievements whose ContentId equals the given id (ordinal string equality) are
        /// advanced, so several best-photo achievements can each track a different selfie.
        /// </summary>
        private void IncreaseAchievementsCount (AchievementType achievementType, int count, string contentId) {
            if (achievements.ContainsKey (achievementType)) {
                foreach (Achievement achievement in achievements [achievementType]) {
                    if (achievement.ContentId == contentId) {
                        achievement.IncreaseCount (count);
                    }
                }
            }
        }
    }
}
