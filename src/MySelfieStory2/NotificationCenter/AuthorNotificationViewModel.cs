/*
 * Builds the display data for a notification about a comment author. Refresh turns the int id into
 * an AuthorId and reads the name, avatar, fame and gender from ConfigService, then formats the
 * localized title. FameText and Description are computed on every read, so they follow the current
 * Fame, Gender and language without a Refresh.
 */
namespace RalmeNex.MySelfieStory2.NotificationCenter
{
    using RalmeNex.AssetBundles;
    using RalmeNex.Localization;
    using RalmeNex.MySelfieStory2.CommentsAuthors;

    public class AuthorNotificationViewModel
    {
        public AuthorNotificationViewModel(int authorId)
        {
            this.Refresh(authorId);
        }

        public AuthorId Id { get; private set; }

        public BundleSprite Avatar { get; private set; }

        public string AuthorName { get; private set; }

        public AuthorFame Fame { get; private set; }

        public AuthorGender Gender { get; private set; }

        public string FameText
        {
            get
            {
                return ConfigService.GetAuthorFameText(this.Fame);
            }
        }

        public string Title { get; private set; }

        public string Description
        {
            get
            {
                // Any gender other than Female uses His_Label.
                var authorTermKey = Gender == AuthorGender.Female ? "Her_Label" : "His_Label";
                var authorTerm = LocalizationManager.GetTranslation(authorTermKey);
                var descriptionFormat = LocalizationManager.GetTranslation("Notification_Author_Description_Format");
                return string.Format(descriptionFormat, authorTerm);
            }
        }

        public void Refresh(int authorId)
        {
            this.Id = (AuthorId)authorId;
            this.AuthorName = ConfigService.GetAuthorName(this.Id);
            // The sprite pairs the author's image id with the small avatar path.
            this.Avatar = new BundleSprite(ConfigService.GetAuthorImageId(this.Id), ConfigService.GetAuthorSmallAvatarPath(this.Id));
            this.Fame = ConfigService.GetAuthorFame(this.Id);
            this.Gender = ConfigService.GetAuthorGender(this.Id);

            var title = LocalizationManager.GetTranslation("Notification_Author_Title_Format");
            // The author name fills the first placeholder of the localized title format.
            this.Title = string.Format(title, this.AuthorName);
        }
    }
}
