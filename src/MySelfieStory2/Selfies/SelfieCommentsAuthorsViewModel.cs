/*
 * Builds the list of comment authors available for one selfie, one description per author, and
 * keeps it sorted with the most followers needed to unlock first and ties broken by ascending
 * fame. It re-sorts on every author unlock and on changes to this selfie, and Dispose unsubscribes
 * and disposes every description it created.
 */
using System.Collections.Generic;
using System.Linq;
using RalmeNex.MySelfieStory2.CommentsAuthors;
using RalmeNex.RealTime;

namespace RalmeNex.MySelfieStory2.Selfies
{
    public class SelfieCommentsAuthorsViewModel
    {
        public string SelfieId { get; private set; }

        public List<SelfieCommentsAuthorDescription> Authors { get; private set; }

        private SelfieCommentsAuthorsViewModel()
        {

        }

        public SelfieCommentsAuthorsViewModel(string selfieId)
        {
            SelfieId = selfieId;
            Authors = new List<SelfieCommentsAuthorDescription>();
            var authors = ConfigService.GetAvailableCommentAuthorsForSelfie(SelfieId);
            foreach (var authorId in authors)
            {
                var author = new SelfieCommentsAuthorDescription(authorId, SelfieId);
                Authors.Add(author);
            }
            SortAuthors();

            CommentsAuthors.DataService.SubscribeForDataAdded(OnAuthorUnlockedHandler);
            DataService.SubscribeForDataChanged(OnSelfieDataChangedHandler);
        }

        private void SortAuthors()
        {
            // ToList produces a new list that replaces Authors, so a reference taken earlier keeps
            // the old order. Example: followers 0, 500 and 500, with the two 500s at different
            // fame, put both 500s first, the lower fame ahead.
            Authors = Authors.OrderByDescending(h => h.FollowersCountToUnlock).ThenBy(h => h.Fame).ToList();
        }

        private void OnAuthorUnlockedHandler(CommentsAuthorData data)
        {
            SortAuthors();
        }

        private void OnSelfieDataChangedHandler(SelfieData data)
        {
            if (data.id == SelfieId)
            {
                SortAuthors();
            }
        }

        public void Dispose()
        {
            DataService.UnsubscribeForDataChanged(OnSelfieDataChangedHandler);
            CommentsAuthors.DataService.UnsubscribeForDataAdded(OnAuthorUnlockedHandler);
            foreach (var author in Authors)
            {
                author.Dispose();
            }
            Authors.Clear();
        }
    }
}
