/*
 * Shop product that publishes one author's comment on a selfie. TryApply first asks
 * CommentsService which comment ID fits that selfie and author. It then returns what
 * TryPublishComment reports, so a refused publish becomes a failed apply. Title is the author ID's
 * name.
 */
namespace RalmeNex.MySelfieStory2.Shop
{
    using RalmeNex.MySelfieStory2.CommentsAuthors;
    using RalmeNex.MySelfieStory2.Selfies;
    using RalmeNex.Shop;

    public class SelfieCommentProduct : IProduct
    {
        private AuthorId authorId;
        private string selfieId;

        public SelfieCommentProduct(AuthorId authorId, string selfieId)
        {
            this.authorId = authorId;
            this.selfieId = selfieId;
        }

        public bool TryApply()
        {
            int commentId = CommentsService.GetCommentIdForSelfie(this.selfieId, this.authorId);
            return Selfies.DataService.TryPublishComment(this.selfieId, this.authorId, commentId);
        }

        public string Id { get { return "Comment"; } }
        public string Title { get { return this.authorId.ToString(); } }
        public string Description { get { return string.Empty; } }
    }
}
