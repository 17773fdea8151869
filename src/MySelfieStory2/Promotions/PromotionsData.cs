/*
 * Serializable records of promotion activations, each an id and an activation time in ticks. One
 * id may appear many times, and readers use the latest or the maximum end time.
 */
using System;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.Promotions
{
    [Serializable]
    public class PromotionsData
    {
        public List<PromotionData> promotions = new List<PromotionData>();
    }

    [Serializable]
    public struct PromotionData
    {
        public int id;
        public long activationTime;

        public PromotionData(int id, long activationTime)
        {
            this.id = id;
            this.activationTime = activationTime;
        }
    }

}
