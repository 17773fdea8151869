/*
 * Shop product that calls PlayOn on the given ball game's progress and always reports success.
 * Only the description depends on the game: it states 10 seconds for a time game and 5 taps
 * otherwise.
 */
namespace RalmeNex.MySelfieStory2.Shop
{
    using RalmeNex.MySelfieStory2.BallsGame;
    using RalmeNex.MySelfieStory2.Wallet;
    using RalmeNex.Shop;
    using System;

    public class PlayOnProduct : IProduct
    {
        private Game game;

        public PlayOnProduct(Game game)
        {
            this.game = game;
        }

        public bool TryApply()
        {
            game.Progress.PlayOn();
            return true;
        }

        public string Id { get { return "PlayOn"; } }
        public string Title { get { return "PlayOn"; } }
        public string Description { get { return string.Format("Gives {0} more {1}", this.game.IsTimeGame? 10 : 5 , this.game.IsTimeGame? "seconds": "taps"); } }
    }
}
