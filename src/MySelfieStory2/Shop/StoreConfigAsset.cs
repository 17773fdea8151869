/*
 * ScriptableObject carrying the embedded StoreConfig that ConfigService loads from Resources.
 */
namespace RalmeNex.MySelfieStory2.Shop
{
    using UnityEngine;

    public class StoreConfigAsset : ScriptableObject
    {
        public StoreConfig config;
    }
}
