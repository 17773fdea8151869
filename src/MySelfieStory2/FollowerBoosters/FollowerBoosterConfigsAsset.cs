/*
 * Unity asset holding the booster configs list as a ScriptableObject field.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.FollowerBoosters
{
    public class FollowerBoosterConfigsAsset : ScriptableObject
    {
        public FollowerBoosterConfigs config;
    }
}
