/*
 * Drives the story booster offer. It reads the booster id, growth rate and duration from config
 * and sells a FollowerBoosterProduct through a ShopItem paid by a rewarded video. It derives one
 * of three states from the booster finish time and the shop item state. Booster data reaches
 * finishTime through UpdateValues, both at construction and on each DataService refresh.
 * RefreshState recomputes the state and countdown text from the current time, and it has to be
 * called again for the countdown to advance. onStateUpdated fires only when the state value
 * actually changes.
 */
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.FollowerBoosters;
using RalmeNex.MySelfieStory2.Shop;
using RalmeNex.MySelfieStory2.Utils;
using RalmeNex.RealTime;
using RalmeNex.Shop;
using System;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.Story
{
    public class StoryViewModel
    {
        public enum StoryState { Unavailble, Available, Activated}

        /// <summary>
        /// Defaults to Unavailble, the first enum member. Setting Unavailble before any other state
        /// therefore raises no event.
        /// </summary>
        StoryState state;
        public Action<StoryState> onStateUpdated;

        /// <summary>
        /// Stays DateTime.MinValue until matching booster data arrives, which RefreshState treats
        /// as not boosting.
        /// </summary>
        DateTime finishTime;
        double durationHours;
        float followersGrowthRate;

        public FollowerBoosterId BoosterId
        {
            get;
            private set;
        }

        public string Title
        {
            get
            {
                return LocalizationManager.GetTranslation("Story_Title");
            }
        }

        public string Description
        {
            get
            {
                string forTimeFormat = LocalizationManager.GetTranslation("For_Time_Format");
                // durationHours is truncated to int for display, so 1.5 hours shows as 1.
                return String.Format(forTimeFormat, ValueFormat.HoursToString((int)durationHours));
            }
        }

        public string FollowersGrowthRateText
        {
            get
            {
                return ValueFormat.FollowersGrowthRate(followersGrowthRate);
            }
        }

        public string ElapsedTimeText
        {
            get;
            private set;
        }

        public ShopItem ShopItem
        {
            get;
            private set;
        }

        public StoryState State
        {
            get
            {
                return state;
            }

            private set
            {
                if(state != value)
                {
                    state = value;
                    if(onStateUpdated != null)
                    {
                        onStateUpdated.Invoke(state);
                    }
                }
            }
        }

        public StoryViewModel()
        {
            BoosterId = ConfigService.GetFollowersBoosterId();
            followersGrowthRate = FollowerBoosters.ConfigService.GetFollowersGrowthRate(BoosterId);
            durationHours = ConfigService.GetDurationHours();

            // The product gets the duration in seconds, for example 24 hours gives 86400.
            FollowerBoosterProduct product = new FollowerBoosterProduct(BoosterId, ConfigService.GetDurationSeconds());
            RewardedVideoPaymentMethod rewardedVideoPaymentMethod = new RewardedVideoPaymentMethod("Story");
            ShopItem = new ShopItem(product, rewardedVideoPaymentMethod);
            ShopItem.onPurchaseFinished += (ShopItem shopItem, Receipt Receipt) => 
            {
                // The purchase callback refreshes the price, then the state, so Available or
                // Unavailble reflects the item after the video.
                shopItem.GetPrice();//update price after watching reward video
                RefreshState();
            };

            // Reads the current booster data once, then subscribes for later refreshes of any
            // booster.
            UpdateValues(DataService.GetBooster(BoosterId));
            DataService.SubscribeForBoosterRefreshed(UpdateValues);
        }

        void UpdateValues(FollowerBoosterData data)
        {
            if(data == null)
            {
                return;
            }

            // Refreshes for other booster ids are ignored.
            if(data.id == (int)BoosterId)
            {
                // finishTime is stored as ticks in the data.
                finishTime = new DateTime(data.finishTime);

                ShopItem.GetPrice();//update price after finish boosting

                RefreshState();
            }
        }

        public void RefreshState()
        {
            // Despite its name, this is the time remaining until the booster finishes.
            TimeSpan elapsedTime = finishTime.Subtract(RealDateTime.UtcNow);

            if (finishTime.CompareTo(RealDateTime.UtcNow) > 0)//boosting is active
            {
                // TotalMinutes includes whole hours, so 1 h 5 min 7 s remaining shows "65:07".
                ElapsedTimeText = String.Format("{0:D2}:{1:D2}", (int)elapsedTime.TotalMinutes, elapsedTime.Seconds);
                State = StoryState.Activated;
            }
            else
            {
                //refresh state
                if (ShopItem.State == ShopItem.ShopItemState.Active)
                {
                    // Once the booster has ended, the offer is shown as Available only while the
                    // shop item reports Active.
                    State = StoryState.Available;
                }
                else
                {
                    ShopItem.GetPrice();//again try get price, item could be unavailable on first state
                    State = StoryState.Unavailble;
                }
            }
        }
    }
}
