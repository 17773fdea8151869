/*
 * Describes one comment author as offered for one selfie: name, avatar, fame, attraction bonus,
 * unlock state and a shop item priced by how many of that author's comments the selfie already
 * has. The constructor reads config and saved data, then subscribes to selfie changes and author
 * unlocks, so the comment count, the price and the unlock flags stay current. Dispose must be
 * called to drop both subscriptions and release the avatar sprite.
 */
using UnityEngine;
using RalmeNex.Localization;
using System;
using RalmeNex.MySelfieStory2.CommentsAuthors;
using RalmeNex.MySelfieStory2.Shop;
using RalmeNex.MySelfieStory2.Utils;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.RealTime;
using RalmeNex.Shop;
using RalmeNex.AssetBundles;

namespace RalmeNex.MySelfieStory2.Selfies
{
    public class SelfieCommentsAuthorDescription
    {
        public AuthorId Id { get; private set; }
        public string SelfieId { get; private set; }

        public string AuthorName { get; private set; }
        public BundleSprite Avatar { get; private set; }

        public float AttractionRate { get; private set; }
        public AuthorFame Fame { get; private set; }

        public string AttractionRateText
        {
            get
            {
                var generalAttractionFormat = LocalizationManager.GetTranslation("Selfie_Upgrade_Photo_Attraction_Rate_Format");
                var valueFormat = string.Format("<color=#DD4398FF>+{0}%", Mathf.RoundToInt(AttractionRate * 100));
                return string.Format(generalAttractionFormat, valueFormat);
            }
        }

        public string FameText
        {
            get
            {
                return RalmeNex.MySelfieStory2.CommentsAuthors.ConfigService.GetAuthorFameText(Fame);
            }
        }

        public int PublishedCommentsCount { get; private set; }

        public ShopItem ShopItem { get; private set; }

        public bool IsNew { get; private set; }
        public string IsNewText
        {
            get
            {
                return LocalizationManager.GetTranslation("Selfie_Upgrade_New_Label");
            }
        }

        /// <summary>
        /// Runs for any author added to the comments author data; only the entry whose id matches
        /// this author turns unlocked and new. IsUnlocked is assigned first, so
        /// onUnlockedStateChanged listeners run before IsNew becomes true.
        /// </summary>
        private void OnAuthorUnlockedHandler(CommentsAuthorData data)
        {
            if (Id == (AuthorId)data.id)
            {
                IsUnlocked = true;
                IsNew = true;
            }
        }

        /// <summary>
        /// Raised only from the IsUnlocked setter, and only when the value actually changes;
        /// assigning the same value again is silent.
        /// </summary>
        public Action<bool> onUnlockedStateChanged;
        private bool isUnlocked;
        public bool IsUnlocked
        {
            get
            {
                return isUnlocked;
            }
            private set
            {
                if (value != isUnlocked)
                {
                    isUnlocked = value;
                    if (onUnlockedStateChanged != null)
                    {
                        onUnlockedStateChanged.Invoke(isUnlocked);
                    }
                }
            }
        }

        public int FollowersCountToUnlock { get; private set; }
        public string FollowersToUnlockText
        {
            get
            {
                var followersOpenFormat = LocalizationManager.GetTranslation("Selfie_Comments_Panel_Unlock_Label_Format");
                // The plural term is picked from the count, so the word agrees with the number
                // shown next to it.
                var followersString = LocalizationManager.GetTranslation(Terms.Followers_Plural(FollowersCountToUnlock));
                return string.Format(followersOpenFormat, ValueFormat.FollowersCount(FollowersCountToUnlock), followersString);
            }
        }

        public SelfieCommentsAuthorDescription(AuthorId authorId, string selfieId)
        {
            Id = authorId;
            SelfieId = selfieId;
            AuthorName = RalmeNex.MySelfieStory2.CommentsAuthors.ConfigService.GetAuthorName(Id);
            Avatar = new BundleSprite(RalmeNex.MySelfieStory2.CommentsAuthors.ConfigService.GetAuthorImageId(Id), RalmeNex.MySelfieStory2.CommentsAuthors.ConfigService.GetAuthorSmallAvatarPath(Id));
            Fame = RalmeNex.MySelfieStory2.CommentsAuthors.ConfigService.GetAuthorFame(Id);
            AttractionRate = ConfigService.GetAttractionRateForAuthorFame(SelfieId, Fame);
            // Must be known before UpdateShopItem, because the price depends on how many comments
            // this author already has on the selfie.
            PublishedCommentsCount = DataService.GetAuthorCommentsForSelfieData(Id, DataService.GetSelfieData(SelfieId)).Count;
            UpdateShopItem();
            FollowersCountToUnlock = RalmeNex.MySelfieStory2.CommentsAuthors.ConfigService.GetFollowersCountToUnlock(Id);
            // Goes through the private setter, but no listener can be attached yet, so no change
            // event fires here.
            IsUnlocked = RalmeNex.MySelfieStory2.CommentsAuthors.DataService.IsAuthorUnlocked(Id);
            if (IsUnlocked)
            {
                // activationTime is read as ticks, and the author counts as new for one day after
                // activation: activated at 10:00 UTC, IsNew stays true until 10:00 UTC the next
                // day.
                IsNew = new DateTime(RalmeNex.MySelfieStory2.CommentsAuthors.DataService.GetData(Id).activationTime).AddDays(1).CompareTo(RealDateTime.UtcNow) > 0;
            }
            else
            {
                IsNew = false;
            }

            DataService.SubscribeForDataChanged(OnSelfieChangedHandler);
            RalmeNex.MySelfieStory2.CommentsAuthors.DataService.SubscribeForDataAdded(OnAuthorUnlockedHandler);
        }

        public void Dispose()
        {
            DataService.UnsubscribeForDataChanged(OnSelfieChangedHandler);
            RalmeNex.MySelfieStory2.CommentsAuthors.DataService.UnsubscribeForDataAdded(OnAuthorUnlockedHandler);
            Avatar.Dispose();
        }

        private void OnSelfieChangedHandler(SelfieData selfieData)
        {
            // Events for other selfies are ignored, and the price is only rebuilt when this
            // author's comment count on this selfie has changed.
            if (selfieData.id == SelfieId)
            {
                var publishedCommentsCount = DataService.GetAuthorCommentsForSelfieData(Id, selfieData).Count;
                if (publishedCommentsCount != PublishedCommentsCount)
                {
                    PublishedCommentsCount = publishedCommentsCount;
                    UpdateShopItem();
                }
            }
        }

        private void UpdateShopItem()
        {
            // A null price leaves ShopItem as it was: null if none was built yet, otherwise still
            // carrying the previous payment method.
            var priceData = ConfigService.GetPriceForSelfieAuthorFame(SelfieId, Fame, PublishedCommentsCount);
            if (priceData != null)
            {
                var priceMethod = new WalletPaymentMethod(priceData);
                // The shop item is built once and afterwards only gets a new payment method, so
                // anything holding the ShopItem reference sees the price updates.
                if (ShopItem == null)
                {
                    var product = new SelfieCommentProduct(Id, SelfieId);
                    ShopItem = new ShopItem(product, priceMethod);
                }
                else
                {
                    ShopItem.SetPaymentMethod(priceMethod);
                }
            }
        }
    }
}
