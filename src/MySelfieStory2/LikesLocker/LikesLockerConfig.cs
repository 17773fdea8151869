/*
 * Likes locker tuning: a fixed target count and a configurable threshold.
 */
namespace RalmeNex.MySelfieStory2.LikesLocker {
    [System.Serializable]
    public class LikesLockerConfig {
        public const int targetSelfiesCount = 3; 
        public int selfieWithEmptyLikesCount = 5;
    }
}
