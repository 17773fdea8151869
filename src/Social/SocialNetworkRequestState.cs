namespace RalmeNex.Social
{
	/// <summary>
	/// Outcome of one social network request; errorMessage says why it was not Complete.
	/// </summary>
	public class SocialNetworkRequestState
	{
		public enum RequestState
		{
			Complete, Cancelled, Failed
		}

		public RequestState state;
		public string errorMessage;

		public SocialNetworkRequestState(RequestState state, string errorMessage = null)
		{
			this.state = state;
			this.errorMessage = errorMessage;
		}

		public bool IsSuccessful
		{
			get { return state == RequestState.Complete; }
		}
	}
}
