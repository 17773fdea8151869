/*
 * Supplies a selfie's image, rating and likes count for a locked-likes view.
 */
using UnityEngine.Assertions;
using RalmeNex.AssetBundles;

namespace RalmeNex.MySelfieStory2.Selfies
{
    public class SelfieLikesLockerViewModel
    {
        public string Id { get; private set; }
        public BundleSprite Image { get; private set; }


        public int Rating { get; private set; }
        public int LikesCount { get; private set; }

        private SelfieLikesLockerViewModel ()
        {

        }

        public SelfieLikesLockerViewModel (string selfieId)
        {
            Refresh (selfieId);
        }

        public void Refresh (string selfieId)
        {
            // The sprite is only rebuilt when the id changes, while rating and likes are reread
            // from saved data on every call; the first call always counts as a change unless the
            // id is null.
            if (selfieId != Id)
            {
                Id = selfieId;
                var config = ConfigService.GetConfig (Id);
                Image = new BundleSprite (config.ImageId, config.SmallImageUrl);
            }

            var data = DataService.GetSelfieData (Id);
            Rating = DataService.GetRatingForSelfieData (data);
            LikesCount = DataService.GetLikesCountForSelfieData (data);
        }
    }
}
