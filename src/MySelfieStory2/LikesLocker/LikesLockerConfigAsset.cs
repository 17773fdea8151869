/*
 * ScriptableObject holding likes locker settings loaded from Resources.
 */
using UnityEngine;

namespace RalmeNex.MySelfieStory2.LikesLocker {
    public class LikesLockerConfigAsset : ScriptableObject {
        public LikesLockerConfig config;
    }
}
