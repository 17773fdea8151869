/*
 * ScriptableObject carrying the built-in StoryConfig that the story config service loads.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.Story
{
    public class StoryConfigAsset : ScriptableObject
    {
        public StoryConfig config;
    }
}
