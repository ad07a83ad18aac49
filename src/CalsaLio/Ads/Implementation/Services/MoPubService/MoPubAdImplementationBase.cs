/*
 * Shared base for the MoPub ad formats. It holds the provider config set by Load, tracks which ad
 * unit IDs have loaded, throttles requests to one delayed request per ad unit, and raises
 * OnAdComplete for the results that subclasses pass to CompleteAd. Load must run before any
 * placement lookup, because the config is null until then. Subclasses supply the actual SDK
 * request in RequestMoPubAd and report loads through OnAdLoaded.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.Implementation.Configs;
using CalsaLio.Utils;
using CalsaLio.Utils.Extensions;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;

namespace CalsaLio.Ads.Implementation.Services.MoPubService
{
    internal abstract class MoPubAdImplementationBase
    {
        private const float DELAY_BETWEEN_FAILED_REQUESTS = 3f;

        /// <summary>
        /// Maps ad unit IDs to a loaded flag; a later SetPlacementStatus for the same ID overwrites
        /// the earlier value.
        /// </summary>
        protected class AdsPlacementsStatus
        {
            private readonly Dictionary<string, bool> placementStatuses = new Dictionary<string, bool>();

            public void SetPlacementStatus(string adUnitID, bool status)
            {
                placementStatuses[adUnitID] = status;
            }

            public bool GetPlacementStatus(AdsProviderConfig config, AdPlacement adPlacement)
            {
                // The placement is resolved to the running platform's ad unit ID first, so a
                // placement missing from the config is never ready.
                AdPlacementData data = config.GetAdPlacementData(adPlacement);
                if (data == null) return false;
                
                string adUnitID = data.ID;
                // With no match, FirstOrDefault yields a default pair whose key is null, which
                // IsPlacementReady turns into false.
                KeyValuePair<string, bool> status = placementStatuses.FirstOrDefault(x => x.Key == adUnitID);
                return IsPlacementReady(status);
            }

            private static bool IsPlacementReady(KeyValuePair<string, bool> pair)
            {
                return !string.IsNullOrEmpty(pair.Key) && pair.Value;
            }
        }
        
        private readonly HashSet<string> pendingRequests = new HashSet<string>();
        protected readonly AdsPlacementsStatus adsPlacementsStatus;
        public event UnityAction<AdResultData> OnAdComplete;

        protected MoPubAdImplementationBase()
        {
            adsPlacementsStatus = new AdsPlacementsStatus();
        }

        protected string ProviderID => "mopub";

        protected AdsProviderConfig config;

        public virtual void Load(AdsProviderConfig config)
        {
            this.config = config;
        }

        /// <summary>
        /// Placements missing from the config are skipped, so the result can be shorter than the
        /// input; for example, Death and Banner with only Banner configured give one ID.
        /// </summary>
        protected string[] GetPlacementsIDs(params AdPlacement[] placements)
        {
            List<string> buffer = new List<string>(placements.Length);
            foreach (AdPlacement placement in placements)
            {
                var adPlacementData = config.GetAdPlacementData(placement);
                if (adPlacementData != null)
                {
                    buffer.Add(adPlacementData.ID);
                }
            }

            return buffer.ToArray();
        }

        /// <summary>
        /// Returns null when the placement has no entry in the config.
        /// </summary>
        [CanBeNull]
        protected static string GetAdUnitID(AdsProviderConfig config, AdPlacement placement)
        {
            return config.GetAdPlacementData(placement)?.ID;
        }

        /// <summary>
        /// Returns null when no entry matches the ID for the running platform.
        /// </summary>
        protected static AdPlacement? GetPlacement(AdsProviderConfig config, string adUnitID)
        {
            return config.GetAdPlacementData(adUnitID)?.Placement;
        }

        public abstract bool TryShowAd(AdPlacement placement);
        
        public abstract bool CanHandlePlacement(AdPlacement placement);
        public abstract void InitPlacement(string adUnitID);
        public abstract void AttachCallbacks();

        protected void OnAdLoaded(string adUnitID)
        {
            Debug.LogFormat("[MoPubAdImplementationBase] On ad loaded {0}",  adUnitID);
            // Marks the ad unit as ready; within this class this is the only call that sets a
            // status.
            adsPlacementsStatus.SetPlacementStatus(adUnitID, true);
        }

        public virtual bool IsAdReady(AdPlacement placement)
        {
            return adsPlacementsStatus.GetPlacementStatus(config, placement);
        }

        protected void CompleteAd(AdResultData result)
        {
            OnAdComplete.Dispatch(result);
        }
        
        /// <summary>
        /// At most one request per ad unit waits at a time; further calls for it are dropped while
        /// one is pending. Any negative delay means the default of 3 s.
        /// </summary>
        protected void RequestAd(string adUnitID, float secondsToWait = -1f)
        {
            // HashSet.Add returns false for an ID that is already pending, which drops the call;
            // for example, RequestAd(id) followed by RequestAd(id, 0) within 3 s starts only one
            // wait.
            if (!pendingRequests.Add(adUnitID)) return;
            float waitTime = secondsToWait >= 0f ? secondsToWait : DELAY_BETWEEN_FAILED_REQUESTS;
            CoroutineManager.StartCoroutine(RequestVideoAd(adUnitID, waitTime));
        }

        private IEnumerator RequestVideoAd(string adUnitID, float secondsToWait)
        {
            yield return new WaitForSeconds(secondsToWait);
            Debug.LogFormat("[MoPubAdImplementationBase] Request ad {0}", adUnitID);
            // The ID leaves the pending set before the SDK request is made, so a retry requested
            // from within that request is accepted rather than dropped.
            pendingRequests.Remove(adUnitID);
            RequestMoPubAd(adUnitID);
        }

        protected abstract void RequestMoPubAd(string adUnitID);
    }
}
