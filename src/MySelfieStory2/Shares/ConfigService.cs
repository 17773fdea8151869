/*
 * Maps a selfie id and a social network to the object id and message to post. SelfieShareConfigs
 * builds a dictionary keyed by selfie id from a Resources asset on first access and keeps it in a
 * static field. GetShareForSelfie looks up the selfie and scans its network entries for the first
 * one with the requested network. It translates one randomly chosen localization term as the
 * message. It returns null when either lookup fails.
 */
using RalmeNex.Localization;
using RalmeNex.Social;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalmeNex.MySelfieStory2.Shares
{
    public class ConfigService
    {
        //Resources paths
        private const string SELFIE_SHARES_CONFIGS_ASSET_LIST_ASSET_PATH = "SelfieShares";

        /// <summary>
        /// Static cache that stays null until the first read. After that it is never rebuilt.
        /// </summary>
        private static Dictionary<String, ShareSelfieConfig> selfieShareConfigs;
        private static Dictionary<String, ShareSelfieConfig> SelfieShareConfigs
        {
            get
            {
                if (selfieShareConfigs == null)
                {
                    // The dictionary is assigned before the asset is loaded. A missing asset
                    // therefore leaves an empty dictionary that stays cached, and every later
                    // lookup simply misses.
                    selfieShareConfigs = new Dictionary<string, ShareSelfieConfig>();

                    SharesConfigAsset sharesConfigAsset = Resources.Load<SharesConfigAsset>(SELFIE_SHARES_CONFIGS_ASSET_LIST_ASSET_PATH);
                    if (sharesConfigAsset != null)
                    {
                        // Dictionary.Add throws ArgumentException on a repeated selfieId. Because
                        // the cache is already assigned, the throw leaves it partly filled.
                        foreach (var selfieShare in sharesConfigAsset.selfieShares)
                        {
                            //Add selfie config
                            selfieShareConfigs.Add(selfieShare.selfieId, selfieShare);
                        }
                    }
                }

                return selfieShareConfigs;
            }
        }

        public class ShareObject
        {
            public string objectId;
            public string message;

            public ShareObject(string objectId, string message)
            {
                this.objectId = objectId;
                this.message = message;
            }
        }

        public static ShareObject GetShareForSelfie(string selfieId, SocialNetworkType networkId)
        {
            if (SelfieShareConfigs.ContainsKey(selfieId))
            {
                ShareSelfieConfig shareSelfieConfig = SelfieShareConfigs[selfieId];
                // Only the first entry whose networkId matches is used. Later duplicates for the
                // same network are ignored.
                foreach (var network in shareSelfieConfig.networks)
                {
                    if (network.networkId == networkId)
                    {
                        //Get objectId
                        String objectId = network.objectId;

                        //Get message
                        String message = String.Empty;
                        // With no terms the message stays String.Empty, but a ShareObject is still
                        // returned.
                        if(network.messageLocalisationTerms.Count > 0)
                        {
                            // The int overload of Random.Range excludes its upper bound, so with 3
                            // terms the index is 0, 1 or 2.
                            String messageLocalizationTerm = network.messageLocalisationTerms[UnityEngine.Random.Range(0, network.messageLocalisationTerms.Count)];
                            message = LocalizationManager.GetTranslation(messageLocalizationTerm);
                        }

                        return new ShareObject(objectId, message);
                    }
                }
            }

            // Returned both for an unknown selfie and for a known selfie with no entry for this
            // network, so callers must null-check.
            return null;
        }
    }
}
