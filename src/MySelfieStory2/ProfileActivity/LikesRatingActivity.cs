/*
 * Reduces a selfie's likes to a single function. Each released like becomes an InfinityFunc that
 * starts at its attempt time and carries the attraction configured for its rating. The value at t
 * is the highest value among the likes already started. New or released likes for this selfie
 * arrive through the data service handler and are appended, while held likes are skipped.
 * SelfieAttraction multiplies its polynomial by this function.
 */
using System.Collections.Generic;
using RalmeNex.Polynomials;
using RalmeNex.MySelfieStory2.Selfies;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    public class LikesRatingActivity : IFunc
    {
        public LikesRatingActivity(string selfieId, List<SelfieData.SelfieLikesData> likesData)
        {
            SelfieId = selfieId;

            LikeFuncs = new List<InfinityFunc>();
            foreach(var ld in likesData)
            {
                // A held like counts only once it is released, as in the handler below.
                if (ld.holdded)
                    continue;
                var attraction = ConfigService.GetAttractionForSelfieRating(SelfieId, ld.rating);
                LikeFuncs.Add(new InfinityFunc(attraction, ld.attemptTime));
            }
        }

        public string SelfieId { get; private set; }

        public List<InfinityFunc> LikeFuncs { get; private set; }
        
        public void SubscribeForUpdates()
        {
            DataService.SubscribeForSelfieLikesAddedOrUnholded(LikesRatingAddedHandler);
        }

        public void UnsubscribeFromUpdates()
        {
            DataService.UnsubscribeForSelfieLikesAddedOrUnholded(LikesRatingAddedHandler);
        }

        private void LikesRatingAddedHandler(SelfieData.SelfieLikesData likesData, SelfieData selfieData)
        {
            if(selfieData.id != SelfieId || likesData.holdded)
                return;

            // A like that arrives through the event with rating 0 is not stored.
            if(likesData.rating == 0)
                return;

            var attraction = ConfigService.GetAttractionForSelfieRating(SelfieId, likesData.rating);
            LikeFuncs.Add(new InfinityFunc(attraction, likesData.attemptTime));
        }

        public float ValueAt(long t)
        {
            // Example: likes worth 2 from t = 10 and 5 from t = 20 give 0 at t = 5, 2 at t = 15
            // and 5 at t = 25. With no likes the result is 0, and a negative value never replaces
            // the starting 0.
            var max = 0f;
            foreach(var like in LikeFuncs)
            {
                if(t > like.InitialTime && like.Value > max)
                    max = like.Value;
            }
            return max;
        }

        public long RefreshTime(long t)
        {
            // Returns the earliest start still ahead of t across all likes, or long.MaxValue once
            // every like has started.
            var time = long.MaxValue;
            foreach(var like in LikeFuncs)
            {
                var timeCondition = like.RefreshTime(t);
                if(timeCondition < time)
                    time = like.RefreshTime(t);
            }
            return time;
        }
    }
}
