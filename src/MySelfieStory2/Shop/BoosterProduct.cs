/*
 * Shop product that grants Count boosters of one BallType. TryApply passes them to the boosters
 * DataService with true as the third argument and always reports success. Id, Title and
 * Description all derive from the BallType name. For a type X the Id is Booster_X, and the title
 * and description are localized through terms built from that name.
 */
namespace RalmeNex.MySelfieStory2.Shop
{
    using RalmeNex.MySelfieStory2.Boosters;
    using RalmeNex.MySelfieStory2.BallsGame;
    using RalmeNex.Shop;
    using System;
    using RalmeNex.Localization;

    public class BoosterProduct : IProduct
    {
        public BallType BoosterId { get; private set; }
        public int Count { get; private set; }

        public BoosterProduct(BallType boosterId, int count)
        {
            this.BoosterId = boosterId;
            this.Count = count;
        }

        public bool TryApply()
        {
            DataService.AddBooster(this.BoosterId, this.Count, true);
            return true;
        }

        public string Id { get { return string.Format("Booster_{0}", this.BoosterId.ToString()); } }
        public string Title { get { return LocalizationManager.GetTranslation(Terms.BoosterProduct_Title(this.BoosterId.ToString())); } }
        public string Description { get { return LocalizationManager.GetTranslation(Terms.BoosterProduct_Description(this.BoosterId.ToString())); } }
    }
}
