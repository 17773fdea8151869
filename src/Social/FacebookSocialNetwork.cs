using System.Collections.Generic;
using SignIn;

namespace RalmeNex.Social
{
	/// <summary>
	/// Facebook; users come as graph data (id, first_name, last_name, picture.data.url).
	/// </summary>
	public class FacebookSocialNetwork : SocialNetworkBase
	{
		public FacebookSocialNetwork() : base(SignInClient.Facebook)
		{
		}

		protected override SocialProfile MakeProfile(Dictionary<string, object> user)
		{
			return FBUtils.FacebookSocialProfileDict(user);
		}
	}
}
