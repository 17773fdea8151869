/*
 * Turns one selfie comment into an InfinityFunc that is 0 up to the comment's publish time. After
 * that it is the attraction rate this selfie gives for the comment author's fame, looked up once
 * at construction. AuthorTrendActivity matches these objects by AuthorId.
 */
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.Polynomials;
using RalmeNex.MySelfieStory2.CommentsAuthors;
using RalmeNex.MySelfieStory2.Promotions;
using RalmeNex.MySelfieStory2.FollowerBoosters;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    public class CommentActivity : InfinityFunc
    {
        public CommentActivity(string selfieId, SelfieData.SelfieCommentData commentData)
        {
            SelfieId = selfieId;
            AuthorId = (AuthorId)commentData.authorId;
            var authorFame = CommentsAuthors.ConfigService.GetAuthorFame(AuthorId);
            Value = Selfies.ConfigService.GetAttractionRateForAuthorFame(SelfieId, authorFame);
            InitialTime = commentData.publishTime;
        }

        public string SelfieId { get; private set; }
        public AuthorId AuthorId { get; private set; }
    }
}
