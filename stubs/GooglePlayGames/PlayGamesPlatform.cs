// Stand-in for Google Play Games (GooglePlayGames): sign-in answers from MSS_GPGS_SIGNED_IN ("1" = signed in); UI calls print a line.
using System;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser
	{
		internal PlayGamesLocalUser()
		{
		}

		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			// The callback runs at once within this call, unlike Play Games, whose sign-in flow
			// answers later.
			authenticated = Environment.GetEnvironmentVariable("MSS_GPGS_SIGNED_IN") == "1";
			if (callback != null)
			{
				callback(authenticated);
			}
		}
	}

	public class PlayGamesPlatform
	{
		private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();
		private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

		private PlayGamesPlatform()
		{
		}

		public static PlayGamesPlatform Instance
		{
			get { return instance; }
		}

		public PlayGamesLocalUser localUser
		{
			get { return user; }
		}

		public void ShowLeaderboardUI()
		{
			Console.WriteLine("GPGS ShowLeaderboardUI");
		}

		public void ShowAchievementsUI()
		{
			Console.WriteLine("GPGS ShowAchievementsUI");
		}
	}
}
