/*
 * Wallet currency amount implementing the shop's Money type. The currency enum doubles as the
 * integer Id, and a non-positive amount is shown as the localized free label. Coins, diamonds and
 * rewarded currency map to inline sprite tags for the currency code, and other currencies use the
 * base code.
 */
using RalmeNex.Localization;
using RalmeNex.Shop;
using System;

namespace RalmeNex.MySelfieStory2.Wallet
{
	[Serializable]
	public class WalletMoney : Money
	{
		public WalletMoneyType currencyId;
		public int amount;
		/// <summary>
		/// The int constructor casts directly, so an id with no matching enum name is kept as it
		/// is.
		/// </summary>
		public WalletMoney(int id, int amount = 0) {
			this.currencyId = (WalletMoneyType)id;
			this.amount = amount;
		}
		public WalletMoney(WalletMoneyType currencyId, int amount = 0) {
			this.currencyId = currencyId;
			this.amount = amount;
		}
		public override int Id {
			get {
				return (int)currencyId;
			}
		}
		public override int Amount {
			get {
				return amount;
			}
			set {
				amount = value;
			}
		}

		public WalletMoneyType CurrencyId
		{
			get { return currencyId; }
		}

		public override string AmountText
		{
			get
			{
				if(Amount > 0)
				{
					return base.AmountText;
				} 
				return LocalizationManager.GetTranslation("Free_Label");
			}

			protected set
			{
				base.AmountText = value;
			}
		}
		public override string CurrencyCode
		{
			get
			{
				switch (CurrencyId)
				{
					case WalletMoneyType.Coins:
						return "<sprite name=coin>";
					case WalletMoneyType.Diamonds:
						return "<sprite name=diamond>";
					case WalletMoneyType.Rewarded:
						return "<sprite name=rewardedVideo>";
				}
				return base.CurrencyCode;
			}
		}
	}

}
