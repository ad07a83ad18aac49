/*
 * Routes full-screen ad requests to one of two shared MoPub handlers, interstitial or rewarded,
 * chosen by the kind of placement, and relays their completion results through one event. The
 * constructor loads each handler's ad units and subscribes to its results. It then finishes setup
 * at once if the SDK has already reported init, or else waits for the SDK init event. Finishing
 * setup attaches the SDK callbacks before it requests a first ad for each configured placement,
 * and a static flag limits this to once per process. The handlers, their ready states and the base
 * class config are static and shared by every instance.
 */
using System.Collections.Generic;
using System.Linq;
using CalsaLio.Ads.API;
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.Implementation.Configs;
using CalsaLio.Ads.Implementation.Functional.Placements;
using CalsaLio.Ads.Implementation.Services.AdMob;
using CalsaLio.Utils.Extensions;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Events;

namespace CalsaLio.Ads.Implementation.Services.MoPubService
{
    [UsedImplicitly]
    public class MoPubFullScreenAdsService : MoPubServiceBase, IFullscreenAdsProviderService
    {
        /// <summary>
        /// Static, so every service instance drives the same two handler objects. List order
        /// matters because placement lookup takes the first handler that accepts.
        /// </summary>
        private static readonly List<MoPubAdImplementationBase> fullscreenImplementations =
            new List<MoPubAdImplementationBase>
            {
                new MoPubInterstitialImplementation(),
                new MoPubRewardedImplementation()
            };

        /// <summary>
        /// Set by the first OnInitComplete and never cleared, so later calls return at once.
        /// </summary>
        private static bool implementationsReady;

        public event UnityAction<AdResultData> OnAdComplete;

        /// <summary>
        /// The base constructor runs first and may start SDK init. Load receives the constructor
        /// parameter `config`, while InitPlacements later reads the base class's static field,
        /// which holds the config from the first construction.
        /// </summary>
        public MoPubFullScreenAdsService(AdsProviderConfig config, bool consent) : base(
            config, consent
        )
        {
            foreach (var implementation in fullscreenImplementations)
            {
                implementation.Load(config);
                implementation.OnAdComplete += CompleteAd;
            }

            // isInitialised is the static base flag. When it is already set, setup runs directly,
            // passing an empty id that OnInitComplete does not read.
            if (isInitialised)
            {
                OnInitComplete(string.Empty);
            }
            else
            {
                MoPubManager.OnSdkInitializedEvent += OnInitComplete;
            }
        }

        /// <summary>
        /// Forwards each handler's result to subscribers of OnAdComplete without changing it.
        /// </summary>
        private void CompleteAd(AdResultData result)
        {
            OnAdComplete.Dispatch(result);
        }

        /// <summary>
        /// Returns the first handler whose CanHandlePlacement accepts the placement, so the
        /// interstitial handler wins if a placement matched both kinds. Returns null when neither
        /// accepts.
        /// </summary>
        private MoPubAdImplementationBase GetImplementationForPlacement(AdPlacement placement)
        {
            return fullscreenImplementations.FirstOrDefault(x => x.CanHandlePlacement(placement));
        }

        /// <summary>
        /// Checks the SDK's own initialised state rather than the static flag, then defers to the
        /// handler. A placement with no handler reports false.
        /// </summary>
        public bool IsAdReady(AdPlacement placement)
        {
            if (!MoPubAndroid.IsSdkInitialized)
            {
                return false;
            }

            var implementation = GetImplementationForPlacement(placement);
            if (implementation == null)
            {
                return false;
            }

            return implementation.IsAdReady(placement);
        }

        /// <summary>
        /// Unlike IsAdReady, there is no SDK init check here; the handler's TryShowAd makes its own
        /// readiness test. A placement with no handler returns false.
        /// </summary>
        public bool TryShowAd(AdPlacement placement)
        {
            var implementation = GetImplementationForPlacement(placement);
            if (implementation == null)
            {
                return false;
            }

            return implementation.TryShowAd(placement);
        }

