/*
 * Serializable player settings, with the music, sounds and notifications flags starting at 1.
 */
namespace RalmeNex.MySelfieStory2.Settings
{
    using System;

    [Serializable]
    public class SettingsData
    {
        public int musicOn = 1;
        public int soundsOn = 1;
        public int notificationsOn = 1;
        public int notificationsRegistered;
        public int skippedReviewCount;
    }
}
