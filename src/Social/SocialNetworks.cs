using System;
using System.Collections.Generic;
using RalmeNex.VKontakte;

namespace RalmeNex.Social
{
	/// <summary>
	/// One network object per type, made on first use and kept for the session, so login state
	/// and registered delegates are shared by every caller.
	/// </summary>
	public static class SocialNetworks
	{
		private static readonly Dictionary<SocialNetworkType, ISocialNetwork> networks = new Dictionary<SocialNetworkType, ISocialNetwork>();

		public static ISocialNetwork GetSocialNetworkByType(SocialNetworkType type)
		{
			ISocialNetwork network;
			if (!networks.TryGetValue(type, out network))
			{
				network = Create(type);
				networks.Add(type, network);
			}
			return network;
		}

		private static ISocialNetwork Create(SocialNetworkType type)
		{
			switch (type)
			{
				case SocialNetworkType.Facebook:
					return new FacebookSocialNetwork();
				case SocialNetworkType.VKontakte:
					return new VKontakteSocialNetwork();
				default:
					throw new ArgumentOutOfRangeException("type", type, "No such social network");
			}
		}
	}
}
