/*
 * Shows a Unity Ads placement named by Id and turns the SDK's ShowResult into an AdsShowResult for
 * the caller. There is no load step here, because readiness is asked of the SDK each time. When
 * the placement is not ready, the callback gets Failed at once.
 */
using UnityEngine.Advertisements;

namespace RalmeNex.AdsMediation
{
    public class UnityAdUnit
    {
        public const string NetworkId = "UnityAds";

        public UnityAdUnit(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }

        public bool IsAvailable
        {
            get { return Advertisement.IsReady(Id); }
        }

        public void Show(System.Action<AdsShowResult> callback)
        {
            if (IsAvailable)
            {
                Advertisement.Show(Id, new ShowOptions()
                {
                    resultCallback = (result) =>
                    {
                        // With a null callback the ad still plays, but no result is reported.
                        if (callback != null)
                        {
                            var state = AdsShowResult.State.Failed;
                            switch (result)
                            {
                                case ShowResult.Finished:
                                    state = AdsShowResult.State.Finished;
                                    break;
                                case ShowResult.Skipped:
                                    state = AdsShowResult.State.Skipped;
                                    break;
                                // Any value other than Finished or Skipped, such as
                                // ShowResult.Failed, is reported as Failed.
                                default:
                                    state = AdsShowResult.State.Failed;
                                    break;
                            }

                            callback(new AdsShowResult(NetworkId, Id, state));
                        }
                    }
                });
            }
            else if (callback != null)
            {
                callback(new AdsShowResult(NetworkId, Id, AdsShowResult.State.Failed));
            }
        }
    }
}
