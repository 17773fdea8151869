/*
 * Describes one hashtag as offered for one selfie. It covers title, relevance, views growth, how
 * many more selfies are needed to unlock its pack, whether the pack is unlocked and still new, and
 * whether the hashtag is already published on the selfie. The constructor subscribes to
 * selfie-added, selfie-changed and hashtag-pack-added notifications at once, so every instance
 * must be disposed to remove them. Properties change silently, with no callbacks, so views must
 * re-read them.
 */
using RalmeNex.AssetBundles;
using RalmeNex.Localization;
using RalmeNex.MySelfieStory2.Hashtags;
using RalmeNex.MySelfieStory2.Utils;
using RalmeNex.RealTime;
using System;

namespace RalmeNex.MySelfieStory2.Selfies
{
	public class SelfieHashtagDescription
	{
		public SelfieHashtagDescription(HashtagId hashtagId, string selfieId)
		{
			// RefreshHashtag can be called again later to point at another hashtag or selfie. The
			// handlers read the current Id, PackId and SelfieId, so the subscriptions stay valid.
			RefreshHashtag(hashtagId, selfieId);
			
			DataService.SubscribeForDataAdded(OnSelfieAddedHandler);
			DataService.SubscribeForDataChanged(OnSelfieChangedHandler);
			Hashtags.DataService.SubscribeForDataAdded(OnHashtagUnlockedHandler);
		}
		
		public HashtagId Id {get; private set;}
		public int PackId{get; private set;}
		public string SelfieId {get; private set;}
		public string Title {get; private set;}
		public float ViewsGrowth {get; private set;}
		public HashtagRelevance Relevance {get; private set;}
		
		public string ViewsGrowthText => ValueFormat.ViewsGrowth(ViewsGrowth);
		public string RelevancyText => Hashtags.ConfigService.GetHashtagRelevanceText(Relevance);
		
		public bool IsNew {get; private set;}
		public string IsNewText => LocalizationManager.GetTranslation("Selfie_Upgrade_New_Label");
		
		public bool IsUnlocked{get; private set;}
		public bool IsPublished{get; private set;}
		
		public string IsPublishedText => LocalizationManager.GetTranslation("Selfie_Hashtags_Panel_Published_Label");

		public int SelfieCountToUnlock{get; private set;}
		/// <summary>
		/// This is the required count minus the current selfie count, so it can reach zero or go
		/// negative. For example, 5 required with 7 owned gives -2.
		/// </summary>
		public int SelfieLeftCountToUnlock{get; private set;}
		public string SelfieLeftCountToUnlockText
		{
			get
			{
				var format = LocalizationManager.GetTranslation("Selfie_Hashtags_Panel_Unlock_Label_Format");
				// The plural form of the word is chosen from the same remaining count that fills
				// the format.
				var plural = LocalizationManager.GetTranslation(Terms.Photo_Plural(SelfieLeftCountToUnlock));
				return string.Format(format, SelfieLeftCountToUnlock, plural);
			}
		}

		public void RefreshHashtag(HashtagId hashtagId, string selfieId)
		{
			Id = hashtagId;
			SelfieId = selfieId;
			Title = Hashtags.ConfigService.GetHashtagTitle(Id);
			Relevance = ConfigService.GetRelevanceForSelfieHashtag(SelfieId, Id);
			ViewsGrowth = ConfigService.GetViewsGrowthForSelfieHashtag(SelfieId, Id);
			
			SelfieCountToUnlock = Hashtags.ConfigService.GetSelfiesCountToUnlock(Id);
			SelfieLeftCountToUnlock = SelfieCountToUnlock - DataService.GetSelfiesCount();

			PackId = Hashtags.ConfigService.GetHashtagPackId(Id);
			IsUnlocked = Hashtags.DataService.IsHashtagPackUnlocked(PackId);
			IsPublished = DataService.IsHashtagExist(SelfieId, Id);
			if (IsUnlocked)
			{
				// The pack activation time is read as ticks. The pack counts as new until one day
				// after activation, so a pack activated at 10:00 UTC stays new until 10:00 UTC the
				// next day.
				IsNew = new DateTime(Hashtags.DataService.GetData(PackId).activationTime).AddDays(1).CompareTo(RealDateTime.UtcNow) > 0;
			}
			else
			{
				IsNew = false;
			}
		}
		
		public void Dispose()
		{
			DataService.UnsubscribeForDataAdded(OnSelfieAddedHandler);
			DataService.UnsubscribeForDataChanged(OnSelfieChangedHandler);
			Hashtags.DataService.UnsubscribeForDataAdded(OnHashtagUnlockedHandler);
		}
		
		private void OnHashtagUnlockedHandler(HashtagPackData hashtagData)
		{
			// An unlock notification for this pack marks it as new without checking its activation
			// time. A later RefreshHashtag recomputes IsNew from the stored time.
			if (PackId == hashtagData.id)
			{
				IsUnlocked = true;
				IsNew = true;
			}
		}
		
		private void OnSelfieAddedHandler(SelfieData data)
		{
			// Any added selfie changes the total count, so the remaining count is recomputed
			// regardless of which selfie was added.
			SelfieLeftCountToUnlock = SelfieCountToUnlock - DataService.GetSelfiesCount();
		}
		
		private void OnSelfieChangedHandler(SelfieData selfieData)
		{
			if (selfieData.id == SelfieId)
			{
				// This uses the overload that takes the changed SelfieData instead of looking the
				// selfie up by id.
				IsPublished = DataService.IsHashtagExist(selfieData, Id);
			}
		}
	}
}
