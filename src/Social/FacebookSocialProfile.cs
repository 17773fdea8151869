namespace RalmeNex.Social
{
	/// <summary>
	/// A Facebook user, made by FBUtils from graph data.
	/// </summary>
	public class FacebookSocialProfile : SocialProfile
	{
		public FacebookSocialProfile(string id, string firstName, string lastName, string photoUrl)
			: base(id, firstName, lastName, photoUrl)
		{
		}
	}
}
