/*
 * The kinds of money a wallet distinguishes between.
 */
namespace RalmeNex.MySelfieStory2.Wallet
{
	public enum WalletMoneyType
	{
		Real, Coins, Diamonds, Rewarded
	}
}
