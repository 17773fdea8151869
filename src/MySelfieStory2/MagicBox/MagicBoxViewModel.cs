/*
 * Holds the state shared by every magic box view model: box id, free and paid shop items, current
 * award and free-open availability. Subclasses fill this in their constructors and implement
 * refresh, reset and award registration. RegisterAward reads Award, so it depends on RefreshAward
 * having run.
 */
namespace RalmeNex.MySelfieStory2.MagicBox
{
    using RalmeNex.Localization;
    using RalmeNex.Shop;

    public abstract class MagicBoxViewModel
    {
        /// <summary>
        /// Invoked only when IsFreeItemAvailable actually changes value, never on a repeated
        /// identical assignment.
        /// </summary>
        public System.Action<bool> onFreeItemStateUpdated;

        private bool isFreeItemAvailable;

        protected MagicBoxViewModel()
        {
        }

        public int BoxId { get; protected set; }

        public string OpenBoxLabel 
        { 
            get
            {
                // The localization term depends on BoxId, so each box gets its own open label.
                return LocalizationManager.GetTranslation(Terms.MagicBox_Open_Title(BoxId));
            }
        }

        public ShopItem FreeShopItem { get; protected set; }

        public ShopItem ShopItem { get; protected set; }

        public MagicBoxAward Award { get; protected set; } 

        public bool IsFreeItemAvailable
        {
            get
            {
                return this.isFreeItemAvailable;
            }

            protected set
            {
                if (this.isFreeItemAvailable != value)
                {
                    this.isFreeItemAvailable = value;
                    this.onFreeItemStateUpdated?.Invoke(this.isFreeItemAvailable);
                }
            }
        }

        public string ElapsedTimeText { get; protected set; }

        /// <summary>
        /// Cost of opening in price-weight units. Subclasses subtract the award's price weight from
        /// it when registering.
        /// </summary>
        protected int OpenPriceWeight { get; set; }

        public abstract void RefreshAward();

        public abstract void RefreshFreeItemState();

        public abstract void Reset();

        public abstract void RegisterAward();
    }
}