        /// <summary>
        /// Callbacks are attached before the first requests, so load and failure events for those
        /// requests are observed. The implementations are shared, so this runs once per process; a
        /// later instance finds them set up.
        /// </summary>
        private void OnInitComplete(string adUnitID)
        {
            if (implementationsReady) return;
            implementationsReady = true;
            AttachCallbacks();
            InitPlacements();
        }

        private void AttachCallbacks()
        {
            foreach (var implementation in fullscreenImplementations)
            {
                implementation.AttachCallbacks();
            }
        }

        /// <summary>
        /// Reads the static base config. Placements whose kind neither handler accepts are skipped
        /// by the null-conditional call.
        /// </summary>
        private void InitPlacements()
        {
            foreach (var placementData in config.Placements)
            {
                var implementation = GetImplementationForPlacement(placementData.Placement);
                implementation?.InitPlacement(placementData.ID);
            }
        }
    }

    /// <summary>
    /// Handles interstitial placements. Readiness is kept per ad unit in adsPlacementsStatus and is
    /// cleared on first setup, on show and on failure, and each of these events requests a new ad.
    /// </summary>
    internal class MoPubInterstitialImplementation : MoPubAdImplementationBase
    {
        /// <summary>
        /// Registers interstitial plugins only for the ad units configured for Death and Restart.
        /// </summary>
        public override void Load(AdsProviderConfig config)
        {
            base.Load(config);
            var placements = GetPlacementsIDs(
                AdPlacement.Death,
                AdPlacement.Restart
            );
            MoPubAndroid.LoadInterstitialPluginsForAdUnits(placements);
        }

        /// <summary>
        /// Loaded events go to the base class handler OnAdLoaded. The service calls this once after
        /// SDK init, before the first requests.
        /// </summary>
        public override void AttachCallbacks()
        {
            MoPubManager.OnInterstitialShownEvent += OnInterstitialShown;
            MoPubManager.OnInterstitialLoadedEvent += OnAdLoaded;
            MoPubManager.OnInterstitialFailedEvent += OnInterstitialFailed;
            MoPubManager.OnInterstitialDismissedEvent += OnInterstitialDismissed;
        }

        public override bool CanHandlePlacement(AdPlacement placement)
        {
            return placement.IsInterstitial();
        }

        public override void InitPlacement(string adUnitID)
        {
            adsPlacementsStatus.SetPlacementStatus(adUnitID, false);
            RequestAd(adUnitID, 0f);
        }

        /// <summary>
        /// As soon as the current ad is shown, the unit is marked not ready and the next ad is
        /// requested with a 0 delay.
        /// </summary>
        private void OnInterstitialShown(string adUnitID)
        {
            adsPlacementsStatus.SetPlacementStatus(adUnitID, false);
            RequestAd(adUnitID, 0f);
        }

        /// <summary>
        /// A load failure also clears readiness, but it requests again with -1 instead of the 0
        /// used after a show. How RequestAd treats each value is set in the base class.
        /// </summary>
        private void OnInterstitialFailed(string adUnitID, string message)
        {
            adsPlacementsStatus.SetPlacementStatus(adUnitID, false);

            RequestAd(adUnitID, -1f);
        }

        /// <summary>
        /// Maps the ad unit back to its placement and falls back to AdPlacement.Default for an
        /// unknown unit. A dismissed interstitial is always reported as Finished.
        /// </summary>
        private void OnInterstitialDismissed(string adUnitID)
        {
            var placement = GetPlacement(config, adUnitID);
            CompleteAd(new AdResultData(placement ?? AdPlacement.Default, AdResult.Finished, ProviderID));
        }

