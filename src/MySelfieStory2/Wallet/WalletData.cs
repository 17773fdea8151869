/*
 * Serializable wallet state. It is a list of money entries, each an id with a count, and the list
 * starts empty rather than null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace RalmeNex.MySelfieStory2.Wallet
{
    [Serializable]
    public class MoneyData
    {
        #region public variable

        public int id;
        public int count;

        #endregion
    }

    [Serializable]
    public class WalletData
    {
        #region public variable

        public List<MoneyData> moneyList = new List<MoneyData>();

        #endregion
    }
}
