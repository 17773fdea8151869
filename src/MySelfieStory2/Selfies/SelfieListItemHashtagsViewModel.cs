/*
 * Holds the hashtag ids of one selfie for a list entry and turns them into display strings.
 * Refresh replaces the list with the one from the data service. After SubscribeForUpdates, each
 * hashtag added or unheld for this selfie is appended and onHashtagsUpdated is raised.
 */
using System.Collections.Generic;
using UnityEngine;
using RalmeNex.MySelfieStory2.Hashtags;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2;

namespace RalmeNex.MySelfieStory2.Selfies {
	public class SelfieListItemHashtagsViewModel {
		#region Properties
		public string SelfieId { get ; private set; }

		public List<HashtagId> Hashtags { get; private set; }

		/// <summary>
		/// Number of hashtag titles shown before the rest are folded into one "more" entry.
		/// </summary>
		private const int MAX_HASHTAGS_COUNT = 5;

		#region TEXT Properties
		public List<string> HashtagsStrings {
			get {
				List<string> list = new List<string> ();
				if (Hashtags.Count == 0) {
					return list;
				} else {
					// Example: 7 hashtags give 5 titles plus one entry formatted with 2; exactly 5
					// give 5 titles and no extra entry.
					for (int i = 0; i < Mathf.Min(MAX_HASHTAGS_COUNT, Hashtags.Count); i++) {
						list.Add (RalmeNex.MySelfieStory2.Hashtags.ConfigService.GetHashtagTitle (Hashtags [i]));
					}
					if (Hashtags.Count > MAX_HASHTAGS_COUNT) {
						string format = LocalizationManager.GetTranslation ("Selfie_Hashtags_More_Format");
						list.Add (string.Format (format, Hashtags.Count - MAX_HASHTAGS_COUNT));
					}
					return list;
				}
			}
		}
		#endregion

		public System.Action<SelfieListItemHashtagsViewModel> onHashtagsUpdated;
		#endregion

		#region Constructor
		public SelfieListItemHashtagsViewModel(string selfieId) {
			Hashtags = new List<HashtagId> ();
			Refresh (selfieId);
		}
		#endregion

		#region Main methods
		public void Refresh(string selfieId) {
			SelfieId = selfieId;
			Hashtags = DataService.GetHashtagsForSelfieData (DataService.GetSelfieData (selfieId));
		}
		#endregion

		#region Subscribers logic
		public void SubscribeForUpdates() {
			DataService.SubscribeForHashtagAddedOrUnholded (OnHashtagAddedHandler);
		}
		#endregion

		#region Disposing
		public void Dispose() {
			DataService.UnsubscribeForHashtagAddedOrUnholded (OnHashtagAddedHandler);
			this.Hashtags.Clear ();
			SelfieId = null;
		}
		#endregion

		/// <summary>
		/// Only events for this selfie with holdded false append; the stored id is cast to
		/// HashtagId.
		/// </summary>
		private void OnHashtagAddedHandler(SelfieData.SelfieHashtagData hashtagData, SelfieData selfieData) {
			if (selfieData.id == SelfieId && hashtagData.holdded == false) {
				HashtagId id = (HashtagId)hashtagData.id;
				Hashtags.Add (id);
				if (onHashtagsUpdated != null) {
					onHashtagsUpdated.Invoke (this);
				}
			}
		}
	}
}
