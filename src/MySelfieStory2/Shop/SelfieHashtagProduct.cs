/*
 * Shop product that publishes a hashtag on a selfie; TryApply passes on the result of
 * TryPublishHashtag. Id is fixed as Hashtag, Title is the hashtag ID's name and Description is
 * empty.
 */
namespace RalmeNex.MySelfieStory2.Shop
{
    using RalmeNex.MySelfieStory2.Hashtags;
    using RalmeNex.MySelfieStory2.Selfies;
    using RalmeNex.Shop;

    public class SelfieHashtagProduct : IProduct
    {
        private HashtagId hashtagId;
        private string selfieId;

        public SelfieHashtagProduct(HashtagId hashtagId, string selfieId)
        {
            this.hashtagId = hashtagId;
            this.selfieId = selfieId;
        }

        public bool TryApply()
        {
            return Selfies.DataService.TryPublishHashtag(this.selfieId, this.hashtagId);
        }

        public string Id { get { return "Hashtag"; } }
        public string Title { get { return this.hashtagId.ToString(); } }
        public string Description { get { return string.Empty; } }
    }
}
