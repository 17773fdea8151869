namespace RalmeNex.Shop
{
	/// <summary>
	/// Outcome of one purchase: the payment method sets Status (and, when money is short,
	/// ErrorMessage and Shortage); the shop item adds its Id, Name and Price.
	/// </summary>
	public class Receipt
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public Money Price { get; set; }
		public PurchaseStatus Status { get; set; }
		public string ErrorMessage { get; set; }
		/// <summary>
		/// What is still missing to pay the price; null when nothing is.
		/// </summary>
		public Money Shortage { get; set; }
	}
}
