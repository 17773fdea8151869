/*
 * Models a timed author trend that raises a selfie's attraction for comments by one author. The
 * constructor reads the trend's author, that author's fame and an override fame from config, and
 * sets a time window in ticks. Apply builds a sub-polynomial from a window function and one term
 * per comment by that author, each worth the rate gap between the two fames, and adds it to a
 * SelfieAttraction polynomial.
 */
using System;
using System.Collections.Generic;
using RalmeNex.Polynomials;
using RalmeNex.MySelfieStory2.CommentsAuthors;
using RalmeNex.MySelfieStory2.AuthorTrends;
using RalmeNex.MySelfieStory2.Hashtags;
using RalmeNex.MySelfieStory2.Selfies;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    public class AuthorTrendActivity
    {
        public AuthorTrendActivity(AuthorTrendData data)
        {
            TrendId = data.id;
            InitialTime = data.activationTime;

            var durationMinutes = AuthorTrends.ConfigService.GetDurationMinutes(TrendId);
            // The duration is in minutes but times are in ticks, so 30 minutes puts FinishTime 30
            // × 600,000,000 = 18,000,000,000 ticks after InitialTime.
            FinishTime = TimeSpan.TicksPerMinute * durationMinutes + InitialTime;
            
            AuthorId = AuthorTrends.ConfigService.GetAuthorId(TrendId);
            AuthorFame = CommentsAuthors.ConfigService.GetAuthorFame(AuthorId);

            OverrideFame = AuthorTrends.ConfigService.GetOverrideFame(TrendId);
        }

        public int TrendId { get; private set; }

        public AuthorId AuthorId { get; private set; }
        public AuthorFame AuthorFame { get; private set; }
        public AuthorFame OverrideFame { get; private set; }

        public long InitialTime { get; private set; }
        public long FinishTime { get; private set; }

        public List<HashtagId> NecessaryHashtags;
        

        public void Apply(Polynomial poly)
        {
            var attraction = poly.Info as SelfieAttraction;
            if (attraction == null)
                return;

            var selfieId = attraction.SelfieId;

            var authorRate = Selfies.ConfigService.GetAttractionRateForAuthorFame(selfieId, this.AuthorFame);
            var overrideRate = Selfies.ConfigService.GetAttractionRateForAuthorFame(selfieId, this.OverrideFame);
            // Example: author rate 2 and override rate 5 give deltaRate 3. If the override rate is
            // not higher, Apply returns before poly is changed.
            var deltaRate = overrideRate - authorRate;
            
            if(deltaRate <= 0)
                return;    

            var trendsPoly = new Polynomial(this);

            // This function is 1 strictly after InitialTime up to and including FinishTime, and 0
            // (the unset default) outside that window.
            var trendFunc = new EndingFunc(1, InitialTime, FinishTime);

            trendsPoly.Multiply(trendFunc);
            
            foreach (var c in attraction.Comments)
            {
                if(c.AuthorId != this.AuthorId)
                    continue;
                
                var p = new ExistFunc(deltaRate);
                p.AddConditionFunc(c);
                trendsPoly.Add(p);
            }

            poly.Add(trendsPoly);
        }
    }
}
