using UnityEngine;
using System;
using System.Collections.Generic;
using RalmeNex.Polynomials;
using RalmeNex.MySelfieStory2.Selfies;

namespace RalmeNex.MySelfieStory2.ProfileActivity
{
    /// <summary>
    /// Attraction curve of a single selfie, made from its likes rating and its comments.
    /// </summary>
    public class SelfieAttraction : IPolynomial
    {
        public SelfieAttraction(SelfieData data)
        {
            SelfieId = data.id;
            Comments = new List<CommentActivity>();
            AddComments(data.commentsData);
            Rating = new LikesRatingActivity(SelfieId, data.likesData);
        }

        public string SelfieId { get; private set; }

        public List<CommentActivity> Comments;
        public LikesRatingActivity Rating;

        public Action onPolynomialUpdated { get; set; }
        private void NotifyPolynomialUpdated()
        {
            if(onPolynomialUpdated != null)
                onPolynomialUpdated();
        }

        public void SubscribeForUpdates()
        {
            DataService.SubscribeForSelfieCommentPublished(SelfieCommentPublishedHandler);
            Rating.SubscribeForUpdates();
        }

        public void UnsubscribeFromUpdates()
        {
            Rating.UnsubscribeFromUpdates();
            DataService.UnsubscribeForSelfieCommentPublished(SelfieCommentPublishedHandler);
        }

        /// <summary>
        /// The event fires for every selfie, so only comments for this selfie are taken.
        /// </summary>
        private void SelfieCommentPublishedHandler(SelfieData data, SelfieData.SelfieCommentData commentData)
        {
            if(data.id == SelfieId)
            {
                var a = new CommentActivity(this.SelfieId, commentData);
                Comments.Add(a);
                NotifyPolynomialUpdated();
            }
        }

        private void AddComments(List<SelfieData.SelfieCommentData> comments)
        {
            foreach(var c in comments)
            {
                var a = new CommentActivity(this.SelfieId, c);
                this.Comments.Add(a);
            }
        }

        /// <summary>
        /// The likes rating scales only the base 1. Comment terms are added after the multiply, so
        /// the rating does not scale them.
        /// </summary>
        public Polynomial GetPolynomial()
        {
            var poly = new Polynomial(this);

            var constFunc = new ConstantFunc(1);
            poly.Add(constFunc);
            poly.Multiply(Rating);

            foreach(var c in Comments)
            {
                // Wraps the comment so the comment adds its rate once it is published and nothing
                // before that.
                var existFunc = new ExistFunc(c.Value);
                existFunc.AddConditionFunc(c);
                poly.Add(existFunc);
            }

            return poly;
        }
    }
}
