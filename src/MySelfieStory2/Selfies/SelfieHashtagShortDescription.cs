/*
 * Holds a one-time snapshot of a hashtag's title, relevance and views growth for a selfie, with
 * their display texts. It has no unlock or publish state and makes no subscriptions, so there is
 * nothing to dispose.
 */
using RalmeNex.MySelfieStory2.Hashtags;
using RalmeNex.MySelfieStory2.Utils;

namespace RalmeNex.MySelfieStory2.Selfies
{
	public class SelfieHashtagShortDescription
	{
		public SelfieHashtagShortDescription(HashtagId hashtagId, string selfieId)
		{
			Id = hashtagId;
			SelfieId = selfieId;
			Title = Hashtags.ConfigService.GetHashtagTitle(Id);
			Relevance = ConfigService.GetRelevanceForSelfieHashtag(SelfieId, Id);
			ViewsGrowth = ConfigService.GetViewsGrowthForSelfieHashtag(SelfieId, Id);
		}
		
		public HashtagId Id {get; private set;}
		public string SelfieId {get; private set;}
		public string Title {get; private set;}
		public float ViewsGrowth {get; private set;}
		public HashtagRelevance Relevance {get; private set;}
		
		/// <summary>
		/// The texts are formatted on every read from the stored values.
		/// </summary>
		public string ViewsGrowthText => ValueFormat.ViewsGrowth(ViewsGrowth);
		public string RelevancyText => Hashtags.ConfigService.GetHashtagRelevanceText(Relevance);
	}
}
