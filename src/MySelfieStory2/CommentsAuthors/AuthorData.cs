/*
 * Serializable record of available comment authors, each kept as an integer author id with an
 * activation time stored as a long.
 */
using System;
using System.Collections.Generic;

namespace RalmeNex.MySelfieStory2.CommentsAuthors
{
    [Serializable]
    public class CommentsAuthorsData
    {
        public List<CommentsAuthorData> availableAuthors = new List<CommentsAuthorData>();
    }

    [Serializable]
    public struct CommentsAuthorData
    {
        public int id;
        public long activationTime;

		public CommentsAuthorData (int id, long activationTime)
		{
			this.id = id;
			this.activationTime = activationTime;
		}
	}
	

}
