/*
 * Shop product that deposits a money award into the wallet and adds privilege points, default 0,
 * always reporting success. Title is the award's full text; ConfigService creates one per
 * configured wallet shop item.
 */
namespace RalmeNex.MySelfieStory2.Shop
{
    using RalmeNex.MySelfieStory2.Privilege;
    using RalmeNex.MySelfieStory2.Wallet;
    using RalmeNex.Shop;

    public class WalletProduct : IProduct
    {
        public Money MoneyAward { get; private set; }
        public int PrivilegePoints { get; private set; }

        public WalletProduct(Money money, int privilegePoints = 0)
        {
            this.MoneyAward = money;
            this.PrivilegePoints = privilegePoints;
        }

        public bool TryApply()
        {
            Wallet.DataService.Deposit(this.MoneyAward);
            Privilege.DataService.AddPoints(this.PrivilegePoints);
            return true;
        }

        public string Id { get { return "WalletProduct"; } }
        public string Title { get { return this.MoneyAward.FullText; } }
        public string Description { get { return "Gives money"; } }
    }
}
