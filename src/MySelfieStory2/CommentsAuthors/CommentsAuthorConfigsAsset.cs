/*
 * Unity asset holding the author configs so they can be loaded from Resources.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.CommentsAuthors
{
    public class CommentsAuthorConfigsAsset : ScriptableObject
    {
        public CommentAuthorConfigs config;
    }
}
