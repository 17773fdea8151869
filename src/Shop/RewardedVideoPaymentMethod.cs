/*
 * Uses watching a rewarded video for one placement as the payment. The price is a zero amount of
 * the Rewarded currency. GetPrice reports it only while a video is available; otherwise it reports
 * null and requests caching, as the constructor also does. BeginBuy shows the video and reports
 * the outcome through the receipt.
 */
namespace RalmeNex.Shop
{
    using RalmeNex.AdsMediation;
    using RalmeNex.MySelfieStory2.Advertisment;
    using RalmeNex.MySelfieStory2.Analytics;
    using RalmeNex.MySelfieStory2.Wallet;
    using System;

    public class RewardedVideoPaymentMethod : IPaymentMethod
    {
        private Money price;
        private string placementId;
        
        public RewardedVideoPaymentMethod(string placementId)
        {
            this.placementId = placementId;
            this.price = new WalletMoney(WalletMoneyType.Rewarded, 0);
            Advertisment.CacheRewardedVideo(placementId);
        }

        public void GetPrice(Action<Money> callback)
        {
            Money obj = null;
            if (Advertisment.GetRewardedVideoAvailableState(placementId))
            {
                obj = price;
            }
            else
            {
                Advertisment.CacheRewardedVideo(placementId);
            }
            if (callback != null)
            {
                callback(obj);
            }
        }

        public void BeginBuy(Action<Receipt> callback)
        {
            Receipt receipt = new Receipt();
            receipt.Price = this.price;
            // The receipt is created now, but its status is set only when the show result arrives.
            Advertisment.ShowRewardedVideo(this.placementId, (AdsShowResult r) => 
            {
                // Any state other than Finished, including Skipped, counts as a failed purchase.
                receipt.Status = ((r.finishState != AdsShowResult.State.Finished) ? PurchaseStatus.Failed : PurchaseStatus.OK);
                if (callback != null)
                {
                    callback(receipt);
                }
                // The purchase callback runs first; every result except Skipped is then registered
                // and logged as a rewarded impression with its network ID.
                if (r.finishState != AdsShowResult.State.Skipped)
                {
                    AdsScenario.RegisterAdsImpression();
                    ExternalAnalytics.LogAdsImpression("rewarded", r.networkId);
                }
            });
        }

        /// <summary>
        /// Confirm and cancel are empty because the price is zero and nothing is withdrawn.
        /// </summary>
        public void ConfirmBuyOperation(Receipt receipt)
        {
        }

        public void CancelBuyOperation(Receipt receipt)
        {
        }
    }
}
