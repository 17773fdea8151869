/*
 * Unity asset holding the authors scenario for loading from Resources.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.CommentsAuthors
{
    public class CommentsAuthorsScenarioAsset : ScriptableObject
    {
        public CommentsAuthorsScenario scenarioConfig;
    }
}
