/*
 * Shop product that refreshes one follower booster for DurationSeconds. TryApply calls
 * RefreshPlayTimeBooster when InPlayTime is set, which the public constructor defaults to false,
 * and RefreshBooster otherwise. It always reports success. Id is the booster's enum name; Title
 * and Description are the fixed text Story.
 */
namespace RalmeNex.MySelfieStory2.Shop
{
    using RalmeNex.MySelfieStory2.FollowerBoosters;
    using RalmeNex.Shop;

    public class FollowerBoosterProduct : IProduct
    {
        public FollowerBoosterId BoosterId { get; private set; }
        public int DurationSeconds { get; private set; }
        public bool InPlayTime { get; private set; }

        private FollowerBoosterProduct() { }

        public FollowerBoosterProduct(FollowerBoosterId boosterId, int durationSeconds, bool inPlayTime = false)
        {
            this.BoosterId = boosterId;
            this.DurationSeconds = durationSeconds;
            this.InPlayTime = inPlayTime;
        }

        public bool TryApply()
        {
            if (this.InPlayTime)
                DataService.RefreshPlayTimeBooster(this.BoosterId, this.DurationSeconds);
            else
                DataService.RefreshBooster(this.BoosterId, this.DurationSeconds);
            return true;
        }

        public string Id { get { return this.BoosterId.ToString(); } }
        public string Title { get { return "Story"; } }
        public string Description { get { return "Story"; } }
    }
}
