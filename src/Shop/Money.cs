using System;
using UnityEngine;

namespace RalmeNex.Shop
{
	/// <summary>
	/// An amount of some currency. The amount can also be given as text (a store's localized
	/// price); without text it is shown as the number.
	/// </summary>
	[Serializable]
	public class Money
	{
		[SerializeField]
		private int id;
		[SerializeField]
		private int count;
		[SerializeField]
		private string amountText;
		[SerializeField]
		private string currencyCode;

		public Money()
		{
		}

		public Money(int id)
		{
			this.id = id;
		}

		public Money(int id, int amount, string currencyCode)
		{
			this.id = id;
			this.count = amount;
			this.currencyCode = currencyCode;
		}

		public Money(int id, string amountText, string currencyCode)
		{
			this.id = id;
			this.amountText = amountText;
			this.currencyCode = currencyCode;
		}

		public virtual int Id
		{
			get { return id; }
		}

		public virtual int Amount
		{
			get { return count; }
			set { count = value; }
		}

		public virtual string AmountText
		{
			get { return string.IsNullOrEmpty(amountText) ? Amount.ToString() : amountText; }
			protected set { amountText = value; }
		}

		public virtual string CurrencyCode
		{
			get { return currencyCode ?? string.Empty; }
		}

		/// <summary>
		/// Currency code followed by the amount text, as the price labels show it.
		/// </summary>
		public string FullText
		{
			get { return CurrencyCode + AmountText; }
		}
	}
}
