/*
 * Serializable unlock scenario pairing each author id with the follower count needed to unlock
 * that author.
 */
using System;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.CommentsAuthors
{
    [Serializable]
    public class CommentsAuthorsScenario
    {
        [Serializable]
        public struct ScenarioItem
        {
            public AuthorId authorId;
            public int followersCountToUnlock;
        }

        public List<ScenarioItem> authors;
    }
}