        /// <summary>
        /// When the ad is not ready, a load is requested for the placement's ad unit if one is
        /// configured, and false is returned without showing anything.
        /// </summary>
        public override bool TryShowAd(AdPlacement placement)
        {
            var isReady = IsAdReady(placement);
            if (!isReady)
            {
                var adUnit = GetAdUnitID(config, placement);
                if (!string.IsNullOrEmpty(adUnit))
                {
                    RequestAd(GetAdUnitID(config, placement), -1f);
                }

                return false;
            }

            ShowAdForPlacement(placement);
            return true;
        }

        protected override void RequestMoPubAd(string adUnitID)
        {
            MoPubAndroid.RequestInterstitialAd(adUnitID);
        }

        /// <summary>
        /// Clears the unit's ready status before asking the SDK to show, so the state reads not
        /// ready from the moment the show starts. An empty ad unit skips the show call.
        /// </summary>
        private void ShowAdForPlacement(AdPlacement placement)
        {
            var adUnit = GetAdUnitID(config, placement);
            adsPlacementsStatus.SetPlacementStatus(adUnit, false);
            if (!string.IsNullOrEmpty(adUnit))
            {
                MoPubAndroid.ShowInterstitialAd(adUnit);
            }
        }
    }

    /// <summary>
    /// Handles rewarded placements by sending all of them through the single ad unit configured for
    /// Currency. It remembers which placement asked to show, so the result is reported under that
    /// placement. It also tracks whether a reward arrived between the show and close events, which
    /// decides between Finished and Skipped.
    /// </summary>
    internal class MoPubRewardedImplementation : MoPubAdImplementationBase
    {
        /// <summary>
        /// Every rewarded placement is mapped to this one, so only its ad unit is loaded, requested
        /// and shown.
        /// </summary>
        private const AdPlacement DEFAULT_REWARDED_PLACEMENT = AdPlacement.Currency;

        /// <summary>
        /// Set on every TryShowAd call, even when no ad is ready. The close and failed-to-play
        /// callbacks read it.
        /// </summary>
        private AdPlacement shownPlacement;
        /// <summary>
        /// Reset when a video shows and set when a reward arrives. It is a struct, so default
        /// leaves RewardedReceived false.
        /// </summary>
        private RewardedVideoStatus rewardedVideoStatus;

        /// <summary>
        /// Plugins are loaded only for the Currency ad unit.
        /// </summary>
        public override void Load(AdsProviderConfig config)
        {
            base.Load(config);
            var placements = GetPlacementsIDs(DEFAULT_REWARDED_PLACEMENT);
            MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(placements);
        }

        public override void AttachCallbacks()
        {
            MoPubManager.OnRewardedVideoShownEvent += OnRewardedVideoShown;
            MoPubManager.OnRewardedVideoLoadedEvent += OnAdLoaded;
            MoPubManager.OnRewardedVideoFailedEvent += OnRewardedVideoFailed;
            MoPubManager.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlay;
            MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceived;
            MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosed;
        }

        /// <summary>
        /// Looks up the data for the mapped Currency placement, and returns false when none is
        /// configured. Being ready needs both the stored status and the SDK reporting a loaded
        /// video. Otherwise a new request is fired as a side effect, so each negative readiness
        /// check also asks for a load.
        /// </summary>
        public override bool IsAdReady(AdPlacement placement)
        {
            var moPubPlacement = GetMoPubPlacement(placement);
            var placementData = config.GetAdPlacementData(moPubPlacement);
            if (placementData == null)
            {
                return false;
            }

            var adUnitID = placementData.ID;
            var isAdReady = adsPlacementsStatus.GetPlacementStatus(config, moPubPlacement) &&
                            MoPubAndroid.HasRewardedVideo(adUnitID);

            if (!isAdReady)
            {
                TryRequestAd(adUnitID);
                return false;
            }

            return isAdReady;
        }

        /// <summary>
        /// shownPlacement keeps the caller's placement, while the readiness check and the show use
        /// the mapped Currency placement.
        /// </summary>
        public override bool TryShowAd(AdPlacement placement)
        {
            shownPlacement = placement;
            var moPubPlacement = GetMoPubPlacement(placement);
            var isAvailable = IsAdReady(moPubPlacement);
            if (!isAvailable)
            {
                return false;
            }

            ShowAdForPlacement(moPubPlacement);
            return true;
        }

