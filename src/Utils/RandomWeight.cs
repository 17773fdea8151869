using System.Collections.Generic;

namespace RalmeNex.Utils
{
    /// <summary>
    /// Weighted random choice: an item is picked with a chance of its weight over the sum of all
    /// weights. Items with no positive weight are never picked.
    /// </summary>
    public static class RandomWeight
    {
        public interface WeightValue
        {
            int RandomWeight { get; }
        }

        /// <summary>
        /// Returns default when the list is empty or no item has a positive weight.
        /// </summary>
        public static T Random<T>(List<T> list) where T : WeightValue
        {
            if (list == null)
            {
                return default(T);
            }

            int total = 0;
            foreach (var item in list)
            {
                if (item.RandomWeight > 0)
                {
                    total += item.RandomWeight;
                }
            }
            if (total <= 0)
            {
                return default(T);
            }

            int roll = UnityEngine.Random.Range(0, total);
            foreach (var item in list)
            {
                if (item.RandomWeight <= 0)
                {
                    continue;
                }
                if (roll < item.RandomWeight)
                {
                    return item;
                }
                roll -= item.RandomWeight;
            }
            return default(T);
        }
    }
}
