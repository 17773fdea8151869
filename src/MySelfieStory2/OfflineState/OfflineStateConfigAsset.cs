/*
 * ScriptableObject holding the offline state setting loaded from Resources.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.OfflineState {
    public class OfflineStateConfigAsset : ScriptableObject {
        public OfflineStateConfig config;
    }
}
