/*
 * Unlocks comment authors for a follower count. Authors whose threshold is reached but who are not
 * yet unlocked are gathered and unlocked in one batch, and nothing is called when none are new.
 */
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.CommentsAuthors
{
	public class ScenarioService
	{
		public static void UpdateAuthors(int followersCount)
		{
			List<AuthorId> unlockedAuthorsIds = DataService.GetUnlockedAuthors();

			var newUnlockedAuthors = new List<AuthorId>();
			foreach (var authorId in ConfigService.GetAvailableAuthors(followersCount))
			{
				if (!unlockedAuthorsIds.Contains(authorId))
				{
					newUnlockedAuthors.Add(authorId);
				}
			}
			if (newUnlockedAuthors.Count > 0)
			{
				DataService.UnlockAuthors(newUnlockedAuthors);
			}
		}

	}
}
