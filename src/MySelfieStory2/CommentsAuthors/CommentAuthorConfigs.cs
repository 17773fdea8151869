/*
 * Serializable list of per-author configs, scanned by author id for fame and gender.
 */
using System;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.CommentsAuthors
{
    [Serializable]
    public class CommentAuthorConfigs
    {
        public List<CommentAuthorConfig> authors;
    }
}
