/*
 * Resource asset wrapping the magic boxes config.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.MagicBox
{
    public class MagicBoxesConfigAsset : ScriptableObject
    {
        public MagicBoxesConfig config;
    }
}
