/*
 * Shop product that adds one timeline photo by ID, passing on whether TryAddPhoto succeeded; Id,
 * Title and Description are all UnlockPhoto.
 */
namespace RalmeNex.MySelfieStory2.Shop
{
    using RalmeNex.MySelfieStory2.Timeline;
    using RalmeNex.Shop;

    public class UnlockTimelinePhotoProduct : IProduct
    {
        private int photoId;

        public UnlockTimelinePhotoProduct(int photoId)
        {
            this.photoId = photoId;
        }

        public bool TryApply()
        {
            return DataService.TryAddPhoto(this.photoId);
        }

        public string Id { get { return "UnlockPhoto"; } }
        public string Title { get { return Id; } }
        public string Description { get { return Id; } }
    }
}