        public override bool CanHandlePlacement(AdPlacement placement)
        {
            return placement.IsRewarded();
        }

        /// <summary>
        /// The initial request uses a 0 delay, as on show.
        /// </summary>
        public override void InitPlacement(string adUnitID)
        {
            adsPlacementsStatus.SetPlacementStatus(adUnitID, false);
            TryRequestAd(adUnitID, 0f);
        }

        /// <summary>
        /// A new video is on screen, so any reward flag left from an earlier video is cleared
        /// before this video's reward event can set it.
        /// </summary>
        private void OnRewardedVideoShown(string adUnitID)
        {
            rewardedVideoStatus = default;
            adsPlacementsStatus.SetPlacementStatus(adUnitID, false);
            TryRequestAd(adUnitID, 0f);
        }

        private void OnRewardedVideoFailed(string adUnitID, string message)
        {
            Debug.LogFormat("[MoPubRewardedImplementation] On rewarded video failed {0} - message {1}", adUnitID,
                message);

            adsPlacementsStatus.SetPlacementStatus(adUnitID, false);

            TryRequestAd(adUnitID, -1f);
        }

        /// <summary>
        /// Reports Failed for the remembered placement. Readiness and reloading are left to the
        /// shown and failed callbacks.
        /// </summary>
        private void OnRewardedVideoFailedToPlay(string adUnitID, string message)
        {
            Debug.LogFormat("[MoPubRewardedImplementation] On rewarded video failed to play {0} - message {1}", adUnitID,
                message);
            CompleteAd(new AdResultData(shownPlacement, AdResult.Failed, ProviderID));
        }

        /// <summary>
        /// Only records that a reward arrived. The message and the reward amount are not used, and
        /// the result is decided on close.
        /// </summary>
        private void OnRewardedVideoReceived(string adUnitID, string message, float reward)
        {
            rewardedVideoStatus.RewardedReceived = true;
        }

        /// <summary>
        /// Resolves an ad unit id to its placement. If one is found, it swaps in the ad unit of the
        /// mapped Currency placement and requests that, so a rewarded unit id ends up reloading the
        /// Currency unit. Unknown ids request nothing.
        /// </summary>
        private void TryRequestAd(string adUnitID, float secondsToWait = -1)
        {
            var placement = GetPlacement(config, adUnitID);
            if (placement.HasValue)
            {
                var moPubPlacement = GetMoPubPlacement(placement.Value);
                var moPubAdUnit = GetAdUnitID(config, moPubPlacement);
                RequestAd(moPubAdUnit, secondsToWait);
            }
        }

        /// <summary>
        /// For example, shown then reward event then closed gives Finished, while shown then closed
        /// with no reward event gives Skipped.
        /// </summary>
        private void OnRewardedVideoClosed(string adUnitID)
        {
            var result = rewardedVideoStatus.RewardedReceived ? AdResult.Finished : AdResult.Skipped;
            CompleteAd(new AdResultData(shownPlacement, result, ProviderID));
        }

        /// <summary>
        /// Rewarded placements collapse to Currency; any other placement passes through unchanged.
        /// </summary>
        private static AdPlacement GetMoPubPlacement(AdPlacement placement)
        {
            return placement.IsRewarded() ? DEFAULT_REWARDED_PLACEMENT : placement;
        }

        private void ShowAdForPlacement(AdPlacement placement)
        {
            var adUnit = GetAdUnitID(config, placement);
            if (!string.IsNullOrEmpty(adUnit))
            {
                MoPubAndroid.ShowRewardedVideo(adUnit);
            }
        }

        protected override void RequestMoPubAd(string adUnitID)
        {
            MoPubAndroid.RequestRewardedVideo(adUnitID);
        }

        private struct RewardedVideoStatus
        {
            public bool RewardedReceived { get; set; }
        }
    }
}
