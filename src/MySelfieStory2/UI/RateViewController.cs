/*
 * Runs a rating prompt that cannot be left until the player picks stars, then passes the star
 * count to a feedback form and closes itself when that form completes.
 */
using RalmeNex.UI;
namespace RalmeNex.MySelfieStory2.UI
{
	public class RateViewController : UIViewController
	{
		public RateStarsView rateView;
		public FeedbackFormController feedbackView;

		public override void ViewWillAppear ()
		{
			// Back stays locked until OnRateHandler runs.
			backEnabled = false;
			rateView.Init ();
			// Handlers added here are removed in ViewWillDisappear, so repeated showings do not
			// stack them.
			rateView.onRate += OnRateHandler;
			feedbackView.onCompleted += OnFeedbackCompleted;
			base.ViewWillAppear ();
		}

		public override void ViewDidAppear ()
		{
			base.ViewDidAppear ();
		}

		public override void ViewWillDisappear ()
		{
			rateView.onRate -= OnRateHandler;
			feedbackView.onCompleted -= OnFeedbackCompleted;
			base.ViewWillDisappear ();
		}

		public override void ViewDidDisappear ()
		{
			rateView.Terminate ();
			feedbackView.Terminate ();
			base.ViewDidDisappear ();
		}

		private bool backEnabled;

		public override void Back ()
		{
			if (backEnabled) {
				base.Back ();
			}
		}

		private void OnRateHandler (int stars)
		{
			rateView.Terminate ();
			feedbackView.Init (stars);
			backEnabled = true;
		}

		private void OnFeedbackCompleted ()
		{
			Back ();
		}
	}
}
