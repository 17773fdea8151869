/*
 * Turns a content id into a notification cell. SetVisible picks a view model by the prefab's
 * content type, copies its texts and image into the labels, and for timed types keeps two closures
 * over that view model. UpdateElapsedTime calls those closures once on show and then on each
 * second tick. SetInvisible unsubscribes from the ticker and drops the closures, undoing what
 * SetVisible set up.
 */
using System;
using RalmeNex.AssetBundles;
using RalmeNex.MySelfieStory2.NotificationCenter;
using RalmeNex.TimeUtils;
using RalmeNex.UI;
using TMPro;
using UnityEngine;

namespace RalmeNex
{
    namespace MySelfieStory2.UI
    {
        /// <summary>
        /// Notification centre cell. Each prefab is set to one content type; the cell data is the
        /// content id, from which the cell builds that type's view model. Timed content shows the
        /// time left, refreshed every second while visible.
        /// </summary>
        public class NotificationView : TableScrollViewCell
        {
            public ContentTypeId contentType;
            public TextMeshProUGUI titleLabel;
            public TextMeshProUGUI descriptionLabel;
            public TextMeshProUGUI hashtagsLabel;
            public TextMeshProUGUI fameLabel;
            public TextMeshProUGUI elapsedTimeLabel;
            public BundleSpriteView imageView;

            /// <summary>
            /// Set only for the trend hashtags, trend author and best photo types; null means the
            /// elapsed-time label stays hidden. Each closure captures the view model built in
            /// SetVisible, which keeps it alive while the cell is visible.
            /// </summary>
            private Func<string> elapsedTimeText;
            private Func<bool> isFinished;

            /// <summary>
            /// Data that is not a content id leaves the cell empty.
            /// </summary>
            public override void SetVisible(object data)
            {
                // Anything but a boxed int returns before any label or closure is touched.
                if (!(data is int))
                {
                    return;
                }
                int contentId = (int)data;

                string title = null;
                string description = null;
                string hashtags = null;
                string fame = null;
                BundleSprite image = null;
                // Reset before the switch, so a type that sets no closures keeps none from an
                // earlier show.
                elapsedTimeText = null;
                isFinished = null;

                // A content type with no case here leaves every text and the image null, so all
                // text labels are hidden and the image view is deactivated.
                switch (contentType)
                {
                    case ContentTypeId.HashtagPack:
                        var hashtagPack = new HashtagPackNotificationViewModel(contentId);
                        title = hashtagPack.Title;
                        hashtags = string.Join(" ", hashtagPack.HashtagStrings);
                        break;
                    case ContentTypeId.TrendHashtags:
                        var trendHashtags = new TrendHashtagsNotificationViewModel(contentId);
                        title = trendHashtags.Title;
                        description = trendHashtags.Description;
                        hashtags = string.Join(" ", trendHashtags.HashtagStrings);
                        // The closures read the view model on each call instead of copying the
                        // text once, so the label follows the remaining time.
                        elapsedTimeText = () => trendHashtags.ElapsedTimeText;
                        isFinished = () => trendHashtags.IsFinished;
                        break;
                    case ContentTypeId.Author:
                        var author = new AuthorNotificationViewModel(contentId);
                        title = author.Title;
                        description = author.Description;
                        fame = author.FameText;
                        image = author.Avatar;
                        break;
                    case ContentTypeId.TrendAuthor:
                        var trendAuthor = new TrendAuthorNotificationViewModel(contentId);
                        title = trendAuthor.Title;
                        description = trendAuthor.Description;
                        fame = trendAuthor.FameText;
                        image = trendAuthor.Avatar;
                        elapsedTimeText = () => trendAuthor.ElapsedTimeText;
                        isFinished = () => trendAuthor.IsFinished;
                        break;
                    case ContentTypeId.BestPhoto:
                        var bestPhoto = new BestPhotoNotificationViewModel(contentId);
                        title = bestPhoto.Title;
                        description = bestPhoto.Description;
                        image = bestPhoto.Photo;
                        elapsedTimeText = () => bestPhoto.ElapsedTimeText;
                        isFinished = () => bestPhoto.IsFinished;
                        break;
                    case ContentTypeId.PhotoOfYou:
                        var photoOfYou = new PhotoOfYouNotificationViewModel(contentId);
                        title = photoOfYou.Title;
                        description = photoOfYou.Description;
                        image = photoOfYou.Photo;
                        break;
                }

                // SetText hides each label whose text is null or empty, so a type only shows the
                // fields it filled.
                SetText(titleLabel, title);
                SetText(descriptionLabel, description);
                SetText(hashtagsLabel, hashtags);
                SetText(fameLabel, fame);
                // Only author, trend author, best photo and photo of you set an image; for the
                // others the image view is deactivated.
                imageView.gameObject.SetActive(image != null);
                imageView.Show(image);

                // Called before subscribing so the first time shows at once. For types without a
                // time it hides the label, and no tick subscription is made.
                UpdateElapsedTime();
                if (elapsedTimeText != null)
                {
                    TimeTicker.SubscribeForSecondsTick(UpdateElapsedTime);
                }

                gameObject.SetActive(true);
            }

            public override void SetInvisible()
            {
                TimeTicker.UnsubscribeForSecondsTick(UpdateElapsedTime);
                imageView.Hide();
                elapsedTimeText = null;
                isFinished = null;
                gameObject.SetActive(false);
            }

            /// <summary>
            /// Finished content no longer shows a time.
            /// </summary>
            private void UpdateElapsedTime()
            {
                // The && keeps isFinished from being called when no closures are set; the switch
                // sets both or neither. Once timed content is finished the text is null and the
                // label hides.
                bool showTime = elapsedTimeText != null && !isFinished();
                SetText(elapsedTimeLabel, showTime ? elapsedTimeText() : null);
            }

            private void SetText(TextMeshProUGUI label, string text)
            {
                label.text = text;
                label.gameObject.SetActive(!string.IsNullOrEmpty(text));
            }
        }
    }
}
