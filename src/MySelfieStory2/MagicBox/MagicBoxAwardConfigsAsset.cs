/*
 * Resource asset wrapping the magic box award config lists.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.MagicBox
{
    public class MagicBoxAwardConfigsAsset : ScriptableObject
    {
        public MagicBoxAwardConfigs config;
    }
}
