/*
 * Drives the default box, id 0, which opens only through a rewarded video and has no cooldown. Its
 * free state stays true and its state and reset hooks do nothing.
 */
namespace RalmeNex.MySelfieStory2.MagicBox
{
    using RalmeNex.MySelfieStory2.Boosters;
    using RalmeNex.MySelfieStory2.Shop;
    using RalmeNex.Shop;
    
    public class DefaultMagicBoxViewModel : MagicBoxViewModel
    {
        public DefaultMagicBoxViewModel()
        {
            BoxId = 0;
            OpenPriceWeight = ConfigService.DefaultBoxOpenPriceWeight;

            var paymentMethod = new RewardedVideoPaymentMethod("BlueMagicBox");

            FreeShopItem = new ShopItem(paymentMethod);
            // There is no paid option, so code using ShopItem has to handle null for this box.
            ShopItem = null;

            IsFreeItemAvailable = true;
            ElapsedTimeText = string.Empty;
        }

        public override void RefreshAward()
        {
            Award = AwardScenarioService.GetAwardForDefaultBox(ScenarioService.GetAvailableBoosters());
            var product = new MagicBoxProduct(Award);
            
            FreeShopItem.SetProduct(product);
            FreeShopItem.GetPrice();
        }

        public override void RefreshFreeItemState()
        {
        }
        
        public override void Reset()
        {
        }

        public override void RegisterAward()
        {
            // Uses the same balance rule as the daily box. The difference feeds the balance that
            // the next default-box draw reads. Award must already be set by RefreshAward.
            DataService.ApplyDefaultBoxBalance(OpenPriceWeight - Award.PriceWeight);
        }
    }
}
