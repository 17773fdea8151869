/*
 * Kinds of content a promotion can consist of.
 */
namespace RalmeNex.MySelfieStory2.Promotions
{
	public enum PromotionContentType
	{
		Bot,
		Share,
		MyTubeChannel,
		MobileAds,
		Gift,
		CrossPromo,
		Flyers,
		Events,
		RealityShow,
		TVAds,
		ComplexPromo
	}
}
