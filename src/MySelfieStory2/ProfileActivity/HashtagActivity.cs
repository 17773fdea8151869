/*
 * Turns one hashtag on a selfie into an InfinityFunc that is 0 until the hashtag's publish time.
 * After that it is the views growth configured for that selfie and hashtag. HashtagTrendActivity
 * uses these objects as conditions.
 */
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.Polynomials;
using RalmeNex.MySelfieStory2.Hashtags;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    public class HashtagActivity : InfinityFunc
    {
        public HashtagActivity(string selfieId, SelfieData.SelfieHashtagData hashtagData)
        {
            SelfieId = selfieId;
            HashtagId = (HashtagId)hashtagData.id;
            InitialTime = hashtagData.publishTime;
            Value = Selfies.ConfigService.GetViewsGrowthForSelfieHashtag(SelfieId, HashtagId);
        }

        public string SelfieId { get; private set; }
        public HashtagId HashtagId { get; private set; }
    }
}
