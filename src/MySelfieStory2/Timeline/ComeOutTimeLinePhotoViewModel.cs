/*
 * View model for one timeline photo slot. From the photo config it takes the target follower
 * count, the wallet unlock price and the selfie. It builds a ShopItem for unlocking the photo and
 * a BundleSprite for the selfie image. Availability starts from whether DataService already has
 * the photo. It switches to true when a photo-added notification for this id arrives, and nothing
 * here sets it back to false. Dispose must be called to drop the subscription taken in the
 * constructor.
 */
using RalmeNex.AssetBundles;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.MySelfieStory2.Shop;
using RalmeNex.MySelfieStory2.Utils;
using RalmeNex.Shop;
using System;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.Timeline
{
    public class ComeOutTimelinePhotoViewModel
    {
        public Action<bool> onAvailableStateChanged;
        /// <summary>
        /// Written directly in the constructor, which bypasses the setter, so no event fires for
        /// the initial value.
        /// </summary>
        bool isAvailable;

        public int PhotoId
        {
            get;
            private set;
        }

        public string SelfieId
        {
            get;
            private set;
        }

        public BundleSprite Image;

        public bool IsAvailable
        {
            get
            {
                return isAvailable;
            }

            private set
            {
                if(isAvailable != value)
                {
                    isAvailable = value;
                    if(onAvailableStateChanged != null)
                    {
                        onAvailableStateChanged.Invoke(isAvailable);
                    }
                }
            }
        }

        public void PublishSelfie()
        {
            // The && short-circuits. The selfie is only added when the photo is available, and the
            // photo content is set only when that add succeeds.
            if(IsAvailable && RalmeNex.MySelfieStory2.Selfies.DataService.TryAddSelfie(SelfieId))
            {
                DataService.TrySetPhotoContent(PhotoId, SelfieId);
            }
        }

        public ShopItem ShopItem
        {
            get;
            private set;
        }

        public int TargetFollowersCount
        {
            get;
            private set;
        }

        public string TargetFollowersCountText
        {
            get
            {
                return ValueFormat.FollowersCount(TargetFollowersCount);
            }
        }

        public ComeOutTimelinePhotoViewModel(int photoId)
        {
            PhotoId = photoId;

            // Precondition: photoId must exist in the scenario, since the lookup returns null for
            // unknown ids and the result is dereferenced right away.
            TimelineScenario.PhotoConfig photoConfig = ConfigService.GetTimelinePhotoConfig(PhotoId);
            TargetFollowersCount = photoConfig.followersCount;

            //ShopItem
            UnlockTimelinePhotoProduct unlockPhotoProduct = new UnlockTimelinePhotoProduct(PhotoId);
            WalletPaymentMethod walletPaymentMethod = new WalletPaymentMethod(photoConfig.unlockPrice);
            ShopItem = new ShopItem(unlockPhotoProduct, walletPaymentMethod);

            //Availble
            isAvailable = DataService.IsPhotoExist(PhotoId);

            //Selfie
            SelfieId = photoConfig.selfieId;
            // The selfie config supplies the image id and the large and small URLs for the sprite.
            SelfieConfig selfieConfig = RalmeNex.MySelfieStory2.Selfies.ConfigService.GetConfig(SelfieId);
            Image = new RalmeNex.AssetBundles.BundleSprite(selfieConfig.ImageId, selfieConfig.LargeImageUrl, selfieConfig.SmallImageUrl);

            // Subscribed last, after all fields are filled, so the handler only ever sees a fully
            // built object.
            DataService.SubscribeForPhotoAdded(UpdateAvailableState);
        }

        public void Dispose()
        {
            DataService.UnSubscribeForPhotoAdded(UpdateAvailableState);
        }

        void UpdateAvailableState(TimelineData.PhotoData photoData)
        {
            // Notifications for other photos are ignored.
            if (photoData.id == PhotoId)
            {
                IsAvailable = true;
            }
        }
    }
}
