/*
 * Serializable save data: ids of the selfies the likes locker targets.
 */
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.LikesLocker {
    [System.Serializable]
    public class LikesLockerData {
        public List<string> targetSelfieIds = new List<string>();
    }
}
