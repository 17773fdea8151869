/*
 * Builds the display data for a new hashtag pack notification. The localized title is set once.
 * Refresh replaces the list of hashtag titles for the single given pack.
 */
namespace RalmeNex.MySelfieStory2.NotificationCenter
{
    using System.Collections.Generic;
    using RalmeNex.Localization;
    using RalmeNex.MySelfieStory2.Hashtags;

    public class HashtagPackNotificationViewModel
    {
        public HashtagPackNotificationViewModel(int packId)
        {
            this.Title = LocalizationManager.GetTranslation("Notification_HashtagPack_Title");
            this.Refresh(packId);
        }

        public string Title { get; private set; }

        public List<string> HashtagStrings { get; private set; }

        public void Refresh(int packId)
        {
            // A fresh list on each refresh keeps titles from an earlier pack from carrying over.
            this.HashtagStrings = new List<string>();
            // The pack id is wrapped in a one-item list to match the lookup's signature.
            var hashtags = ConfigService.GetHashtags(new List<int> { packId });
            foreach (var hashtag in hashtags)
            {
                this.HashtagStrings.Add(ConfigService.GetHashtagTitle(hashtag));
            }
        }
    }
}
