/*
 * Keeps the active promotions and builds a polynomial made of a constant 1 plus every promotion's
 * function, each of which contributes its growth rate only inside its window. A promotion
 * activation event appends a new PromotionActivity and raises onPolynomialUpdated, which
 * ProfileActivity uses to drop its cache.
 */
using System.Collections.Generic;
using RalmeNex.Polynomials;
using RalmeNex.MySelfieStory2.Promotions;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    public class PromotionsActivity : IPolynomial
    {
        public List<PromotionActivity> Promotions;

        public PromotionsActivity()
        {
            Promotions = new List<PromotionActivity>();
            var promotions = DataService.GetPromotions();
            foreach (var p in promotions)
            {
                Promotions.Add(new PromotionActivity(p));
            }
        }

        // IPolynomial
        public System.Action onPolynomialUpdated { get; set; }
        private void NotifyPolynomialUpdated()
        {
            if(onPolynomialUpdated != null)
                onPolynomialUpdated();
        }
        
        public Polynomial GetPolynomial()
        {
            var poly = new Polynomial(this);

            var rateFunc = new ConstantFunc(1);
            poly.Add(rateFunc);

            // Promotions are added here rather than multiplied; follower boosters are multiplied
            // instead, which is why their DefaultValue is 1.
            foreach (var p in Promotions)
            {
                poly.Add(p);
            }

            return poly;
        }

        public void SubscribeForUpdates()
        {
            DataService.SubscribeForPromotionActivated(PromotionActivatedHandler);    
        }

        public void UnsubscribeFromUpdates()
        {
            DataService.UnsubscribeForPromotionActivated(PromotionActivatedHandler);
        }

        private void PromotionActivatedHandler(PromotionData data)
        {
            // Each activation appends a new entry without looking up an existing one by id, unlike
            // the booster refresh handler.
            Promotions.Add(new PromotionActivity(data));
            NotifyPolynomialUpdated();
        }
        // ~IPolynomial
    }
}
