/*
 * Declares the contract that ad network providers implement: ask whether a placement has a loaded
 * ad, ask it to load one, and show it with a callback. AdsShowResult carries the outcome back,
 * naming the network and the placement and saying whether the ad failed, was skipped or finished.
 */
using System;

namespace RalmeNex.AdsMediation {
    public interface IAdsProvider {
        bool GetInterstitialState(string placementId);
        bool GetRewardedVideoAvailableState(string placementId);

        void CacheInterstitial(string placementId);
        void CacheRewardedVideo(string placementId);

        void ShowInterstitial(string placementId, Action<AdsShowResult> callback);
        void ShowRewardedVideo(string placementId, Action<AdsShowResult> callback);

    }

    public struct AdsShowResult {
        public enum State {
            Failed,
            Skipped,
            Finished
        }

        public AdsShowResult(string networkId, string placementId, State finishState)
        {
            this.networkId = networkId;
            this.placementId = placementId;
            this.finishState = finishState;
        }

        public string networkId;
        public string placementId;
        public State finishState;
    }
}
