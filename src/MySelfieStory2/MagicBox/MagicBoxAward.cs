/*
 * Runtime awards handed out by a magic box. The base class takes the icon sprite and price weight
 * from its config. Each subclass sets a localized title and a description, and its Apply credits
 * the player and logs the item to analytics. Wallet awards deposit money; booster awards add a
 * number of boosters of one ball type.
 */
using UnityEngine;
using RalmeNex.AssetBundles;
using RalmeNex.MySelfieStory2.BallsGame;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.MySelfieStory2.Analytics;
using RalmeNex.Localization;

namespace RalmeNex.MySelfieStory2.MagicBox
{
    public abstract class MagicBoxAward
    {
        public MagicBoxAward(MagicBoxAwardConfig config)
        {
            // The sprite uses the config's icon id and its platform-specific local path from
            // IconFullPath.
            this.Icon = new BundleSprite(config.IconId, config.IconFullPath);
            this.PriceWeight = config.priceWeight;
        }

        public BundleSprite Icon { get; private set; }
        public string AwardTitle { get; protected set; }
        public string AwardDescription { get; protected set; }
        public int PriceWeight { get; protected set; }

        public abstract void Apply();
    }

    public class WalletMagicBoxAward : MagicBoxAward
    {
        public WalletMagicBoxAward(WalletMagicBoxAwardConfig config) : base(config)
        {
            Award = config.award;
            // The title term is keyed by the numeric currency id; the description is the money's
            // FullText.
            AwardTitle = LocalizationManager.GetTranslation(RalmeNex.Localization.Terms.WalletMoney_Type_Title((int)Award.CurrencyId));
            AwardDescription = Award.FullText;
        }

        public WalletMoney Award { get; private set; }

        public override void Apply()
        {
            Wallet.DataService.Deposit(Award);
            ExternalAnalytics.LogItemCraftedFromMagicBox(Award.CurrencyId.ToString(), "money", Award.Amount);
        }
    }

    public class BoosterMagicBoxAward : MagicBoxAward
    {
        public BoosterMagicBoxAward(BoosterMagicBoxAwardConfig config) : base(config)
        {
            BoosterId = config.boosterId;
            Count = config.count;
            AwardTitle = LocalizationManager.GetTranslation(RalmeNex.Localization.Terms.BoosterProduct_Title(BoosterId.ToString()));
            // The description is the count with an x prefix, such as x3.
            AwardDescription = string.Format("x{0}", Count);
        }

        public BallType BoosterId { get; private set; }
        public int Count { get; private set; }

        public override void Apply()
        {
            Boosters.DataService.AddBooster(BoosterId, Count);
            ExternalAnalytics.LogItemCraftedFromMagicBox(BoosterId.ToString(), "booster", Count);
        }
    }
}
