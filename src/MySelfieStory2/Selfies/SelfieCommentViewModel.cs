/*
 * Holds the display data for one comment posted on a selfie: the comment text, the author's name
 * and fame, an avatar sprite and the attraction bonus that this fame gives on that selfie. Refresh
 * looks everything up by comment id and author id, and the constructor only calls it, so one
 * instance can be reused for another comment.
 */
using UnityEngine;

using RalmeNex.Localization;
using RalmeNex.AssetBundles;
using RalmeNex.MySelfieStory2.CommentsAuthors;
using RalmeNex.MySelfieStory2.Wallet;
using RalmeNex.RealTime;

namespace RalmeNex.MySelfieStory2.Selfies
{
    public class SelfieCommentViewModel
    {
        public string SelfieId { get; private set; }
        public int CommentId { get; private set; }
        public string CommentText { get; private set; }

        public AuthorId AuthorId { get; private set; }
        public string AuthorName { get; private set; }
        public BundleSprite Avatar { get; private set; }

        public AuthorFame AuthorFame { get; private set; }
        public string AuthorFameText 
        {
            get { return RalmeNex.MySelfieStory2.CommentsAuthors.ConfigService.GetAuthorFameText(AuthorFame); }
        }

        public float AttractionRate { get; private set; }
        public string AttractionText 
        { 
            get 
            {
                var attractionText = LocalizationManager.GetTranslation ("Selfie_Upgrade_Photo_Attraction_Rate_Format");

                // AttractionRate is a fraction, so 0.25 becomes 25 after scaling and rounding and
                // gives "+25%" in a colour tag, which is then inserted into the localized format.
                var valueFormat = string.Format ("<color=#DD4398FF>+{0}%", Mathf.RoundToInt (AttractionRate * 100));

                return string.Format (attractionText, valueFormat);
            }
        }

        private SelfieCommentViewModel()
        {

        }

        public SelfieCommentViewModel(int commentId, AuthorId authorId, string selfieId)
        {
            Refresh (commentId, authorId, selfieId);
        }

        public void Refresh(int commentId, AuthorId authorId, string selfieId)
        {
            SelfieId = selfieId;
            CommentId = commentId;
            CommentText = RalmeNex.MySelfieStory2.CommentsAuthors.ConfigService.GetCommentText (CommentId);
            AuthorId = authorId;
            AuthorName = RalmeNex.MySelfieStory2.CommentsAuthors.ConfigService.GetAuthorName (AuthorId);
            // Releases the previous sprite before a new one replaces it when the instance is
            // reused; on the first call from the constructor Avatar is still null, so nothing is
            // disposed.
            if (Avatar != null)
            {
                Avatar.Dispose ();
            }
            AuthorFame = RalmeNex.MySelfieStory2.CommentsAuthors.ConfigService.GetAuthorFame(AuthorId);
            // Must come after the fame lookup, since the rate is chosen by the selfie and the fame
            // just read.
            AttractionRate = ConfigService.GetAttractionRateForAuthorFame (SelfieId, AuthorFame);
            Avatar = new BundleSprite (RalmeNex.MySelfieStory2.CommentsAuthors.ConfigService.GetAuthorImageId (AuthorId), RalmeNex.MySelfieStory2.CommentsAuthors.ConfigService.GetAuthorSmallAvatarPath (AuthorId));
        }
    }
}
