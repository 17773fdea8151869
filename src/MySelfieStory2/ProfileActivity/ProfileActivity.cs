/*
 * Gathers every activity source for the profile and builds two polynomials per unlocked selfie,
 * one for views and one for attraction. The views polynomial gets each hashtag trend applied and
 * is then multiplied by the promotions polynomial. The attraction polynomial gets each author
 * trend applied and is then multiplied by the follower boosters polynomial. The results are cached
 * in SelfiePolynomials, and PolynomialUpdatedHandler clears that cache whenever a source reports a
 * change or a selfie or trend is added, so the next read rebuilds it. SubscribeForUpdates must be
 * called for changes to reach the cache, and UnsubscribeFromUpdates undoes it in reverse order.
 */
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.Polynomials;
using RalmeNex.MySelfieStory2.Promotions;
using RalmeNex.MySelfieStory2.FollowerBoosters;
using RalmeNex.MySelfieStory2.HashtagTrends;
using RalmeNex.MySelfieStory2.AuthorTrends;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    public class ProfileActivity
    {
        public ProfileActivity()
        {
            // Only selfies the data service reports as unlocked at construction are loaded here;
            // later selfies arrive through OnSelfieAddedHandler.
            Selfies = new List<SelfieActivity>();
            
            var unlockedSelfies = MySelfieStory2.Selfies.DataService.GetUnlockedSelfieIds();
            foreach(var selfieId in unlockedSelfies)
            {
                var selfieData = MySelfieStory2.Selfies.DataService.GetSelfieData(selfieId);
                Selfies.Add(new SelfieActivity(selfieData));
            }

            Promotions = new PromotionsActivity();

            FollowerBoosters = new FollowerBoostersActivity();

            HashtagTrends = new List<HashtagTrendActivity>();
            var hashtagTrendsData = MySelfieStory2.HashtagTrends.DataService.GetExistingTrends();
            foreach(var trendData in hashtagTrendsData)
            {
                HashtagTrends.Add(new HashtagTrendActivity(trendData));
            }

            AuthorTrends = new List<AuthorTrendActivity>();
            var authorTrendsData = MySelfieStory2.AuthorTrends.DataService.GetExistingTrends();
            foreach(var trendData in authorTrendsData)
            {
                AuthorTrends.Add(new AuthorTrendActivity(trendData));
            }
        }

        public List<SelfieActivity> Selfies { get; private set; }
        public PromotionsActivity Promotions { get; private set; }
        public FollowerBoostersActivity FollowerBoosters { get; private set; }
        public List<HashtagTrendActivity> HashtagTrends { get; private set; }
        public List<AuthorTrendActivity> AuthorTrends { get; private set; }
       
        private List<SelfieActivityPolynomial> selfiePolynomials;
        public List<SelfieActivityPolynomial> SelfiePolynomials
        {
            get
            {
                // The list is rebuilt only when the cache is null. A caller that kept an earlier
                // list keeps the old polynomials, so read the property again after a change.
                if(selfiePolynomials == null)
                {
                    var polynomials = new List<SelfieActivityPolynomial>();

                    foreach(var selfie in Selfies)
                    {   
                        // Each rebuild asks every source for a fresh polynomial, so trends applied
                        // below do not pile up across rebuilds.
                        var viewsPoly = selfie.Views.GetPolynomial();
                        foreach(var trend in HashtagTrends)
                        {
                            // Hashtag trends are applied before the promotions factor, and author
                            // trends below before the boosters factor. Apply changes only
                            // polynomials whose Info is of the kind it expects.
                            trend.Apply(viewsPoly);
                        }
                        viewsPoly.Multiply(Promotions.GetPolynomial());

                        var attractionPoly = selfie.Attraction.GetPolynomial();
                        foreach (var trend in AuthorTrends)
                        {
                            trend.Apply(attractionPoly);
                        }
                        attractionPoly.Multiply(FollowerBoosters.GetPolynomial());

                        polynomials.Add(new SelfieActivityPolynomial(selfie.SelfieId, viewsPoly, attractionPoly));
                    }

                    selfiePolynomials = polynomials;
                }
                return selfiePolynomials;
            }
        }

        /// <summary>
        /// This only clears the cache; the rebuild waits until SelfiePolynomials is next read.
        /// </summary>
        private void PolynomialUpdatedHandler()
        {
            selfiePolynomials = null;
        }

        /// <summary>
        /// Pairs one selfie id with its finished views and attraction polynomials.
        /// </summary>
        public class SelfieActivityPolynomial
        {
            public SelfieActivityPolynomial(string selfieId, Polynomial views, Polynomial attraction)
            {
                SelfieId = selfieId;
                ViewsPolynomial = views;
                AttractionPolynomial = attraction;
            }

            public string SelfieId { get; private set; }
            public Polynomial ViewsPolynomial { get; private set; }
            public Polynomial AttractionPolynomial { get; private set; }
        }

        public void SubscribeForUpdates()
        {
            foreach (var s in Selfies)
            {
                s.SubscribeForUpdates();
                // Selfies loaded by the constructor are hooked to the cache here; selfies added
                // later are hooked in OnSelfieAddedHandler.
                s.Views.onPolynomialUpdated += PolynomialUpdatedHandler;
                s.Attraction.onPolynomialUpdated += PolynomialUpdatedHandler;
            }

            MySelfieStory2.Selfies.DataService.SubscribeForDataAdded(OnSelfieAddedHandler);

            // The cache handler is attached before each data subscription, so any event delivered
            // after subscribing already finds it in place.
            Promotions.onPolynomialUpdated += PolynomialUpdatedHandler;
            Promotions.SubscribeForUpdates();

            FollowerBoosters.onPolynomialUpdated += PolynomialUpdatedHandler;
            FollowerBoosters.SubscribeForUpdates();

              
            // Trends have no update events of their own, so only their additions are watched.
            MySelfieStory2.HashtagTrends.DataService.SubscribeForDataAdded(OnHashtagTrendAddedHandler);
            MySelfieStory2.AuthorTrends.DataService.SubscribeForDataAdded(OnAuthorTrendAddedHandler);
        }

        public void UnsubscribeFromUpdates()
        {
            // Detaches everything in the reverse order of SubscribeForUpdates.
            MySelfieStory2.AuthorTrends.DataService.UnsubscribeForDataAdded(OnAuthorTrendAddedHandler);
            MySelfieStory2.HashtagTrends.DataService.UnsubscribeForDataAdded(OnHashtagTrendAddedHandler);

            FollowerBoosters.onPolynomialUpdated -= PolynomialUpdatedHandler;
            FollowerBoosters.UnsubscribeFromUpdates();

            Promotions.onPolynomialUpdated -= PolynomialUpdatedHandler;
            Promotions.UnsubscribeFromUpdates();

            MySelfieStory2.Selfies.DataService.UnsubscribeForDataAdded(OnSelfieAddedHandler);

            foreach(var s in Selfies)
            {
                s.Attraction.onPolynomialUpdated -= PolynomialUpdatedHandler;
                s.Views.onPolynomialUpdated -= PolynomialUpdatedHandler;
                s.UnsubscribeFromUpdates();
            }
        }

        private void OnSelfieAddedHandler(SelfieData data)
        {
            // A selfie added at runtime is subscribed and hooked at once, because
            // SubscribeForUpdates only covered the selfies present when it ran.
            var activity = new SelfieActivity(data);
            activity.SubscribeForUpdates();
            activity.Views.onPolynomialUpdated += PolynomialUpdatedHandler;
            activity.Attraction.onPolynomialUpdated += PolynomialUpdatedHandler;

            Selfies.Add(activity);
            // Clears the cache so the new selfie appears in the next SelfiePolynomials read.
            PolynomialUpdatedHandler();
        }

        private void OnHashtagTrendAddedHandler(HashtagTrends.TrendData data)   
        {
            var activity = new HashtagTrendActivity(data);
            HashtagTrends.Add(activity);
            PolynomialUpdatedHandler();
        }

        private void OnAuthorTrendAddedHandler(AuthorTrends.AuthorTrendData data)
        {
            var activity = new AuthorTrendActivity(data);
            AuthorTrends.Add(activity);
            PolynomialUpdatedHandler();
        }
    }
}
