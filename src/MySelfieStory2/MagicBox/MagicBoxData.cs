/*
 * Serializable magic box state: two box balances and the daily box's reset time.
 */
using System;

namespace RalmeNex.MySelfieStory2.MagicBox
{
    [Serializable]
    public class MagicBoxData
    {
        public int defaultBoxBalance = 50;
        public int dailyBoxBalance = 300;

        public long dailyBoxResetTime;
    }
}
