/*
 * Builds a profile activity from a top-selfie record, starting at its activation time, with a
 * duration and a views growth taken from config by top id.
 */
using RalmeNex.MySelfieStory2.TopSelfies;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    public class TopFeatureActivity : EndingFunc
    {
        public int TopId { get; private set; }

        public TopFeatureActivity(TopSelfieData data)
        {
            TopId = data.id;
            InitialTime = data.activationTime;
            // Config gives minutes, and the activity stores seconds, so 5 minutes becomes 300.
            DurationSeconds = ConfigService.GetDurationMinutes(TopId) * 60;
            Value = ConfigService.GetViewsGrowth(TopId);
        }
    }

}
