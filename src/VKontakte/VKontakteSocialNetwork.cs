/*
 * Connects VKontakte to the shared social network base: it hands the base the VKontakte sign-in
 * client and turns each VK user field map into a VKontakteSocialProfile.
 */
using System.Collections.Generic;
using RalmeNex.Social;
using SignIn;

namespace RalmeNex.VKontakte
{
    /// <summary>
    /// VKontakte; users come as VK user fields.
    /// </summary>
    public class VKontakteSocialNetwork : SocialNetworkBase
    {
        public VKontakteSocialNetwork() : base(SignInClient.VKontakte)
        {
        }

        protected override SocialProfile MakeProfile(Dictionary<string, object> user)
        {
            return VKontakteSocialProfile.FromUser(user);
        }
    }
}
