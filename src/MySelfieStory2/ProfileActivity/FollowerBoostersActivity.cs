/*
 * Keeps the profile's follower boosters and builds a polynomial that starts from a constant 1 and
 * is multiplied by every booster, so each booster scales the result only inside its window. A
 * booster refresh event either updates the matching booster's times or adds a new booster. Every
 * such change raises onPolynomialUpdated, which ProfileActivity uses to drop its cached
 * polynomials. SubscribeForUpdates and UnsubscribeFromUpdates register and remove the same
 * handler, so they must be called in pairs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RalmeNex.Polynomials;
using RalmeNex.MySelfieStory2.FollowerBoosters;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    public class FollowerBoostersActivity : IPolynomial
    {
        public List<FollowerBoosterActivity> Boosters;

        public FollowerBoostersActivity()
        {
            Boosters = new List<FollowerBoosterActivity>();
            var boosters = DataService.GetBoosters();
            foreach (var b in boosters)
            {
                Boosters.Add(new FollowerBoosterActivity(b));
            }
        }

        // IPolynomial
        public Action onPolynomialUpdated { get; set; }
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

            foreach (var b in Boosters)
            {
                poly.Multiply(b);
            }

            return poly;
        }

        public void SubscribeForUpdates()
        {
            DataService.SubscribeForBoosterRefreshed(BoosterRefreshedHandler);    
        }

        public void UnsubscribeFromUpdates()
        {
            DataService.UnsubscribeForBoosterRefreshed(BoosterRefreshedHandler);
        }

        private void BoosterRefreshedHandler(FollowerBoosterData data)
        {
            foreach (var b in Boosters)
            {
                // Boosters are matched by id. Only the first booster with that id is refreshed,
                // and the method then returns, so no new entry is added.
                if((int)b.BoosterId != data.id)
                    continue;

                b.RefreshData(data);
                NotifyPolynomialUpdated();
                return;
            }

            Boosters.Add(new FollowerBoosterActivity(data));
            NotifyPolynomialUpdated();
        }
        // ~IPolynomial
    }
}
