/*
 * Models a timed hashtag trend as an EndingFunc that carries the trend's views growth rate. Apply
 * adds this trend to a SelfieViews polynomial as a term gated on the selfie having at least one of
 * the trend's required hashtags.
 */
using System;
using System.Collections.Generic;
using RalmeNex.Polynomials;
using RalmeNex.MySelfieStory2.HashtagTrends;
using RalmeNex.MySelfieStory2.Hashtags;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    public class HashtagTrendActivity : EndingFunc
    {
        public HashtagTrendActivity(TrendData data)
        {
            TrendId = data.trendId;
            InitialTime = data.activationTime;
            // InitialTime is set first because the DurationSeconds setter adds to it; the
            // configured minutes are turned into seconds here.
            DurationSeconds = 60 * HashtagTrends.ConfigService.GetDurationMinutes(TrendId);
            Value = HashtagTrends.ConfigService.GetViewsGrowthRate(TrendId);
            NecessaryHashtags = HashtagTrends.ConfigService.GetNecessaryHashtags(TrendId);
        }
    
        public int TrendId { get; private set; }

        public List<HashtagId> NecessaryHashtags;

        public void Apply(Polynomial poly)
        {
            var views = poly.Info as SelfieViews;
            if(views == null)
                return;

            var trendsPoly = new Polynomial(this);
            trendsPoly.Add(this);            

            // This gate is 1 while any of the selfie's hashtags that the trend requires has a
            // positive value, and 0 otherwise, including when the selfie has none of them.
            var hashtagsFunc = new ExistFunc(1);
            foreach(var h in views.Hashtags)
            {
                if(NecessaryHashtags.Contains(h.HashtagId))
                    hashtagsFunc.AddConditionFunc(h);
            }
            trendsPoly.Multiply(hashtagsFunc);

            poly.Add(trendsPoly);
        }
        
    }
}
