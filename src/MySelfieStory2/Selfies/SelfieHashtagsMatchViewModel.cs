/*
 * Picks a random hashtag to offer for purchase for one selfie. The constructor builds a
 * description for each hashtag the config allows, sorts them, picks a match and subscribes to
 * hashtag-pack unlocks and to hashtag added or unheld events, so no separate subscribe call is
 * needed. Every pick rewrites the product of a single ShopItem. Dispose removes both subscriptions
 * and disposes the descriptions.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using RalmeNex.Shop;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Hashtags;
using RalmeNex.MySelfieStory2.Shop;
using RalmeNex.MySelfieStory2.Selfies;

namespace RalmeNex.MySelfieStory2.Selfies {
	public class SelfieHashtagsMatchViewModel {
		#region Properties
		public ShopItem ShopItem { get; private set; }
		public string SelfieId { get ; private set; }

		public List<SelfieHashtagDescription> Hashtags { get ; private set; }

		public System.Action<bool> onMatchedHashtagExist;

		private bool matchedHashtagExist;
		public bool MatchedHashtagExist { 
			get {
				return matchedHashtagExist;
			}
			private set {
				if (value != matchedHashtagExist) {
					matchedHashtagExist = value;
					if (onMatchedHashtagExist != null) {
						onMatchedHashtagExist.Invoke(matchedHashtagExist);
					}
				}
			}
		}

		public HashtagId MatchedHashtag { get; private set; }
		#endregion

		#region Constructor
		private SelfieHashtagsMatchViewModel() {
		}

		public SelfieHashtagsMatchViewModel(string selfieId) {
			this.SelfieId = selfieId;

			Hashtags = new List<SelfieHashtagDescription>();
			foreach (HashtagId hashtag in ConfigService.GetAvailableHashtagsForSelfie (SelfieId)) {
				SelfieHashtagDescription desc = new SelfieHashtagDescription (hashtag, SelfieId);
				Hashtags.Add (desc);
			}
			SortHashtags ();
			MatchHashtag();
			RalmeNex.MySelfieStory2.Hashtags.DataService.SubscribeForDataAdded (OnHashtagUnlockedHandler);
			DataService.SubscribeForHashtagAddedOrUnholded (OnHashtagAdded);
		}
		#endregion

		#region Main methods
		/// <summary>
		/// Candidates are hashtags that are unlocked but not yet published. With 3 candidates,
		/// Random.Range(0, 3) returns 0, 1 or 2, since the int overload excludes the upper bound.
		/// With none, MatchedHashtagExist becomes false and MatchedHashtag keeps its previous
		/// value, which still goes into the product.
		/// </summary>
		private void MatchHashtag() {
			List<HashtagId> hashtags = new List<HashtagId> ();
			foreach (SelfieHashtagDescription desc in Hashtags) {
				if (desc.IsUnlocked && !desc.IsPublished) {
					hashtags.Add (desc.Id);
				}
			}
			if (hashtags.Count > 0) {
				int itemIndex = UnityEngine.Random.Range (0, hashtags.Count);
				MatchedHashtag = hashtags [itemIndex];
				MatchedHashtagExist = true;
			} else {
				MatchedHashtagExist = false;
			}
			SelfieHashtagProduct product = new SelfieHashtagProduct (MatchedHashtag, SelfieId);
			// The price is read only when the ShopItem is first created; later calls only swap the
			// product.
			if (ShopItem == null) {
				WalletPaymentMethod paymentMethod = new WalletPaymentMethod (ConfigService.GetPriceForSelfieHashtag (SelfieId));
				ShopItem = new ShopItem (product, paymentMethod);
			} else {
				ShopItem.SetProduct (product);
			}
		}

		private void SortHashtags() {
			// Published hashtags come first, because true sorts above false in descending order,
			// then those needing the fewest further selfies to unlock.
			Hashtags = Hashtags.OrderByDescending(h => h.IsPublished).ThenBy(h => h.SelfieLeftCountToUnlock).ToList();
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// A pack unlock can change which hashtags are unlocked, so the pick is redone; the order
		/// is not re-sorted here.
		/// </summary>
		private void OnHashtagUnlockedHandler(HashtagPackData hashtagData) {
			MatchHashtag ();
		}

		/// <summary>
		/// Only events for this selfie with holdded false re-sort and re-pick.
		/// </summary>
		private void OnHashtagAdded(SelfieData.SelfieHashtagData hashtagData, SelfieData data) {
			if (data.id == SelfieId && hashtagData.holdded == false) {
				SortHashtags ();
				MatchHashtag ();
			}
		}
		#endregion

		#region Disposing
		public void Dispose() {
			DataService.UnsubscribeForHashtagAddedOrUnholded (OnHashtagAdded);
			RalmeNex.MySelfieStory2.Hashtags.DataService.UnsubscribeForDataAdded (OnHashtagUnlockedHandler);
			foreach (SelfieHashtagDescription desc in Hashtags) {
				desc.Dispose ();
			}
			Hashtags.Clear ();
			ShopItem = null;
		}
		#endregion
	}
}
