/*
 * Serializable offline state setting: one duration, in minutes.
 */
namespace RalmeNex.MySelfieStory2.OfflineState {
    [System.Serializable]
    public class OfflineStateConfig {
        public int durationInMinutes;
    }
}
