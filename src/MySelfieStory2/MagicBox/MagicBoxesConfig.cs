/*
 * Serializable magic box settings: the unlock price, the daily period in minutes, open price
 * weights for the default and daily boxes, and the award ids each box can give.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RalmeNex.AssetBundles;
using RalmeNex.MySelfieStory2.Wallet;

namespace RalmeNex.MySelfieStory2.MagicBox
{
    [Serializable]
    public class MagicBoxesConfig
    {
        [Serializable]
        public struct MagicBoxAwardItem
        {
            public int awardId;
        }

        public WalletMoney unlockMagicBoxPrice;
        public int dailyPeriodMinutes;

        public int defaultBoxOpenPriceWeight = 10;
        public int dailyBoxOpenPriceWeight = 50;

        public List<MagicBoxAwardItem> defaultMagicBoxAwards;
        public List<MagicBoxAwardItem> dailyMagicBoxAwards;

    }
}
