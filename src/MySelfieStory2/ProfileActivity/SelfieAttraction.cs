/*
 * Builds a selfie's attraction polynomial from a constant 1 plus one term per released comment,
 * all multiplied by the likes rating function. Released comments for this selfie arrive through
 * the data service, are appended, and raise onPolynomialUpdated. New likes are appended inside
 * LikesRating, which raises no event of its own. AuthorTrendActivity reads Comments from the
 * instance it finds as a polynomial's Info.
 */
using System;
using System.Collections.Generic;
using RalmeNex.MySelfieStory2.Selfies;
using RalmeNex.Polynomials;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    public class SelfieAttraction : IPolynomial
    {
        public string SelfieId { get; private set; }
        public List<CommentActivity> Comments { get; private set; }
        public LikesRatingActivity LikesRating { get; private set; }

        public SelfieAttraction(SelfieData data)
        {
            SelfieId = data.id;

            Comments = new List<CommentActivity>();
            foreach (var item in data.comments)
            {
                // A held comment counts only once it is released, as in CommentAddedHandler.
                if (item.holdded) continue;
                Comments.Add(new CommentActivity(SelfieId, item));
            }

            LikesRating = new LikesRatingActivity(SelfieId, data.likes);
        }

        public void SubscribeForUpdates()
        {
            DataService.SubscribeForCommentAddedOrUnholded(CommentAddedHandler);
            LikesRating.SubscribeForUpdates();
        }

        public void UnsubscribeFromUpdates()
        {
            // Detaches in the reverse order of SubscribeForUpdates.
            LikesRating.UnsubscribeFromUpdates();
            DataService.UnsubscribeForCommentAddedOrUnholded(CommentAddedHandler);
        }

        private void CommentAddedHandler(SelfieData.SelfieCommentData commentData, SelfieData selfieData)
        {
            // The event fires for every selfie, so each instance keeps only its own comments; held
            // comments wait until they are released.
            if (selfieData.id != SelfieId) return;
            if (commentData.holdded) return;

            Comments.Add(new CommentActivity(SelfieId, commentData));
            NotifyPolynomialUpdated();
        }

        #region IPolynomial

        public Action onPolynomialUpdated { get; set; }
        public Polynomial GetPolynomial()
        {
            var polynomial = new Polynomial(this);
            // The constant 1 term keeps the comment sum from being empty when there are no
            // comments.
            polynomial.Add(new ConstantFunc(1));
            foreach (var item in Comments)
            {
                polynomial.Add(item);
            }
            polynomial.Multiply(LikesRating);

            return polynomial;
        }

        private void NotifyPolynomialUpdated()
        {
            if (onPolynomialUpdated != null)
                onPolynomialUpdated();
        }

        #endregion
    }
}
