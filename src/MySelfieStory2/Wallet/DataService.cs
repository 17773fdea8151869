/*
 * Stores a balance for each currency in PlayerPrefs as JSON and lets callers read, check, add and
 * subtract amounts. A shared instance is created on first use and loads the wallet the first time
 * its data is read. Every lookup goes through GetMoneyData, which may add and save a starting
 * entry for a currency not yet seen. Deposit and Withdrawal change the count, save the whole
 * wallet and then send subscribers the new balance as a WalletMoney.
 */
using System;
using RalmeNex.Shop;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.Wallet
{
    public class DataService
    {
        private const string WALLET_DATA_PLAYERPREFS_KEY = "Wallet";

        private static DataService instance;

        /// <summary>
        /// Multicast callback invoked after each Deposit or Withdrawal, with subscriptions added
        /// and removed through the static methods.
        /// </summary>
        private Action<WalletMoney> onMoneyUpdated;

        public DataService()
        {  
        }
        public static void SubscribeForMoneyUpdated(Action<WalletMoney> action)
        {
            Instance.onMoneyUpdated += action;
        }

        public static void UnsubscribeForMoneyUpdated(Action<WalletMoney> action)
        {
            Instance.onMoneyUpdated -= action;
        }

        public static WalletMoney GetMoney(WalletMoneyType moneyId)
        {
            var moneyData = Instance.GetMoneyData((int)moneyId);
            return new WalletMoney(moneyId, moneyData.count);
        }

        /// <summary>
        /// Computes the shortfall as bill minus balance: with 10 held, a bill of 30 gives amount
        /// 20, reminder 20 and false, while a bill of 5 gives -5, reminder 0 and true.
        /// </summary>
        public static bool Enough(Money bill, out WalletMoney reminder)
        {
            int amount = bill.Amount - Instance.GetMoneyData(bill.Id).count;
            reminder = new WalletMoney(bill.Id, amount > 0 ? amount : 0);
            return amount <= 0;
        }

        public static void Withdrawal(Money value)
        {
            var moneyData = Instance.GetMoneyData(value.Id);
            moneyData.count -= value.Amount;
            // Saving before notifying keeps prefs current even if a subscriber throws.
            Instance.SaveDataToPrefs();
            Instance.NotifyMoneyUpdated(moneyData);
        }

        public static void Deposit(Money value)
        {
            var moneyData = Instance.GetMoneyData(value.Id);
            moneyData.count += value.Amount;
            Instance.SaveDataToPrefs();
            Instance.NotifyMoneyUpdated(moneyData);
        }

        private static DataService Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DataService();
                }
                return instance;
            }
        }

        private WalletData Data
        {
            get
            {
                if (data == null)
                {
                    data = LoadDataFromPrefs();
                }
                return data;
            }
        }

        private WalletData data;

        /// <summary>
        /// Subscribers get a new WalletMoney built from the entry's id and count, not the entry
        /// itself.
        /// </summary>
        private void NotifyMoneyUpdated(MoneyData data)
        {
            if(onMoneyUpdated != null)
            {
                onMoneyUpdated(new WalletMoney(data.id, data.count));
            }
        }

        private MoneyData GetMoneyData(int moneyId)
        {
            foreach (var moneyData in Data.moneyList)
            {
                if (moneyData.id == moneyId) return moneyData;
            }
            // The first lookup of a currency creates its entry with a starting amount (Coins
            // 10, Diamonds 5, others 0) and saves at once, so even GetMoney can write prefs.
            var md = new MoneyData();
            md.id = moneyId;
            md.count = (moneyId == (int)WalletMoneyType.Coins) ? 10 :
                    (moneyId == (int)WalletMoneyType.Diamonds) ? 5 : 0;
            Data.moneyList.Add(md);
            SaveDataToPrefs();
            return md;

        }

        private WalletData LoadDataFromPrefs()
        {
            var dataStr = PlayerPrefs.GetString(WALLET_DATA_PLAYERPREFS_KEY);
            // An absent or empty key gives a fresh WalletData instead of a parse attempt.
            if (!string.IsNullOrEmpty(dataStr))
            {
                return JsonUtility.FromJson<WalletData>(dataStr);    
            }
            return new WalletData();
        }

        private void SaveDataToPrefs()
        {
            // Serializes the whole wallet each time, so every change rewrites the single prefs
            // key.
            var dataStr = JsonUtility.ToJson(Data);
            PlayerPrefs.SetString(WALLET_DATA_PLAYERPREFS_KEY, dataStr);
            PlayerPrefs.Save();
        }
    }
}
