using System.Collections.Generic;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.Polynomials;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    /// <summary>
    /// Views curve of a single selfie, made from the new-post boost and its hashtags.
    /// </summary>
    public class SelfieViews : IPolynomial
    {
        public SelfieViews(SelfieData data)
        {
            SelfieId = data.id;
            NewFeature = new NewFeatureActivity(data);
            Hashtags = new List<HashtagActivity>();
            AddNewHashtags(data.hashtagsData);
        }

        public string SelfieId { get; private set; }

        public NewFeatureActivity NewFeature { get; private set; }
        public List<HashtagActivity> Hashtags { get; private set; }

        public System.Action onPolynomialUpdated { get; set; }

        private void NotifyPolynomialUpdated()
        {
            if(onPolynomialUpdated != null)
                onPolynomialUpdated();
        }

        public void SubscribeForUpdates()
        {
            DataService.SubscribeForNewHashtag(NewHashtagHandler);
        }

        public void UnsubscribeFromUpdates()
        {
            DataService.UnsubscribeForNewHashtag(NewHashtagHandler);
        }


        /// <summary>
        /// A new polynomial on each call. Hashtag trends and promotions are applied by
        /// ProfileActivity.
        /// </summary>
        public Polynomial GetPolynomial()
        {
            var poly = new Polynomial(this);

            // Without any hashtags, views come only from the new-post window.
            poly.Add(NewFeature);

            foreach(var h in Hashtags)
            {
                var existFunc = new ExistFunc(h.Value);
                existFunc.AddConditionFunc(h);
                poly.Add(existFunc);
            }

            return poly;
        }

        /// <summary>
        /// The event fires for every selfie, so only hashtags for this selfie are taken.
        /// </summary>
        private void NewHashtagHandler(SelfieData data, SelfieData.SelfieHashtagData hashtagData)
        {
            if(data.id == SelfieId)
            {
                var h = new HashtagActivity(this.SelfieId, hashtagData);
                Hashtags.Add(h);
                NotifyPolynomialUpdated();
            }
        }

        private void AddNewHashtags(List<SelfieData.SelfieHashtagData> hashtags)
        {
            foreach(var h in hashtags)
            {
                var newHashtag = new HashtagActivity(this.SelfieId, h);
                this.Hashtags.Add(newHashtag);
            }
        }
    }
}
