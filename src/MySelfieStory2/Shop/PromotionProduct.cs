/*
 * Shop product that activates one promotion by ID through the promotions DataService and always
 * reports success. Title and Description are localization keys built from the ID, so promotion 7
 * uses 7_Title and 7_Description. Id is fixed as Promotion.
 */
namespace RalmeNex.MySelfieStory2.Shop
{
    using RalmeNex.MySelfieStory2.Promotions;
    using RalmeNex.Shop;
    using RalmeNex.Localization;

    public class PromotionProduct : IProduct
    {
        public int PromotionId { get; private set; }

        public PromotionProduct(int promotionId)
        {
            this.PromotionId = promotionId;
        }

        public bool TryApply()
        {
            DataService.ActivatePromotion(this.PromotionId);
            return true;
        }

        public string Id { get { return "Promotion"; } }
        public string Title { get { return LocalizationManager.GetTranslation(string.Format("{0}_Title", PromotionId)); } }
        public string Description { get { return LocalizationManager.GetTranslation(string.Format("{0}_Description", PromotionId)); } }
    }
}
