/*
 * Turns new content from six data services into stored notification records, stamping each with
 * RealDateTime.UtcNow. The six sources are hashtag packs, hashtag trends, authors, author trends,
 * top selfies and photos of you. The constructor wires every handler, and Initialize creates the
 * single instance. The static field holding that instance is what keeps the subscriptions in
 * place.
 */
namespace RalmeNex.MySelfieStory2.NotificationCenter
{
    using RalmeNex.MySelfieStory2.Hashtags;
    using RalmeNex.MySelfieStory2.HashtagTrends;
    using RalmeNex.MySelfieStory2.CommentsAuthors;
    using RalmeNex.MySelfieStory2.AuthorTrends;
    using RalmeNex.MySelfieStory2.TopSelfies;
    using RalmeNex.MySelfieStory2.Timeline;
    using RalmeNex.RealTime;
    
    public class NotificationCenterManager
    {
        /// <summary>
        /// Set once by Initialize and never exposed; it exists to hold the subscribed instance.
        /// </summary>
        private static NotificationCenterManager instance;

        private NotificationCenterManager()
        {
            Hashtags.DataService.SubscribeForDataAdded(NewHashtagPackHandler);
            HashtagTrends.DataService.SubscribeForDataAdded(NewTrendHashtagsHandler);
            CommentsAuthors.DataService.SubscribeForDataAdded(NewAuthorHandler);
            AuthorTrends.DataService.SubscribeForDataAdded(NewTrendAuthorHandler);
            TopSelfies.DataService.SubscribeForDataAdded(NewBestPhotoHandler);
            Timeline.DataService.SubscribeForPhotoOfYouAdded(NewPhotoOfYouHandler);
        }

        public static void Initialize()
        {
            if (instance != null)
            {
                // Later calls return early, so the handlers are never subscribed twice and no item
                // is recorded twice.
                return;
            }

            instance = new NotificationCenterManager();
        }

        private void NewHashtagPackHandler(HashtagPackData data)
        {
            // The unqualified DataService here is this namespace's own type, because namespace
            // members take precedence over the imported namespaces when names are resolved.
            DataService.AddHashtagPackNotification(data.id, RealDateTime.UtcNow);
        }
        
        private void NewTrendHashtagsHandler(TrendData data)
        {
            DataService.AddTrendHashtagNotification(data.id, RealDateTime.UtcNow);
        }

        private void NewAuthorHandler(CommentsAuthorData data)
        {
            DataService.AddAuthorNotification(data.id, RealDateTime.UtcNow);
        }
        
        private void NewTrendAuthorHandler(AuthorTrendData data)
        {
            DataService.AddTrendAuthorNotification(data.id, RealDateTime.UtcNow);
        }
        
        private void NewBestPhotoHandler(TopSelfieData data)
        {
            DataService.AddBestPhotoNotification(data.id, RealDateTime.UtcNow);
        }

        private void NewPhotoOfYouHandler(TimelineData.PhotoData data)
        {
            DataService.AddPhotoOfYouNotification(data.id, RealDateTime.UtcNow);
        }
    }
}
