/*
 * Bundles one selfie's views and attraction sources under its id and forwards subscribe and
 * unsubscribe calls to both. ProfileActivity hooks their onPolynomialUpdated events itself, so
 * these calls only start or stop the data service handlers.
 */
using UnityEngine;
using RalmeNex.Polynomials;
using RalmeNex.MySelfieStory2.Selfies;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    public class SelfieActivity
    {   
        public SelfieActivity(SelfieData data)
        {
            SelfieId = data.id;
            Views = new SelfieViews(data);
            Attraction = new SelfieAttraction(data);
        }

        public string SelfieId { get; private set; }
        
        public SelfieViews Views { get; private set; }
        public SelfieAttraction Attraction { get; private set; }

        public void SubscribeForUpdates()
        {
            Views.SubscribeForUpdates();
            Attraction.SubscribeForUpdates();    
        }

        public void UnsubscribeFromUpdates()
        {
            Views.UnsubscribeFromUpdates();
            Attraction.UnsubscribeFromUpdates();
        }
    }
}
