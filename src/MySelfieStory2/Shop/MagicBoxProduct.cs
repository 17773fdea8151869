/*
 * Shop product wrapping a MagicBoxAward. TryApply applies the award and reports success, or
 * reports failure when the award is null. Id, Title and Description are all the fixed text
 * MagicBox.
 */
namespace RalmeNex.MySelfieStory2.Shop
{
    using RalmeNex.MySelfieStory2.MagicBox;
    using RalmeNex.Shop;

    public class MagicBoxProduct : IProduct
    {
        public int OpenPriceWeight { get; private set; }
        public MagicBoxAward Award { get; private set; }

        public MagicBoxProduct(MagicBoxAward award)
        {
            this.Award = award;
        }

        public bool TryApply()
        {
            if (Award != null)
            {
                Award.Apply();
                return true;
            }
            else
                return false;
        }

        public string Id { get { return "MagicBox"; } }
        public string Title { get { return "MagicBox"; } }
        public string Description { get { return "MagicBox"; } }
    }
}
