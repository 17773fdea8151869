/*
 * Gives a newly published selfie a temporary views boost as an EndingFunc that starts at its
 * publish time and lasts the configured number of minutes. InitialTime is set before
 * DurationSeconds, because the DurationSeconds setter reads it.
 */
using RalmeNex.MySelfieStory2.Selfies;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    public class NewFeatureActivity : EndingFunc
    {
        public NewFeatureActivity(SelfieData selfieData)
        {
            InitialTime = selfieData.publishedTime;
            DurationSeconds = 60 * ConfigService.GetDurationForNewFeature(selfieData.id);
            Value = ConfigService.GetViewsGrowthForNewFeature(selfieData.id);
        }      
    }
}
