/*
 * Holds the hashtag ids of one selfie as returned by DataService. After SubscribeForUpdates,
 * hashtag notifications for this selfie that have holdded set are appended and reported through
 * onHashtagAdded. Dispose removes the handler, clears the list and clears SelfieId.
 */
using RalmeNex.MySelfieStory2.Hashtags;
using System;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.Selfies
{
	public class SelfieDetailsHashtagsViewModel
	{
		public SelfieDetailsHashtagsViewModel(string selfieId)
		{
			// This empty list is replaced straight away, because Refresh assigns whatever list
			// GetHashtagsForSelfieData returns.
			Hashtags = new List<HashtagId>();
			Refresh(selfieId);
		}
		
		public void Refresh(string selfieId)
		{
			SelfieId = selfieId;
			Hashtags = DataService.GetHashtagsForSelfieData(DataService.GetSelfieData(selfieId));
		}
		
		public string SelfieId{get; private set;}
		public List<HashtagId> Hashtags {get; private set;}
		public Action<HashtagId> onHashtagAdded;
		
		public void SubscribeForUpdates()
		{
			DataService.SubscribeForHashtagAddedOrUnholded(OnHashtagAddedHandler);
		}
		
		public void Dispose()
		{
			DataService.UnsubscribeForHashtagAddedOrUnholded(OnHashtagAddedHandler);
			Hashtags.Clear();
			SelfieId = null;
		}
		
		public void UnholdHashtags()
		{
			DataService.UnholdHashtags(SelfieId);
		}
		
		private void OnHashtagAddedHandler(SelfieData.SelfieHashtagData hashtagData, SelfieData selfieData)
		{
			// Only notifications for this selfie with holdded set are added. The hashtag id is
			// cast from the data's id field.
			if (selfieData.id == SelfieId && hashtagData.holdded)
			{
				var hashtag = (HashtagId)hashtagData.id;
				Hashtags.Add(hashtag);
				if (onHashtagAdded != null)
					onHashtagAdded(hashtag);
			}
		}
	}
}
