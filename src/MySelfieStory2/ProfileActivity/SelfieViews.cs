/*
 * Builds a selfie's views polynomial from a new-feature boost, an optional top feature, one term
 * per released hashtag and a shares factor, with the whole result multiplied by a publication
 * gate. Released hashtags and shares for this selfie, and newly added tops, arrive through data
 * service handlers. These handlers update the lists or TopFeature and raise onPolynomialUpdated so
 * that ProfileActivity rebuilds its cache. HashtagTrendActivity reads Hashtags from this object
 * when it finds it as a polynomial's Info.
 */
using System;
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.MySelfieStory2.TopSelfies;
using RalmeNex.Polynomials;
using RalmeNex.RealTime;
using SelfieDataService = RalmeNex.MySelfieStory2.Selfies.DataService;
using TopDataService = RalmeNex.MySelfieStory2.TopSelfies.DataService;
using TopConfigService = RalmeNex.MySelfieStory2.TopSelfies.ConfigService;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    public class SelfieViews : IPolynomial
    {
        public string SelfieId { get; private set; }
        public IFunc PublishedFunc { get; private set; }
        public NewFeatureActivity NewFeature { get; private set; }
        public TopFeatureActivity TopFeature { get; private set; }
        public List<HashtagActivity> Hashtags { get; private set; }
        public List<ShareActivity> Shares { get; private set; }

        public SelfieViews(SelfieData data)
        {
            SelfieId = data.id;

            // PublishedFunc is 0 until publishedTime and 1 afterwards, and GetPolynomial
            // multiplies it in as the final factor.
            PublishedFunc = new InfinityFunc(1, data.publishedTime);
            NewFeature = new NewFeatureActivity(data);

            // A top feature is created only if the selfie's configured top already exists;
            // otherwise TopFeature stays null until TopAddedHandler sets it.
            var topId = TopConfigService.GetTopForSelfie(SelfieId);
            if (TopDataService.IsTopExist(topId))
            {
                var topData = TopDataService.GetTopData(topId);
                TopFeature = new TopFeatureActivity(topData);
            }

            Hashtags = new List<HashtagActivity>();
            foreach (var item in data.hashtags)
            {
                // A held hashtag counts only once it is released, as in HashtagAddedHandler.
                if (item.holdded) continue;
                Hashtags.Add(new HashtagActivity(SelfieId, item));
            }

            Shares = new List<ShareActivity>();
            foreach (var item in data.shares)
            {
                // A held share counts only once it is released, as in ShareAddedHandler.
                if (item.holdded) continue;
                Shares.Add(new ShareActivity(SelfieId, item));
            }
        }

        public void SubscribeForUpdates()
        {
            SelfieDataService.SubscribeForHashtagAddedOrUnholded(HashtagAddedHandler);
            SelfieDataService.SubscribeForSelfieSharedOrUnholded(ShareAddedHandler);
            // Tops are watched from every selfie's instance, and the handler filters them by
            // selfie id.
            TopDataService.SubscribeForDataAdded(TopAddedHandler);
        }

        public void UnsubscribeFromUpdates()
        {
            TopDataService.UnsubscribeForDataAdded(TopAddedHandler);
            SelfieDataService.UnsubscribeForHashtagAddedOrUnholded(HashtagAddedHandler);
            SelfieDataService.UnsubscribeForSelfieSharedOrUnholded(ShareAddedHandler);
        }

        /// <summary>
        /// Maps the new top back to its selfie through config and replaces TopFeature only on a
        /// match. It still raises onPolynomialUpdated for any added top.
        /// </summary>
        private void TopAddedHandler(TopSelfieData data)
        {
            var selfieId = TopConfigService.GetSelfieId(data.id);
            if (selfieId == SelfieId)
            {
                TopFeature = new TopFeatureActivity(data);
            }
            NotifyPolynomialUpdated();
        }

        private void HashtagAddedHandler(SelfieData.SelfieHashtagData hashtagData, SelfieData selfieData)
        {
            // These events fire for all selfies, so items for other selfies and held items are
            // ignored.
            if (selfieData.id != SelfieId) return;
            if (hashtagData.holdded) return;

            Hashtags.Add(new HashtagActivity(SelfieId, hashtagData));
            NotifyPolynomialUpdated();
        }

        private void ShareAddedHandler(SelfieData.SelfieShareData shareData, SelfieData selfieData)
        {
            if (selfieData.id != SelfieId) return;
            if (shareData.holdded) return;

            Shares.Add(new ShareActivity(SelfieId, shareData));
            NotifyPolynomialUpdated();
        }

        #region IPolynomial

        public Action onPolynomialUpdated { get; set; }
        public Polynomial GetPolynomial()
        {
            var polynomial = new Polynomial(this);
            polynomial.Add(NewFeature);
            // TopFeature is null while no top exists for this selfie.
            if (TopFeature != null)
            {
                polynomial.Add(TopFeature);
            }

            foreach (var item in Hashtags)
            {
                polynomial.Add(item);
            }

            // Shares form their own sum that starts from a constant 1, so with no shares this
            // factor holds only that constant term.
            var sharesPolynomial = new Polynomial("shares");
            sharesPolynomial.Add(new ConstantFunc(1));
            foreach (var item in Shares)
            {
                sharesPolynomial.Add(item);
            }

            // Both factors are applied after all the additive terms, so they scale NewFeature,
            // TopFeature and the hashtags together.
            polynomial.Multiply(sharesPolynomial);
            polynomial.Multiply(PublishedFunc);

            return polynomial;
        }

        private void NotifyPolynomialUpdated()
        {
            if (onPolynomialUpdated != null)
                onPolynomialUpdated();
        }

        #endregion
    }
}
