/*
 * Adds a play-on purchase to the pause view model. Each Refresh prices a PlayOnProduct by how many
 * play-ons this game has already used, and pays for it through the wallet.
 */
using System;
using UnityEngine;

using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.MySelfieStory2.Shop;
using RalmeNex.Shop;

namespace RalmeNex.MySelfieStory2.BallsGame
{
	public class GamePlayOnViewModel : GamePauseViewModel
	{
		public GamePlayOnViewModel (){}

		public string Title { 
			get {
				var key = Game.IsTimeGame ? "GameOver_Title_Seconds" : "GameOver_Title_Taps";
				return Localization.LocalizationManager.GetTranslation(key);
			}
		}

		public ShopItem ShopItem { get; private set; }

		public override void Refresh (Game game)
		{
			var product = new PlayOnProduct (game);
			var playOnPrice = game.LevelConfig.GetPlayOnPrice (game.Progress.PlayOnActivatedCount);
			var paymentMethod = new WalletPaymentMethod (playOnPrice);
			// The first Refresh creates the ShopItem. Later calls update that same instance in
			// place instead of replacing it.
			if (ShopItem == null) {
				ShopItem = new ShopItem (product, paymentMethod);
			} else {
				ShopItem.SetPaymentMethod (paymentMethod);
				ShopItem.SetProduct (product);
			}
			// The base call runs last, after the ShopItem has been built from the passed game.
			base.Refresh (game);
		}
	}
}
